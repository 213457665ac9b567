using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Represents an exception that occured because of a wrong login attempt, because the account was 
	/// not found, or credentials were invalid which were provided.
	/// </summary>
	public class CommLayerWrongAccountEx : CommLayerException
	{
		#region SERIALIZATION
		/// <summary>
		/// Failed-login reply. It has the same message and error-code layout as
		/// CommLayerResponseEx, with its own root name.
		/// </summary>
		public new const string SERIALIZATION_ROOTNAME= "CommLayerWrongAccountEx";
		#endregion SERIALIZATION

		/// <summary>
		/// This field stands in for the base message, whose own field keeps its default value.
		/// </summary>
		private string _message = "got no exception message";
		private CommLayerErrorCodes _errCode = CommLayerErrorCodes.Undefined;

		/// <summary>
		/// create a new CommLayerWrongAccountEx
		/// </summary>
		public CommLayerWrongAccountEx(string message) : base()
		{
			this._message = message;
		}
		public CommLayerWrongAccountEx() : base() {}
		public CommLayerWrongAccountEx(string message, CommLayerErrorCodes errorCode) : base()
		{
			this._message = message;
			this._errCode = errorCode;

		}

		/// <summary>
		/// This overrides the base property, whatever the declared type of the reference.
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
			// The code is sent as its integer value, so enum numbers must stay stable.
			messageTextLineErrCode.InnerText = ((int)this._errCode).ToString();
			root.AppendChild(messageTextLineErrCode);

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, CommLayerWrongAccountEx ui, string version)
		{
			while (true)
			{
				switch (node.Name.ToLower())
				{
					case "message":
						ui._message = node.InnerText;
						return;
					case "errorcode":
						// Non-numeric text throws FormatException. Unknown numbers are cast as
						// they are.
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
		public static new CommLayerWrongAccountEx DeserializeFromXml(XmlNode elem, string version)
		{
			if(elem!=null && elem.HasChildNodes)
			{
				CommLayerWrongAccountEx ui = new CommLayerWrongAccountEx();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
		#endregion
	}
}
