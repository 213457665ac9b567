/*
 * Wraps a Guid for the communication layer, and converts it to and from XML as a GuidCl element
 * with one guid child. The value is set only through the public constructor and is read-only
 * afterwards. DeserializeFromXml creates the object with the private parameterless constructor and
 * hands each child to PerformXmlAnalyzation.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for GuidCl.
	/// </summary>
	public partial class GuidCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "GuidCl";

		private Guid _value;

		public Guid Value
		{
			get
			{
				return _value;
			}
		}

		private GuidCl()
		{
		}

		public GuidCl(Guid value)
		{
			_value = value;
		}


		public override XmlNode SerializeToXml()
		{
			string myAssembyVersion = Assembly.GetAssembly(this.GetType()).GetName().Version.ToString();

			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

			XmlElement guidCl= doc.CreateElement("guid");
			// Guid.ToString() uses the default "D" format: 32 hex digits in five hyphen-separated
			// groups.
			guidCl.InnerText = _value.ToString();
			ret.AppendChild(guidCl);

			doc.AppendChild(ret);
			return doc.FirstChild;			

		}

		/// <summary>
		/// Returns null for a null or childless element, which SerializeToXml never produces.
		/// </summary>
		public static GuidCl DeserializeFromXml(XmlNode elem, string version)
		{
			if ((elem != null) && (elem.HasChildNodes))
			{
                GuidCl ret = new GuidCl();    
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
