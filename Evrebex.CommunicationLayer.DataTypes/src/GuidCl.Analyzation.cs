/*
 * Fills a GuidCl from one XML child: only an element named "guid", in any letter case, sets the
 * value, and other children are ignored.
 */
using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public partial class GuidCl
	{
		protected static void PerformXmlAnalyzation(XmlNode node, GuidCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "guid":
					// The Guid constructor throws a FormatException when the text is not a valid
					// Guid, so a malformed element stops the whole read.
					ui._value = new Guid(node.InnerText);
					break;
			}
		}
	}
}
