/*
 * Holds a certificate hash and an IssuerSerial, and converts them to and from XML. SerializeToXml
 * writes the IssuerSerial as the children of an IssuerSerial wrapper and the hash as text from
 * BArrayToXmlString, skipping either one when it is null. DeserializeFromXml rebuilds both through
 * PerformXmlAnalyzation.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for ESSCertID.
	/// </summary>
	public class ESSCertID : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "ESSCertID";

		public IssuerSerial issuerSerial = null;

		//OCTET STRING SIZE(20) OPTIONAL
		public  byte[] certHash = null;

		/// <summary>
		/// Builds the IssuerSerial itself from the issuer name and the serial number bytes, instead
		/// of taking a ready-made one.
		/// </summary>
		public ESSCertID(byte[] certHash, string issuer, byte[] certSerialNumber)
		{
			this.issuerSerial = new IssuerSerial(issuer, certSerialNumber);
			this.certHash = certHash;
		}

		public ESSCertID()
		{
		}

		/// <summary>
        /// serializes this ESSCertID class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            // Uses this.GetType(), so an instance of a derived class reports the version of the
            // assembly that declares that derived class.
            string myAssembyVersion = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();
            
            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

            if (this.issuerSerial != null)
            {
                XmlElement IssuerSerial = doc.CreateElement("IssuerSerial");
                IssuerSerial.InnerXml = this.issuerSerial.SerializeToXml().InnerXml;
                ret.AppendChild(IssuerSerial);
            }
            if (this.certHash != null)
            {
                // The element is written as certHash but matched as lower-case certhash, so
                // differences in case are accepted when reading.
                XmlElement CertHash = doc.CreateElement("certHash");
                CertHash.InnerText = BArrayToXmlString(this.certHash);
                ret.AppendChild(CertHash);
            }
  
            doc.AppendChild(ret);
            return doc.FirstChild;
        }

		protected static void PerformXmlAnalyzation(XmlNode node, ESSCertID aCommData, string version)
		{
			switch(node.Name.ToLower())
			{
				case "issuerserial":
					aCommData.issuerSerial=IssuerSerial.DeserializeFromXml(node, version);  
					break;
				case "certhash":
					aCommData.certHash = XmlStringToBArray(node.InnerText);
					break;
			}  
		}
		/// <summary>
		/// Returns null for a null or childless element, which is what an ESSCertID with both
		/// fields null serializes to.
		/// </summary>
		public static ESSCertID DeserializeFromXml(XmlNode xmlElem, string version)
		{
			ESSCertID ret = null;

			if ((xmlElem != null) && (xmlElem.HasChildNodes))
			{
				ret = new ESSCertID();
				for (XmlNode child = xmlElem.FirstChild; child != null; child = child.NextSibling)
				{                  
					PerformXmlAnalyzation(child, ret, version);
				}
			}
			return ret;
		}

	}
}
