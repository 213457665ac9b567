/*
 * Holds a timestamp token as a content type number, an optional certificate identifier, the
 * timestamp info and its signed bytes, and converts it to and from XML. It uses the same
 * wrapper-element scheme as the response. IdSignedData is written on every call, and the other
 * parts only when they are non-null. On reading, each child is dispatched by its lowercased name.
 * TSTInfo is both parsed into TstInfo and kept as raw markup in xmlTSTInfo, so the received text
 * stays available next to the object.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes {
	/// <summary>
	/// Summary description for TimeStampToken.
	/// </summary>
	public class TimeStampToken:ACommunicationLayerDataType {
		public const string SERIALIZATION_ROOTNAME="TimeStampToken";

		/// <summary>
		/// id-signedData.
		/// </summary>
		public int contentType=0;

		/// <summary>
		/// ESSCertIDs
		/// </summary>
		public ESSCertID essCertID=null;

		/// <summary>
		/// The signed timestamp info.
		/// </summary>
		public TSTInfo TstInfo=null;

		/// <summary>
		/// Signedtime stamp info
		/// </summary>
		public byte[] SignedTSTInfo=null;

		/// <summary>
		/// Set only while deserializing. The constructors and SerializeToXml leave it as the empty
		/// string.
		/// </summary>
		public string xmlTSTInfo="";

		public TimeStampToken(){}

		/// <summary>
		/// contentType keeps its default of 0, and xmlTSTInfo stays empty.
		/// </summary>
		public TimeStampToken(TSTInfo tstInfo, ESSCertID essCert,byte[] signedTSTInfo){
			this.TstInfo=tstInfo;
			this.essCertID=essCert;
			this.SignedTSTInfo=signedTSTInfo;
		}
		
		public override XmlNode SerializeToXml() {
			XmlDocument xmlDoc = new XmlDocument();

			XmlElement rootElem = xmlDoc.CreateElement(SERIALIZATION_ROOTNAME);
			rootElem.SetAttribute(VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			XmlElement idSignedData= xmlDoc.CreateElement("IdSignedData");
			// Written even when it is 0, so every serialized token has this element.
			idSignedData.InnerText=this.contentType.ToString();
			rootElem.AppendChild(idSignedData);
	
			
			if(this.essCertID!=null){
				XmlElement sigCert=xmlDoc.CreateElement("ESSCertID");
				sigCert.InnerXml=this.essCertID.SerializeToXml().InnerXml;
				rootElem.AppendChild(sigCert);
			}
			
			if(this.TstInfo!=null){
				XmlElement tstInfoElem=xmlDoc.CreateElement("TSTInfo");
				tstInfoElem.InnerXml=this.TstInfo.SerializeToXml().InnerXml;
				rootElem.AppendChild(tstInfoElem);
			}

			if(this.SignedTSTInfo!=null) {
				XmlElement signedTSTInfo=xmlDoc.CreateElement("SignedTSTInfo");
				// The bytes are turned into text by the base-class helper, and XmlStringToBArray
				// in PerformXmlAnalyzation reverses this.
				signedTSTInfo.InnerText=BArrayToXmlString(this.SignedTSTInfo);
				rootElem.AppendChild(signedTSTInfo);
			}
			xmlDoc.AppendChild(rootElem);
			return xmlDoc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node,TimeStampToken aCommData,string version){
			switch(node.Name.ToLower())
			{
				case "idsigneddata":
					// int.Parse throws on text that is not a number, such as "abc", or on values
					// outside the int range. There is no fallback.
					aCommData.contentType=int.Parse(node.InnerText);
					break;
				case "esscertid":
					aCommData.essCertID=ESSCertID.DeserializeFromXml(node,version);
					break;
				case "tstinfo":
					// The raw markup is stored before parsing, so it keeps exactly what was
					// received, whatever TSTInfo.DeserializeFromXml produces.
					aCommData.xmlTSTInfo=node.InnerXml;
					aCommData.TstInfo=TSTInfo.DeserializeFromXml(node,version);	
					break;
				case "signedtstinfo":
					aCommData.SignedTSTInfo=XmlStringToBArray(node.InnerText);
					break;
			}
		}

		public static TimeStampToken DeserializeFromXml(System.Xml.XmlNode xmlElem,string version){
			if(xmlElem!=null){
				// As with the response, a node without children returns null instead of an empty
				// token.
				if(xmlElem.HasChildNodes){
					TimeStampToken aCommData = new TimeStampToken();

					for(System.Xml.XmlNode theElem=xmlElem.FirstChild;theElem!=null;theElem=theElem.NextSibling){ 
						PerformXmlAnalyzation(theElem,aCommData,version);
					}
					return aCommData;
				}
			}
			return null;
		}
	}
}
