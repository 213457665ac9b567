/*
 * Wraps one text value as a data type that can travel as XML. The value is set once through the
 * public constructor and can only be read afterwards. SerializeToXml writes it as a single "Value"
 * child, and DeserializeFromXml reads it back through the private constructor and
 * PerformXmlAnalyzation.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// A plain text value, e.g. a product code or a trustcenter id.
	/// </summary>
	public class StringCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "StringCl";

		/// <summary>
		/// Starts as "" and has no setter, so after construction only deserialization changes it.
		/// </summary>
		private string _value = "";

		public string Value
		{
			get
			{
				return _value;
			}
		}

		/// <summary>
		/// Private so outside code must supply a value; DeserializeFromXml uses it to create the
		/// instance before filling it.
		/// </summary>
		private StringCl()
		{
		}

		public StringCl(string value)
		{
			_value = value;
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			// Always written, so even an empty value reads back as an instance.
			XmlElement value = doc.CreateElement("Value");
			value.InnerText = _value;
			ret.AppendChild(value);

			doc.AppendChild(ret);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, StringCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				// The name is lowered first, so the written "Value" matches; any other child is
				// ignored.
				case "value":
					ui._value = node.InnerText;
					break;
			}
		}

		public static StringCl DeserializeFromXml(XmlNode elem, string version)
		{
			// A null element or one without children yields null instead of an instance.
			if ((elem != null) && (elem.HasChildNodes))
			{
				StringCl ret = new StringCl();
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
