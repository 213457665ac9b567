/*
 * Pairs a language identifier with description text and round-trips them through XML. The two
 * values are written as child elements of a root tagged with the assembly version, and they are
 * read back by their lower-cased names.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class TrustcenterDescriptionCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TrustcenterDescriptionCl";

		private string _languageId;
		private string _description;
		
		public string LanguageId
		{
			get { return _languageId; }
		}

		public string Description
		{
			get { return _description; }
		}

		public TrustcenterDescriptionCl(string languageId, string description)
		{
			_languageId = languageId;
			_description = description;
		}

		/// <summary>
		/// Leaves both fields null. A field whose element is absent from the parsed XML stays null.
		/// </summary>
		private TrustcenterDescriptionCl() {  }

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());
			
			// The element is written as "languageId" and matched as "languageid" after
			// lower-casing, which round-trips.
			XmlElement node = doc.CreateElement("languageId");
			node.InnerText = _languageId;
			root.AppendChild(node);
			
			node = doc.CreateElement("description");
			node.InnerText = _description;
			root.AppendChild(node);
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, TrustcenterDescriptionCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "languageid":
					ui._languageId = node.InnerText;
					break;
				case "description":
					ui._description = node.InnerText;
					break;
			}
		}
		
		public static TrustcenterDescriptionCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			// TrustcenterCl passes the first child of its wrapper, which is this type's root. The
			// loop therefore sees the languageId and description elements.
			if ((elem != null) && elem.HasChildNodes)
			{
				TrustcenterDescriptionCl ui = new TrustcenterDescriptionCl();

				for (XmlNode node = elem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ui, version);
				}

				return ui;
			}
			return null;
		}
	}
}
