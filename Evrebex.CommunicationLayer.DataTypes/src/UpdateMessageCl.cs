/*
 * Holds a language code and a message text and converts them to and from XML. SerializeToXml
 * builds a root with a version attribute and up to two child elements, while DeserializeFromXml
 * walks the root's children and hands each to PerformXmlAnalyzation, which copies recognized ones
 * into the fields.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Update notice text tagged with a short ISO language code.
	/// </summary>
	public class UpdateMessageCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "UpdateMessageCl";
		
		/// <summary>
		/// Leaves both fields null, so serializing such an instance writes the root alone.
		/// </summary>
		public UpdateMessageCl()
		{
		}
		
		public string _languageShortISO;
		public string _message;
		
		public string LanguageShortISO
		{
			get{ return _languageShortISO; }
		}

		public string Message
		{
			get{ return _message; }
		}
		
		public UpdateMessageCl(string languageShortISO, string message)
		{
			_languageShortISO = languageShortISO;
			_message = message;
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// The version attribute comes from the assembly containing UpdateMessageCl, found
			// through a new instance.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new UpdateMessageCl().GetType()).GetName().Version.ToString());
			
			XmlElement node = null;

			// Null fields are left out entirely, so after a read they stay null.
			if (_languageShortISO != null)
			{
				node = doc.CreateElement("LanguageShortISO");
				node.InnerText = _languageShortISO;
				root.AppendChild(node);
			}
			if (_message != null)
			{
				node = doc.CreateElement("Message");
				node.InnerText = _message;
				root.AppendChild(node);
			}
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, UpdateMessageCl res, string version)
		{
			string name = node.Name.ToLower();
			// IsInterned turns names that match no literal into null, which matches no case and is
			// skipped.
			name = string.IsInterned(name);
			switch(name)
			{
				case "languageshortiso":
					res._languageShortISO = node.InnerText;
					break;
				case "message":
					res._message = node.InnerText;
					break;
			}
		}
		
		/// <summary>
		/// Returns null for a null or childless element.
		/// </summary>
		public static UpdateMessageCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			UpdateMessageCl ap = null;
			// An instance with both fields null serializes without children, so it reads back as
			// null.
			if ((elem != null) && elem.HasChildNodes)
			{
				ap = new UpdateMessageCl();

				for (XmlNode node = elem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ap, version);
				}
			}
			return ap;
		}

	}
}
