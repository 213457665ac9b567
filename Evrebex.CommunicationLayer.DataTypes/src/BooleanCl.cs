using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Yes/no answer. The value is held in its XML string form rather than as a bool.
	/// </summary>
	public class BooleanCl : ACommunicationLayerDataType
	{
		#region SERIALIZATION
		public const string SERIALIZATION_ROOTNAME= "BooleanCl";
		#endregion SERIALIZATION

		/// <summary>
		/// The default is false, so a reply without a Value element reads as false.
		/// </summary>
		private string _message = ACommunicationLayerDataType.BooleanToXmlString(false);
		private string _AnyAdditionalMessage = null;


		/// <summary>
		/// initalizes a Boolean value with the given state
		/// </summary>
		public BooleanCl(bool val) : base()
		{
			_message = ACommunicationLayerDataType.BooleanToXmlString(val);
		}

		/// <summary>
		/// initalizes a Boolean value with false state
		/// </summary>
		public BooleanCl() : base() 
		{
		}

		/// <summary>
		/// boolean member of this package
		/// </summary>
        public bool Value
        {
            get
            {
                // Decodes on every read, so a malformed Value string coming from XML fails here,
                // not during parsing.
                return ACommunicationLayerDataType.XmlStringToBoolan(_message);
            }
            set
            {
                _message = ACommunicationLayerDataType.BooleanToXmlString(value);
            }
        }


		public string AnyAdditionalMessage
		{
			get
			{
				return _AnyAdditionalMessage;
			}
			set
			{
				_AnyAdditionalMessage = value;
			}
		}


		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
			
			XmlElement messageTextLine = doc.CreateElement("Value");
			messageTextLine.InnerText = this._message;
			root.AppendChild(messageTextLine);

			XmlElement messageAdditionalMessage = doc.CreateElement("AnyAdditionalMessage");
			// Always written even when null, in which case the element is empty and reads back as
			// an empty string rather than null.
			messageAdditionalMessage.InnerText = this._AnyAdditionalMessage;
			root.AppendChild(messageAdditionalMessage);
			
			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, BooleanCl ui, string version)
		{
			while (true)
			{
				switch (node.Name.ToLower())
				{
					case "value":
						ui._message = node.InnerText;
						return;
					case "anyadditionalmessage":
						ui._AnyAdditionalMessage = node.InnerText;
						return;
                    default:
                        return;
				}
			}
		}

		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public static BooleanCl DeserializeFromXml(XmlNode elem, string version)
		{
			// Because both elements are always written, a serialized BooleanCl always has children
			// and never comes back as null.
			if(elem!=null && elem.HasChildNodes)
			{
				BooleanCl ui = new BooleanCl();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
	}
}
