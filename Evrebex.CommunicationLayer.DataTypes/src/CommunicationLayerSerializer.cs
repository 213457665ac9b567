/*
 * Turns an XML element back into the matching communication-layer object by looking at the
 * element's name. Deserialize compares the trimmed name with each type's SERIALIZATION_ROOTNAME
 * constant and hands the whole element to that type's static DeserializeFromXml, which then walks
 * the child elements itself. Failures never leave the method as exceptions. An unknown name, or
 * any exception thrown while reading, comes back as a CommLayerException object, so callers must
 * check the type of the result rather than catch.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for CommunicationLayerSerializer.
	/// </summary>
	public class CommunicationLayerSerializer
	{
		public CommunicationLayerSerializer()
		{
		}

		/// <summary>
		/// Returns whatever the matching reader built. That can be null when the reader finds an
		/// element with no children, for example a DebitCl element that carries only the version
		/// attribute. A null myNode makes myNode.Name throw, and the catch turns that into a
		/// CommLayerException too.
		/// </summary>
		public ACommunicationLayerDataType Deserialize(XmlNode myNode)
		{
			try
			{
				// The match is exact and case-sensitive on the trimmed name, so "debitcl" falls
				// through to the unknown-type result. The readers below, by contrast, compare
				// their child names in lower case.
				switch (myNode.Name.Trim())
				{
					case VoidCl.SERIALIZATION_ROOTNAME: 
						// Every case passes an empty version string. The readers in this document
						// only pass version on to nested readers and never read the element's
						// version attribute, so the version written on serialization is not
						// checked on the way back.
						return VoidCl.DeserializeFromXml(myNode, "");					
					case StringCl.SERIALIZATION_ROOTNAME: 
						return StringCl.DeserializeFromXml(myNode, "");					
					case GuidCl.SERIALIZATION_ROOTNAME: 
						return GuidCl.DeserializeFromXml(myNode, "");
											
					case AccountInformationCl.SERIALIZATION_ROOTNAME: 
						return AccountInformationCl.DeserializeFromXml(myNode, "");					
					case BarCodeCl.SERIALIZATION_ROOTNAME: 
						return BarCodeCl.DeserializeFromXml(myNode, "");	
					case BooleanCl.SERIALIZATION_ROOTNAME: 
						return BooleanCl.DeserializeFromXml(myNode, "");	
					case CertificatesCl.SERIALIZATION_ROOTNAME: 
						return CertificatesCl.DeserializeFromXml(myNode, "");	
					case DebitCl.SERIALIZATION_ROOTNAME: 
						return DebitCl.DeserializeFromXml(myNode, "");	
					case DebitResultCl.SERIALIZATION_ROOTNAME: 
						return DebitResultCl.DeserializeFromXml(myNode, "");	
					case DocumentCl.SERIALIZATION_ROOTNAME: 
						return DocumentCl.DeserializeFromXml(myNode, "");	
					case ExtendedAccountInformationCl.SERIALIZATION_ROOTNAME: 
						return ExtendedAccountInformationCl.DeserializeFromXml(myNode, "");	
					case GraphicsCl.SERIALIZATION_ROOTNAME: 
						return GraphicsCl.DeserializeFromXml(myNode, "");	
					case MerchantCountryDescCl.SERIALIZATION_ROOTNAME: 
						return MerchantCountryDescCl.DeserializeFromXml(myNode, "");	
					case MerchantInfoCl.SERIALIZATION_ROOTNAME: 
						return MerchantInfoCl.DeserializeFromXml(myNode, "");					
					case MerchantLanguageDescCl.SERIALIZATION_ROOTNAME: 
						return MerchantLanguageDescCl.DeserializeFromXml(myNode, "");					
					case MerchantRegionInfoCl.SERIALIZATION_ROOTNAME: 
						return MerchantRegionInfoCl.DeserializeFromXml(myNode, "");					
					case MerchantTroContentCl.SERIALIZATION_ROOTNAME: 
						return MerchantTroContentCl.DeserializeFromXml(myNode, "");					
					case OneGraphicCl.SERIALIZATION_ROOTNAME: 
						return OneGraphicCl.DeserializeFromXml(myNode, "");	
					case RegisterUserInfoCl.SERIALIZATION_ROOTNAME: 
						return RegisterUserInfoCl.DeserializeFromXml(myNode, "");	
					case TimeStampAndDebitCl.SERIALIZATION_ROOTNAME: 
						return TimeStampAndDebitCl.DeserializeFromXml(myNode, "");	
										
					case CommLayerException.SERIALIZATION_ROOTNAME: 
						return CommLayerException.DeserializeFromXml(myNode, "");					
					case CommLayerResponseEx.SERIALIZATION_ROOTNAME: 
						return CommLayerResponseEx.DeserializeFromXml(myNode, "");					
					case CommLayerWrongAccountEx.SERIALIZATION_ROOTNAME: 
						return CommLayerWrongAccountEx.DeserializeFromXml(myNode, "");					
					case CommLayerWrongPinEx.SERIALIZATION_ROOTNAME: 
						return CommLayerWrongPinEx.DeserializeFromXml(myNode, "");
					
					case ESSCertID.SERIALIZATION_ROOTNAME: 
						return ESSCertID.DeserializeFromXml(myNode, "");					
					case IssuerSerial.SERIALIZATION_ROOTNAME: 
						return IssuerSerial.DeserializeFromXml(myNode, "");					
					case MessageImprint.SERIALIZATION_ROOTNAME: 
						return MessageImprint.DeserializeFromXml(myNode, "");					
					case PKIStatusInfo.SERIALIZATION_ROOTNAME: 
						return PKIStatusInfo.DeserializeFromXml(myNode, "");					
					case TimeStampRequest.SERIALIZATION_ROOTNAME: 
						return TimeStampRequest.DeserializeFromXml(myNode, "");					
					case TimeStampResponse.SERIALIZATION_ROOTNAME: 
						return TimeStampResponse.DeserializeFromXml(myNode, "");					
					case TimeStampToken.SERIALIZATION_ROOTNAME: 
						return TimeStampToken.DeserializeFromXml(myNode, "");					
					case TSTInfo.SERIALIZATION_ROOTNAME: 
						return TSTInfo.DeserializeFromXml(myNode, "");					
					case UserInformation.SERIALIZATION_ROOTNAME: 
						return UserInformation.DeserializeFromXml(myNode, "");
					case TrustcenterCl.SERIALIZATION_ROOTNAME: 
						return TrustcenterCl.DeserializeFromXml(myNode, "");					
					case TrustcentersCl.SERIALIZATION_ROOTNAME: 
						return TrustcentersCl.DeserializeFromXml(myNode, "");					
					case TrustcenterDescriptionCl.SERIALIZATION_ROOTNAME: 
						return TrustcenterDescriptionCl.DeserializeFromXml(myNode, "");					
					case TrustcenterInformationCl.SERIALIZATION_ROOTNAME: 
						return TrustcenterInformationCl.DeserializeFromXml(myNode, "");
					case RequestRegInfoChallengeCl.SERIALIZATION_ROOTNAME: 
						return RequestRegInfoChallengeCl.DeserializeFromXml(myNode, "");					
					case AvailableUpdateCl.SERIALIZATION_ROOTNAME: 
						return AvailableUpdateCl.DeserializeFromXml(myNode, "");					
					case UpdateInformationCl.SERIALIZATION_ROOTNAME: 
						return UpdateInformationCl.DeserializeFromXml(myNode, "");					
					case UpdateMessageCl.SERIALIZATION_ROOTNAME: 
						return UpdateMessageCl.DeserializeFromXml(myNode, "");

				}
                // Reached only when no case matched. The name goes into the message so the caller
                // can see which element was not recognised.
                return new CommLayerException("Unknown ACommunicationLayerDataType: "+myNode.Name.Trim());
			}
			catch (Exception e)
			{
				// Catches errors raised by the readers, such as a FormatException from
				// XmlConvert.ToBoolean in DebitResultCl or from Int32.Parse in
				// ExtendedAccountInformationCl. They are returned with message and stack trace
				// instead of being rethrown.
				return new CommLayerException("Deserialize: " + e.Message + System.Environment.NewLine + e.StackTrace);
			}		
		}
	}
}
