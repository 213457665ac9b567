/*
 * Converts an issuer name and certificate serial-number bytes to and from XML. SerializeToXml
 * builds a versioned IssuerSerial element, and DeserializeFromXml walks that element's children,
 * letting PerformXmlAnalyzation fill the matching fields of a new instance.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class IssuerSerial : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "IssuerSerial";

		public string issuer = "";
		/// <summary>
		/// Null means no serial number, so serialization leaves out the CertSerialNumber element
		/// and deserialization keeps null when that element is absent.
		/// </summary>
		public byte[] certSerialNumber = null;

		public IssuerSerial(string issuer, byte[] certSerialNumber)
		{
			this.issuer = issuer;
			this.certSerialNumber = certSerialNumber;
		}

		public IssuerSerial()
		{}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement issuerSerialElem = doc.CreateElement(IssuerSerial.SERIALIZATION_ROOTNAME);
			
			// attaches versioninformation to xml
			issuerSerialElem.SetAttribute(IssuerSerial.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());	

            XmlElement issuerElem = doc.CreateElement("Issuer");			
			issuerElem.InnerText = issuer;
            issuerSerialElem.AppendChild(issuerElem);

			if (certSerialNumber != null)
			{
				XmlElement certSerialNumberElem = doc.CreateElement("CertSerialNumber");			
				certSerialNumberElem.InnerText = IssuerSerial.BArrayToXmlString(certSerialNumber);
				issuerSerialElem.AppendChild(certSerialNumberElem);             
			}

			//append the serialized object node to this document - return the internal node
			doc.AppendChild(issuerSerialElem);

			// The new document has no declaration, so its first child is the root element appended
			// just above.
			return doc.FirstChild;
		}

		#region Deserialization

		protected static void PerformXmlAnalyzation(XmlNode node, IssuerSerial aCommData, string version)
		{
            // Names are lowercased, so Issuer and ISSUER both match; unknown elements are ignored
            // and a repeated element overwrites the earlier value.
            switch (node.Name.ToLower())
            {
                case "issuer":
                    aCommData.issuer = node.InnerText;
						break;
                case "certserialnumber":
                    aCommData.certSerialNumber = IssuerSerial.XmlStringToBArray(node.InnerText);
						break;
			}
		}
	
		public static IssuerSerial DeserializeFromXml (XmlNode xmlElem, string version)
		{
			// An element with no children yields null rather than an object with default fields.
			if (xmlElem != null && xmlElem.HasChildNodes)
			{
				IssuerSerial issuerSerialTmp = new IssuerSerial();			
				for (XmlNode node = xmlElem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node,issuerSerialTmp,version);					
				}
				return issuerSerialTmp;
			}
			else
			{
				return null;
			}
		}

		#endregion Deserialize
	}
}
