/*
 * Holds the text of one content block and its language id, and converts it to and from XML.
 * SerializeToXml writes a versioned root with a child for each non-null field. DeserializeFromXml
 * visits every child of the given element and lets PerformXmlAnalyzation set the matching field,
 * with names compared in lower case. Missing children leave fields null, and an element without
 * children gives null instead of an object.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// One "about us" text of a merchant in one language (MerchantInfoCl.AboutUsContent).
	/// </summary>
	public class MerchantTroContentCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "MerchantTroContentCl";

		private string _languageId;
		private string _content;

		public MerchantTroContentCl()
		{
		}

		public string LanguageId
		{
			get { return (_languageId); }
			set { _languageId = value; }
		}

		public string Content
		{
			get { return (_content); }
			set { _content = value; }
		}

		public override System.Xml.XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement merchantTroContentElem = doc.CreateElement(MerchantTroContentCl.SERIALIZATION_ROOTNAME);
			merchantTroContentElem.SetAttribute(ACommunicationLayerDataType.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(new MerchantTroContentCl().GetType()).GetName().Version.ToString());

			// A null field produces no element, so reading it back leaves the field null as well.
			if (_languageId != null)
			{
				XmlElement _languageIdElem = doc.CreateElement("languageId");
				_languageIdElem.InnerText = _languageId;
				merchantTroContentElem.AppendChild(_languageIdElem);
			}

			if (_content != null)
			{
				XmlElement _contentElem = doc.CreateElement("content");
				_contentElem.InnerText = _content;
				merchantTroContentElem.AppendChild(_contentElem);
			}

			doc.AppendChild(merchantTroContentElem);
			// FirstChild is the root element just appended, the document's only node.
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, MerchantTroContentCl ui, string version)
		{
			// Names are lowered before matching, so "languageId" and "LANGUAGEID" both hit the
			// first case; other children are skipped.
			switch (node.Name.ToLower())
			{
				case "languageid": ui._languageId = node.InnerText; break;
				case "content": ui._content = node.InnerText; break;
			}
		}

		public static MerchantTroContentCl DeserializeFromXml (XmlNode userInformationAsXml, string version)
		{
			// Without any child node there is nothing to read, and null is returned so callers can
			// tell absence from an empty instance.
			if(userInformationAsXml != null && userInformationAsXml.HasChildNodes)
			{
				MerchantTroContentCl ui = new MerchantTroContentCl();
				for (XmlNode node = userInformationAsXml.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ui, version);
				}
				return ui;
			}
			else
				return null;
		}
	}
}
