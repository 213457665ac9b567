/*
 * Holds one region id, a language code and a translated name, and turns them into XML and back.
 * SerializeToXml builds a root element stamped with the assembly version and adds one child per
 * non-null field. DeserializeFromXml walks the children of a given element and hands each to
 * PerformXmlAnalyzation, which matches names in any letter case, so a written "regionId" reads
 * back into _regionId. A field left out on writing stays null after reading.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// The name of one region of a merchant in one language (MerchantInfoCl.RegionInfos).
	/// </summary>
	public class MerchantRegionInfoCl : ACommunicationLayerDataType
	{
		/// <summary>
		/// Name of the root element SerializeToXml creates; the reader never checks it, since it
		/// only looks at the element's children.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME = "MerchantRegionInfoCl";

		private string _regionId;
		private string _ISOLanguage;
		private string _translation;

		public MerchantRegionInfoCl()
		{
		}

		public string RegionId
		{
			get { return (_regionId); }
			set { _regionId = value; }
		}

		public string ISOLanguage
		{
			get { return (_ISOLanguage); }
			set { _ISOLanguage = value; }
		}

		public string Translation
		{
			get { return (_translation); }
			set { _translation = value; }
		}

		public override System.Xml.XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement merchantRegionInfoElem = doc.CreateElement(MerchantRegionInfoCl.SERIALIZATION_ROOTNAME);
			// The version attribute comes from the assembly that holds this type; the throwaway
			// instance exists only to reach its Type.
			merchantRegionInfoElem.SetAttribute(ACommunicationLayerDataType.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(new MerchantRegionInfoCl().GetType()).GetName().Version.ToString());

			// Null fields are skipped rather than written empty, so a null survives a round trip
			// as null.
			if (_regionId != null)
			{
				XmlElement _regionIdElem = doc.CreateElement("regionId");
				_regionIdElem.InnerText = _regionId;
				merchantRegionInfoElem.AppendChild(_regionIdElem);
			}

			if (_ISOLanguage != null)
			{
				XmlElement _ISOLanguageElem = doc.CreateElement("ISOLanguage");
				_ISOLanguageElem.InnerText = _ISOLanguage;
				merchantRegionInfoElem.AppendChild(_ISOLanguageElem);
			}

			if (_translation != null)
			{
				XmlElement _translationElem = doc.CreateElement("translation");
				_translationElem.InnerText = _translation;
				merchantRegionInfoElem.AppendChild(_translationElem);
			}

			doc.AppendChild(merchantRegionInfoElem);
			// The root is the document's only child, so FirstChild returns it, still owned by the
			// new XmlDocument.
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, MerchantRegionInfoCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "regionid": ui._regionId = node.InnerText; break;
				case "isolanguage": ui._ISOLanguage = node.InnerText; break;
				case "translation": ui._translation = node.InnerText; break;
			}
		}

		public static MerchantRegionInfoCl DeserializeFromXml (XmlNode userInformationAsXml, string version)
		{
			// A null element or one without children yields null, not an empty instance; callers
			// must expect null.
			if(userInformationAsXml != null && userInformationAsXml.HasChildNodes)
			{
				MerchantRegionInfoCl ui = new MerchantRegionInfoCl();
				// Children are handled in document order; unknown names are ignored, and a
				// repeated name overwrites the earlier value.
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
