/*
 * Holds the fields of a time-stamp request and converts them to and from XML. SerializeToXml
 * writes the request's own version number, the imprint, the policy, the nonce and the certificate
 * flag, each as a child element. The imprint sits in a wrapper that holds only the children of its
 * own serialized root. DeserializeFromXml hands each child to PerformXmlAnalyzation, which parses
 * numbers and the flag and delegates the wrapper to MessageImprint.DeserializeFromXml.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// RFC 3161 TimeStampReq: version, the message imprint, the requested policy, a nonce and
	/// whether the signing certificate shall be included in the response.
	/// </summary>
	public class TimeStampRequest : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TimeStampRequest";

		/// <summary>
		/// The request's own version number, starting at 1 and unchanged by either constructor; it
		/// is not the version parameter passed through deserialization.
		/// </summary>
		public int version = 1;
		public MessageImprint messageImprint = null;
		public string reqPolicy = "";
		public Int64 nonce = 0;
		public bool certReq = false;

		public TimeStampRequest(MessageImprint messImprint, string reqPolicy, Int64 nonce, bool certReq)
		{
			this.messageImprint = messImprint;
			this.reqPolicy = reqPolicy;
			this.nonce = nonce;
			this.certReq = certReq;
		}
		public TimeStampRequest()
		{
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// The root gets the assembly version as an attribute, and a child element of the same
			// name then carries the version field.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());

			XmlElement node = doc.CreateElement(VERSION_ATTR_NAME);
			node.InnerText = version.ToString();
			root.AppendChild(node);

			// A null imprint writes no element, so the field reads back as null.
			if (messageImprint != null)
			{
				XmlElement messageImprintNode = doc.CreateElement("MessageImprint");
				messageImprintNode.InnerXml = messageImprint.SerializeToXml().InnerXml;
				root.AppendChild(messageImprintNode);
			}

			node = doc.CreateElement("reqPolicy");
			node.InnerText = reqPolicy;
			root.AppendChild(node);

			node = doc.CreateElement("nonce");
			// Written in decimal; long.Parse reads it back, so values up to Int64.MaxValue
			// survive.
			node.InnerText = nonce.ToString();
			root.AppendChild(node);

			node = doc.CreateElement("certReq");
			// bool.ToString gives "True" or "False", which bool.Parse accepts in any letter case.
			node.InnerText = certReq.ToString();
			root.AppendChild(node);

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, TimeStampRequest aCommData, string version)
		{
			switch (node.Name.ToLower())
			{
				case VERSION_ATTR_NAME:
					aCommData.version = int.Parse(node.InnerText);
					break;
				case "messageimprint":
					// The version parameter, not the field, is passed on to the nested read.
					aCommData.messageImprint = MessageImprint.DeserializeFromXml(node, version);
					break;
				case "reqpolicy":
					aCommData.reqPolicy = node.InnerText;
					break;
				case "nonce":
					aCommData.nonce = long.Parse(node.InnerText);
					break;
				case "certreq":
					aCommData.certReq = bool.Parse(node.InnerText);
					break;
			}
		}

		public static TimeStampRequest DeserializeFromXml(XmlNode xmlElem, string version)
		{
			// A null or childless element yields null; callers must not assume a request object.
			if ((xmlElem != null) && xmlElem.HasChildNodes)
			{
				TimeStampRequest request = new TimeStampRequest();
				for (XmlNode node = xmlElem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, request, version);
				}
				return request;
			}
			return null;
		}
	}
}
