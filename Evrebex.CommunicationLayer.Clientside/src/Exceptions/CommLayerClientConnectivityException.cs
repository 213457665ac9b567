/*
 * Declares the connectivity exception of the client-side communication layer, built like its
 * account and response siblings by handing every argument straight to CommLayerClientException.
 */
#pragma warning disable 1591

namespace Evrebex.CommunicationLayer.Clientside.Exceptions
{
	using System;
	using Evrebex.CommunicationLayer.DataTypes;


	/// <summary>
	/// An exception class for usage with the CommunicationLayer.Clientside
	/// </summary>
	[Serializable]
	public class CommLayerClientConnectivityException : CommLayerClientException
	{
		internal CommLayerClientConnectivityException(string message) : base(message)
		{}
		/// <summary>
		/// The error-code overloads pass a CommLayerErrorCodes value to the base constructor,
		/// either on its own or together with an inner exception.
		/// </summary>
		internal CommLayerClientConnectivityException(string message, CommLayerErrorCodes errorCode) : base(message, errorCode)
		{}
		internal CommLayerClientConnectivityException(string message, Exception innerException) : base(message, innerException)
		{}
		internal CommLayerClientConnectivityException(string message, Exception innerException
			, CommLayerErrorCodes errorCode) : base(message, innerException, errorCode)
		{ }
	}
}

#pragma warning restore 1591
