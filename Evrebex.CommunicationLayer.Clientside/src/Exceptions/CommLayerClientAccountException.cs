/*
 * Declares the account-related exception of the client-side communication layer; each constructor
 * passes its message, inner exception and error code unchanged to CommLayerClientException.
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
	public class CommLayerClientAccountException : CommLayerClientException
	{
		/// <summary>
		/// Being internal, these constructors let only this assembly raise the exception, while
		/// outside code can only catch it.
		/// </summary>
		internal CommLayerClientAccountException(string message) : base(message)
		{}
		internal CommLayerClientAccountException(string message, Exception innerException) : base(message, innerException)
		{}
		internal CommLayerClientAccountException(string message, CommLayerErrorCodes errorCode) : base(message, errorCode)
		{}
		internal CommLayerClientAccountException(string message, Exception innerException
			, CommLayerErrorCodes errorCode) : base(message, innerException, errorCode)
		{ }
	}
}

#pragma warning restore 1591
