/*
 * Holds a status code, a status text and failure bits as plain public fields, and converts them to
 * and from XML. SerializeToXml always writes all three children, the numbers as decimal text.
 * DeserializeFromXml feeds each child to PerformXmlAnalyzation, which parses the numbers back with
 * int.Parse. A child that is missing keeps its default, so an element holding only "status" reads
 * back with an empty text and zero failure bits.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// RFC 3161 PKIStatusInfo: the status of a time-stamp request (0 granted ... 5 revocation
	/// notification), a free text and the failure information bits.
	/// </summary>
	public class PKIStatusInfo : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "PKIStatusInfo";

		/// <summary>
		/// Defaults of 0, "" and 0 remain for any field the XML does not supply.
		/// </summary>
		public int status = 0;
		public string statusString = "";
		/// <summary>
		/// All failure bits sit in a single int, so up to 32 flags fit; ToString writes the
		/// combined value, e.g. 5 for bits 0 and 2.
		/// </summary>
		public int failInfo = 0;

		public PKIStatusInfo(int status, string statusString, int failInfo)
		{
			this.status = status;
			this.statusString = statusString;
			this.failInfo = failInfo;
		}
		public PKIStatusInfo()
		{
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());

			// Every field is written even at its default, so a round trip always restores all
			// three.
			XmlElement node = doc.CreateElement("status");
			node.InnerText = status.ToString();
			root.AppendChild(node);

			node = doc.CreateElement("statusString");
			node.InnerText = statusString;
			root.AppendChild(node);

			node = doc.CreateElement("failInfo");
			node.InnerText = failInfo.ToString();
			root.AppendChild(node);

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, PKIStatusInfo aCommData, string version)
		{
			switch (node.Name.ToLower())
			{
				case "status":
					// int.Parse throws on text that is not a whole number or lies outside the int
					// range, which stops the whole read.
					aCommData.status = int.Parse(node.InnerText);
					break;
				case "statusstring":
					aCommData.statusString = node.InnerText;
					break;
				case "failinfo":
					aCommData.failInfo = int.Parse(node.InnerText);
					break;
			}
		}

		public static PKIStatusInfo DeserializeFromXml(XmlNode xmlElem, string version)
		{
			// Null or childless input gives null instead of a status with default values.
			if ((xmlElem != null) && xmlElem.HasChildNodes)
			{
				PKIStatusInfo statusInfo = new PKIStatusInfo();
				for (XmlNode node = xmlElem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, statusInfo, version);
				}
				return statusInfo;
			}
			return null;
		}
	}
}
