/*
 * Carries no data. SerializeToXml writes a root holding one empty void element. That element gives
 * the root a child node, which DeserializeFromXml needs in order to return an instance rather than
 * null.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class VoidCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "VoidCl";
		
		public VoidCl()
		{
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());
			
			XmlElement node = doc.CreateElement("void");
			node.InnerText = String.Empty;
			root.AppendChild(node);
			
			doc.AppendChild(root);
			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, VoidCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
					
				// Matching this name changes nothing, and unknown names are ignored as well. The
				// parsed instance is the same whatever the children are.
				case "void":
					break;
			}
		}
		
		public static VoidCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			if ((elem != null) && elem.HasChildNodes)
			{
				VoidCl ui = new VoidCl();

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
