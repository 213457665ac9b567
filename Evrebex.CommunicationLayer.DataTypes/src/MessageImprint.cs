/*
 * Holds a hash algorithm identifier and the hash bytes, and converts them to and from XML.
 * SerializeToXml always writes both children, the bytes through BArrayToXmlString.
 * DeserializeFromXml reads them back through PerformXmlAnalyzation, turning the text into bytes
 * with XmlStringToBArray. An element without children gives null.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// RFC 3161 MessageImprint: the hash algorithm (OID) and the hash of the data to be time-stamped.
	/// </summary>
	public class MessageImprint : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "MessageImprint";

		/// <summary>
		/// Public fields with defaults; the parameterless constructor keeps them until
		/// deserialization overwrites them.
		/// </summary>
		public string hashAlgorithm = "";
		public byte[] hashedMessage = null;

		public MessageImprint(string hashAlgorithm, byte[] hashedMessage)
		{
			this.hashAlgorithm = hashAlgorithm;
			this.hashedMessage = hashedMessage;
		}
		public MessageImprint()
		{
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());

			// Both children are written unconditionally, unlike the types that skip null fields.
			XmlElement node = doc.CreateElement("hashAlgorithm");
			node.InnerText = hashAlgorithm;
			root.AppendChild(node);

			node = doc.CreateElement("hashedMessage");
			node.InnerText = BArrayToXmlString(hashedMessage);
			root.AppendChild(node);

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, MessageImprint aCommData, string version)
		{
			// Element names are compared in lower case, so "hashAlgorithm" as written matches
			// "hashalgorithm"; unknown children are ignored.
			switch (node.Name.ToLower())
			{
				case "hashalgorithm":
					aCommData.hashAlgorithm = node.InnerText;
					break;
				case "hashedmessage":
					aCommData.hashedMessage = XmlStringToBArray(node.InnerText);
					break;
			}
		}

		public static MessageImprint DeserializeFromXml(XmlNode xmlElem, string version)
		{
			// Null or childless input returns null instead of an imprint with default fields.
			if ((xmlElem != null) && xmlElem.HasChildNodes)
			{
				MessageImprint messageImprint = new MessageImprint();
				for (XmlNode node = xmlElem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, messageImprint, version);
				}
				return messageImprint;
			}
			return null;
		}
	}
}
