using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Represents an exception that occured on the network.
	/// </summary>
	public class CommLayerResponseEx : CommLayerException
	{
		#region SERIALIZATION
		/// <summary>
		/// The name is hidden with new, so code holding a base-class reference sees the base root
		/// name "CommLayerException".
		/// </summary>
		public new const string SERIALIZATION_ROOTNAME= "CommLayerResponseEx";
		#endregion SERIALIZATION

		/// <summary>
		/// This field is separate from the base message; Message overrides the base property, so
		/// base-typed references read it too.
		/// </summary>
		private string _message = "got no exception message";
		private CommLayerErrorCodes _errCode = CommLayerErrorCodes.Undefined;

		/// <summary>
		/// create a new CommLayerResponseEx
		/// </summary>
		public CommLayerResponseEx(string message) : base()
		{
			this._message = message;
		}
		public CommLayerResponseEx() : base() {}
		public CommLayerResponseEx(string message, CommLayerErrorCodes errorCode) : base()
		{
			this._message = message;
			this._errCode = errorCode;
		}

		/// <summary>
		/// This Message overrides the base property, whatever the type of the reference.
		/// </summary>
		public override string Message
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

		public CommLayerErrorCodes ErrorCode
		{
			get
			{
				return _errCode;
			}
			set
			{
				_errCode = value;
			}
		}

		#region IXmlCommunicationLayerDataType Members
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
			
			XmlElement messageTextLine = doc.CreateElement("Message");
			messageTextLine.InnerText = this._message;
			root.AppendChild(messageTextLine);
			
			XmlElement messageTextLineErrCode = doc.CreateElement("ErrorCode");
			// The code is sent as its integer value, so enum numbers must stay stable between
			// client and server.
			messageTextLineErrCode.InnerText = ((int)this._errCode).ToString();
			root.AppendChild(messageTextLineErrCode);

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, CommLayerResponseEx ui, string version)
		{
			while (true)
			{
				switch (node.Name.ToLower())
				{
					case "message":
						ui._message = node.InnerText;
						return;
					case "errorcode":
						// A number with no matching enum member is still accepted as a cast value.
						// Non-numeric text throws FormatException.
						ui._errCode = (CommLayerErrorCodes)int.Parse(node.InnerText);
						return;
                    default:
                        return;
				}
			}
		}


		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public static new CommLayerResponseEx DeserializeFromXml(XmlNode elem, string version)
		{
			if(elem!=null && elem.HasChildNodes)
			{
				CommLayerResponseEx ui = new CommLayerResponseEx();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
		#endregion
	}
}
