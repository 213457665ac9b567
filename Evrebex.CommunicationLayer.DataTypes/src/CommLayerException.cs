using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Represents an exception that occured on the network.
	/// </summary>
	public class CommLayerException : ACommunicationLayerDataType
	{
		#region SERIALIZATION
		/// <summary>
		/// Error reply with a text message. The derived exception types hide its constants and
		/// methods with new, and override Message.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME= "CommLayerException";
		#endregion SERIALIZATION

		/// <summary>
		/// This default stays in place if the XML has no Message element.
		/// </summary>
		private string _message = "got no exception message";

		/// <summary>
		/// create a new CommLayerException
		/// </summary>
		public CommLayerException(string message) : base()
		{
			this._message = message;
		}

		public CommLayerException() : base()
		{
		}

		public virtual string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		#region IXmlCommunicationLayerDataType Members
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// GetType gives the runtime type, so a subclass instance reports its own assembly
			// version.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
			
			XmlElement messageTextLine = doc.CreateElement("Message");
			messageTextLine.InnerText = this._message;
			root.AppendChild(messageTextLine);
			
			doc.AppendChild(root);
			return doc.FirstChild;
		}

		/// <summary>
		/// The method is static and is hidden rather than overridden in subclasses, so each
		/// DeserializeFromXml calls its own class's version.
		/// </summary>
		protected static void PerformXmlAnalyzation(XmlNode node, CommLayerException ui, string version)
		{
			while (true)
			{
				switch (node.Name.ToLower())
				{
					case "message":
						ui._message = node.InnerText;
						return;
                    default:
                        return;
				}
			}
		}


		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public static CommLayerException DeserializeFromXml(XmlNode elem, string version)
		{
			if(elem!=null && elem.HasChildNodes)
			{
				CommLayerException ui = new CommLayerException();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
		#endregion
	}
}
