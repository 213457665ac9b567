/*
 * Converts a timestamp response, made of a status and an optional token, to and from XML.
 * SerializeToXml builds a new XmlDocument with a root element stamped with a version, and puts
 * each non-null part under its own wrapper element. DeserializeFromXml walks the root's children
 * and hands each one to PerformXmlAnalyzation, which matches on the element name and fills a fresh
 * instance. Parts missing from the XML stay null.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes {

	/// <summary>
	/// Class describing the RFC 3161 standarized TimeStampResponse.  
	/// It contains two properties.
	/// </summary>
	public class TimeStampResponse:ACommunicationLayerDataType {
		public const string SERIALIZATION_ROOTNAME="TimeStampResponse";
		/// <summary>
		/// The status of the timestamp request.
		/// </summary>
		public PKIStatusInfo status;

		/// <summary>
		/// The signed timestamp token.
		/// </summary>
		public TimeStampToken timeStampToken;

		public TimeStampResponse(PKIStatusInfo status,TimeStampToken timeStamp) {
			this.status=status;
			this.timeStampToken=timeStamp;
		}

		public TimeStampResponse(PKIStatusInfo status) {
			this.status=status;
			this.timeStampToken=null;
		}

		public TimeStampResponse() {
			this.status=null;
			this.timeStampToken=null;
		}

		public override	XmlNode SerializeToXml() {
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement rootElem = xmlDoc.CreateElement(SERIALIZATION_ROOTNAME);
			

			// The version comes from the assembly of the runtime type, so a subclass defined in
			// another assembly writes that assembly's version.
			rootElem.SetAttribute(VERSION_ATTR_NAME,System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			if(this.status!=null){
				XmlElement status=xmlDoc.CreateElement("PKIStatusInfo");
				// Only the nested result's inner XML is copied, so its own root element and
				// version attribute are dropped. The wrapper's name is what PerformXmlAnalyzation
				// matches when reading back.
				status.InnerXml=this.status.SerializeToXml().InnerXml;
				rootElem.AppendChild(status);
			}
			if(this.timeStampToken!=null) {
				XmlElement timeStamp=xmlDoc.CreateElement("TimeStampToken");
				timeStamp.InnerXml=this.timeStampToken.SerializeToXml().InnerXml;
				rootElem.AppendChild(timeStamp);
			}
			xmlDoc.AppendChild(rootElem);

			// The root is the document's only child, so FirstChild returns it. The node still
			// belongs to xmlDoc, so adding it to another document needs ImportNode.
			return xmlDoc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node,TimeStampResponse aCommData,string version){
			// Lowercasing makes the match case-insensitive. Unrecognised nodes, such as whitespace
			// text nodes, are skipped, and a repeated element overwrites the earlier value.
			switch(node.Name.ToLower())
			{
				case "pkistatusinfo":
					aCommData.status=PKIStatusInfo.DeserializeFromXml(node,version);
					break;
				case "timestamptoken":
					aCommData.timeStampToken=TimeStampToken.DeserializeFromXml(node,version);
					break;
			}
		}

		public static TimeStampResponse DeserializeFromXml(System.Xml.XmlNode xmlElem,string version){
			if(xmlElem!=null){
				// A node without children gives null rather than an empty response, so
				// <TimeStampResponse/> reads back as null. The version argument is passed on
				// unchanged to the nested deserializers.
				if(xmlElem.HasChildNodes){
					TimeStampResponse aCommData = new TimeStampResponse();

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
