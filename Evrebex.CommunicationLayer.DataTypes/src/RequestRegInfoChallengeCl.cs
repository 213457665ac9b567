/*
 * Holds a request Guid and a challenge string and converts them to and from XML. SerializeToXml
 * always writes a "Guid" and a "Challenge" child, the Guid as its standard text form.
 * DeserializeFromXml parses that text back with the Guid constructor and copies the challenge as
 * is. The two values thus travel together and come back unchanged.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Reply to RequestRegInfo: the request's Guid, which ConfirmRegInfoRequest sends back, and
	/// the challenge to answer.
	/// </summary>
	public class RequestRegInfoChallengeCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "RequestRegInfoChallengeCl";

		/// <summary>
		/// Defaults are Guid.Empty and "", kept when the XML lacks the matching child.
		/// </summary>
		private Guid _guid = Guid.Empty;
		private string _challenge = "";

		public RequestRegInfoChallengeCl()
		{
		}

		public RequestRegInfoChallengeCl(Guid guid, string challenge)
		{
			_guid = guid;
			_challenge = challenge;
		}

		public Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		public string Challenge
		{
			get { return _challenge; }
			set { _challenge = value; }
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			XmlElement guid = doc.CreateElement("Guid");
			// Guid.ToString gives the hyphenated 32-digit form, which the Guid constructor accepts
			// when reading.
			guid.InnerText = _guid.ToString();
			ret.AppendChild(guid);

			XmlElement challenge = doc.CreateElement("Challenge");
			challenge.InnerText = _challenge;
			ret.AppendChild(challenge);

			doc.AppendChild(ret);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, RequestRegInfoChallengeCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "guid":
					// Throws a FormatException if the text is not a Guid, which ends the whole
					// read.
					ui._guid = new Guid(node.InnerText);
					break;
				case "challenge":
					ui._challenge = node.InnerText;
					break;
			}
		}

		public static RequestRegInfoChallengeCl DeserializeFromXml(XmlNode elem, string version)
		{
			// A null or childless element yields null; callers must check before using Guid or
			// Challenge.
			if ((elem != null) && (elem.HasChildNodes))
			{
				RequestRegInfoChallengeCl ret = new RequestRegInfoChallengeCl();
				for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
				{
					PerformXmlAnalyzation(child, ret, version);
				}
				return ret;
			}
			return null;
		}
	}
}
