/*
 * Declares the response exception of the client-side communication layer; its three internal
 * constructors forward a message plus an error code or an inner exception to
 * CommLayerClientException, and none takes both.
 */
#pragma warning disable 1591

namespace Evrebex.CommunicationLayer.Clientside.Exceptions
{
	using System;
	using Evrebex.CommunicationLayer.DataTypes;



	[Serializable]
	public class CommLayerClientResponseException : CommLayerClientException
	{
		internal CommLayerClientResponseException(string message) : base(message)
		{}
		internal CommLayerClientResponseException(string message, CommLayerErrorCodes errorCode) : base(message, errorCode)
		{}
		internal CommLayerClientResponseException(string message, Exception innerException) : base(message, innerException)
		{}
	}
}

#pragma warning restore 1591
