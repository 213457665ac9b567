/*
 * Reads one child element into a MerchantInfoCl, matching its name in any letter case. Scalar
 * children set their field directly. Each "trocontent", "countrydesc", "langdesc" or "regioninfo"
 * child is deserialized by its own type and appended to its list, so repeated elements add up in
 * document order.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public partial class MerchantInfoCl
	{
		/// <summary>
		/// Reads one child as SerializeToXml writes it; the list entries come in wrapper elements.
		/// </summary>
		protected static void PerformXmlAnalyzation(XmlNode node, MerchantInfoCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "merchantguid": ui._merchantGuid = new Guid(node.InnerText); break;
				case "merchantname": ui._merchantName = node.InnerText; break;
				case "defaultlanguageid": ui._defaultLanguageId = node.InnerText; break;
				// MerchantTroContentCl.DeserializeFromXml returns null for an element without
				// children, and that result is passed to Add unchanged.
				case "trocontent": ui.AboutUsContent.Add(MerchantTroContentCl.DeserializeFromXml(node, version)); break;
				case "countrydesc": ui.CountryDescriptions.Add(MerchantCountryDescCl.DeserializeFromXml(node, version)); break;
				case "langdesc": ui.LanguageDescriptions.Add(MerchantLanguageDescCl.DeserializeFromXml(node, version)); break;
				case "bannerimage": ui._bannerImage = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText); break;
				case "regioninfo": ui.RegionInfos.Add(MerchantRegionInfoCl.DeserializeFromXml(node, version)); break;
			}
		}
	}
}
