/*
 * Holds a named image as raw bytes and converts it to and from XML. SerializeToXml always writes a
 * "GraphicName" and a "Graphic" child, the bytes passed through BArrayToXmlString.
 * DeserializeFromXml walks the element's children, and PerformXmlAnalyzation sets the name or
 * decodes the bytes with XmlStringToBArray. Names match in any letter case, and an element without
 * children yields null.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// One named graphic (a seal or a security level graphic) as image bytes.
	/// </summary>
	public class OneGraphicCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "OneGraphicCl";

		/// <summary>
		/// Starts as null bytes and an empty name until set through the properties or by
		/// deserialization.
		/// </summary>
		private byte[] _graphic = null;
		private string _graphicName = "";

		public OneGraphicCl()
		{
		}

		public byte[] Graphic
		{
			get { return _graphic; }
			set { _graphic = value; }
		}

		public string GraphicName
		{
			get { return _graphicName; }
			set { _graphicName = value; }
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			// The name is written first, though reading does not depend on child order.
			XmlElement graphicName = doc.CreateElement("GraphicName");
			graphicName.InnerText = _graphicName;
			ret.AppendChild(graphicName);

			XmlElement graphic = doc.CreateElement("Graphic");
			graphic.InnerText = BArrayToXmlString(_graphic);
			ret.AppendChild(graphic);

			doc.AppendChild(ret);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, OneGraphicCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "graphicname":
					ui._graphicName = node.InnerText;
					break;
				// A "Graphic" child replaces the byte array as a whole; a repeated element keeps
				// only the last one.
				case "graphic":
					ui._graphic = XmlStringToBArray(node.InnerText);
					break;
			}
		}

		public static OneGraphicCl DeserializeFromXml(XmlNode elem, string version)
		{
			// A null or childless element returns null, so callers get no instance for an empty
			// graphic element.
			if ((elem != null) && (elem.HasChildNodes))
			{
				OneGraphicCl ret = new OneGraphicCl();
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
