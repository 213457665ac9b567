using System;
using Evrebex.CommunicationLayer.DataTypes;

namespace Evrebex.CommunicationLayer.Clientside.Exceptions
{
    /// <summary>
    /// The CommLayerClientException is the basic exception for clientside normaly used in ACommunicationLayerClientSide under the Method PerformRequest.
    /// It holds both an ErrorCode and an inputMessage which hold a more specific description of the exception.
    /// 
    /// The CommLayerClientException can be catched by the CommLayer_CallingClient
    /// 
    /// </summary>
    public class CommLayerClientException : Exception
    {
        /// <summary>
        /// Defaults to None, so only the constructors that take an error code set a specific one;
        /// callers switching on it must allow for None.
        /// </summary>
        public CommLayerErrorCodes errCode = CommLayerErrorCodes.None;

        /// <summary>
        /// creates the CommLayerClientException
        /// </summary>
        internal CommLayerClientException(string message) : base( message) {}

        internal CommLayerClientException(string message, System.Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Used when the failure has no underlying exception but still needs a code the caller can
        /// act on.
        /// </summary>
        internal CommLayerClientException(string message, CommLayerErrorCodes errorCode) : base(message) 
        {
            errCode = errorCode;
        }

        internal CommLayerClientException(string message, Exception innerException, CommLayerErrorCodes errorCode) : base(message, innerException) 
        {
            errCode = errorCode;
        }
    }
}
