/*
 * Carries a version number, policy, message imprint, serial number, generation time and ordering
 * flag, and converts them to and from XML. SerializeToXml builds a root tagged with the assembly
 * version and writes one child element per field. DeserializeFromXml walks the children of a node
 * and hands each one to PerformXmlAnalyzation, which matches the lower-cased element name and
 * parses its text into the field of the same name. getTSTInfo_From_TSTInfoInnerXml wraps bare
 * child markup in a root element so the same parser can read it.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class TSTInfo : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TSTInfo";

		/// <summary>
		/// This is a data field, defaulting to 1. It is separate from the assembly version that is
		/// written as an attribute on the root.
		/// </summary>
		public int version = 1;
		public string policy = "";
		public MessageImprint messageImprint = null;
		public Int64 serialNumber = 0;
		public string genTime = "";
		public bool ordering = false;

		public TSTInfo(MessageImprint messImprint, string policy, Int64 serialNumber, string generalizedTime)
		{
			this.messageImprint = messImprint;
			this.policy = policy;
			this.serialNumber = serialNumber;
			this.genTime = generalizedTime;
		}
		public TSTInfo()
		{
		}

		/// <summary>
		/// Serializes this specific CommunicationLayer-DataType instance to a valid XmlNode and contents.
		/// </summary>
		/// <returns> The serialized XmlNode-object.</returns>
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());

			// The parser matches this element only through the lower-cased node name. It is read
			// back only if the VERSION_ATTR_NAME constant is all lower case.
			XmlElement node = doc.CreateElement(VERSION_ATTR_NAME);
			node.InnerText = version.ToString();
			root.AppendChild(node);

			node = doc.CreateElement("policy");
			node.InnerText = policy;
			root.AppendChild(node);

			// A null imprint writes no element, so a parsed instance keeps messageImprint null.
			if(messageImprint != null)
			{
				XmlElement messageImprintNode = doc.CreateElement("MessageImprint");
				// InnerXml copies only the children of the nested root, so those children sit
				// directly under MessageImprint. That is why the parser passes the MessageImprint
				// element itself.
				messageImprintNode.InnerXml = messageImprint.SerializeToXml().InnerXml;
				root.AppendChild(messageImprintNode);
			}

			node = doc.CreateElement("SerialNumber");
			node.InnerText = serialNumber.ToString();
			root.AppendChild(node);

			node = doc.CreateElement("genTime");
			node.InnerText = genTime;
			root.AppendChild(node);

			node = doc.CreateElement("ordering");
			// bool.ToString writes "True" or "False", and bool.Parse accepts either case, so the
			// value round-trips.
			node.InnerText = ordering.ToString();
			root.AppendChild(node);

			doc.AppendChild(root);

			// The only child appended is root, so FirstChild returns it. It belongs to this new
			// document, and a caller must import it before inserting it into another document.
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, TSTInfo aCommData, string version)
		{
			string name = node.Name.ToLower();
			// string.IsInterned returns null for text that is not interned. Such names, and any
			// unknown element, match no case and are skipped.
			name = string.IsInterned(name);
			
			switch (name)

			{
				case VERSION_ATTR_NAME:
					// Non-numeric text makes int.Parse throw a FormatException, which escapes
					// DeserializeFromXml.
					aCommData.version = int.Parse(node.InnerText);
					break;
				case "policy":
					aCommData.policy = node.InnerText;
					break;
				case "messageimprint":
					aCommData.messageImprint = MessageImprint.DeserializeFromXml(node, version);
					break;
				case "serialnumber":
					aCommData.serialNumber = long.Parse(node.InnerText);
					break;
				case "gentime":
					aCommData.genTime = node.InnerText;
					break;
				case "ordering":
					aCommData.ordering = bool.Parse(node.InnerText);
					break;
			}
		}

		public static TSTInfo DeserializeFromXml(System.Xml.XmlNode xmlElem, string version)
		{
			// A null or childless node returns null rather than an empty instance.
			if((xmlElem != null) && xmlElem.HasChildNodes)
			{
				TSTInfo tstInfo = new TSTInfo();

				for(XmlNode node = xmlElem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, tstInfo, version);
				}
				return tstInfo;
			}
			return null;

		}

		public static TSTInfo DeserializeFromXml(string sXmlElem, string version)
		{
			XmlDocument doc = new XmlDocument();
			// Malformed text makes LoadXml throw an XmlException before any parsing starts.
			doc.LoadXml(sXmlElem);
			return DeserializeFromXml(doc.DocumentElement, version);
		}

		public static TSTInfo getTSTInfo_From_TSTInfoInnerXml(string TSTInfo_InnerXml)
		{
			XmlDocument doc = new XmlDocument();
			XmlNode node = doc.CreateElement(SERIALIZATION_ROOTNAME);

			node.InnerXml = TSTInfo_InnerXml;

			// The version argument passed on is an empty string.
			return DeserializeFromXml(node, "");
		}
	}
}
