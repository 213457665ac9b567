using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Represents an exception that occured because of a wrong login attempt, because the account was 
	/// not found, or credentials were invalid which were provided.
	/// </summary>
	public partial class CommLayerWrongPinEx : CommLayerWrongAccountEx
	{
		#region SERIALIZATION
		/// <summary>
		/// PIN lock reply. It adds the remaining lock time and the count of wrong tries to the
		/// fields of CommLayerWrongAccountEx.
		/// </summary>
		public new const string SERIALIZATION_ROOTNAME= "CommLayerWrongPinEx";
		#endregion SERIALIZATION

		private TimeSpan _pinTimeLockedFor = TimeSpan.Zero;
		private int _WrongPinTrialsSinceLastValid = 0;
		// When this object was made, i.e. when the reply arrived; the lock time counts from here.
		private DateTime _created = DateTime.Now;

		public CommLayerWrongPinEx() : base() { }
		public CommLayerWrongPinEx(string message) : base(message) { }
		public CommLayerWrongPinEx(string message, CommLayerErrorCodes errorCode) : base(message, errorCode)
		{
		}
		public CommLayerWrongPinEx(string message, CommLayerErrorCodes errorCode, int WrongPinTrialsSinceLastValid, TimeSpan PinTimeoutFor) : base(message, errorCode)
		{
			this._pinTimeLockedFor = PinTimeoutFor;
			this._WrongPinTrialsSinceLastValid = WrongPinTrialsSinceLastValid;
		}

		public bool AccountPinTimeLocked
		{
			// Only a positive duration counts as locked. Zero or negative means not locked.
			get{ return (this._pinTimeLockedFor > TimeSpan.Zero); }
		}

		public int WrongPinTrialsSinceLastValid
		{
			get{ return _WrongPinTrialsSinceLastValid; }
			set{ _WrongPinTrialsSinceLastValid = value; }
		}

		public DateTime AccountPinTimeLockedUntilClientTime
		{
			get
			{
				if (this.AccountPinTimeLocked)
				{
					// The deadline counts from the reply's arrival. For example, a 5-minute lock
					// that arrived at 10:00 gives 10:05, whenever it is read.
					return _created.Add(this._pinTimeLockedFor);
				}
				// MinValue stands for not locked.
				return DateTime.MinValue;
			}
		}

		#region IXmlCommunicationLayerDataType Members
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());
			
			XmlElement messageTextLine = doc.CreateElement("Message");
			// This goes through the WrongAccountEx properties, so it serializes that class's
			// hidden message and code fields.
			messageTextLine.InnerText = this.Message;
			root.AppendChild(messageTextLine);
			
			XmlElement messageTextLineErrCode = doc.CreateElement("ErrorCode");
			messageTextLineErrCode.InnerText = ((int)this.ErrorCode).ToString();
			root.AppendChild(messageTextLineErrCode);

			XmlElement messageTextLinePinTimeLockedTicks= doc.CreateElement("PinTimeLockedTicks");
			// The lock time is sent as ticks, for example 5 minutes is 3000000000.
			messageTextLinePinTimeLockedTicks.InnerText = this._pinTimeLockedFor.Ticks.ToString();
			root.AppendChild(messageTextLinePinTimeLockedTicks);

			XmlElement messageTextLineWrongPinTrialsSinceLastValid= doc.CreateElement("WrongPinTrialsSinceLastValid");
			messageTextLineWrongPinTrialsSinceLastValid.InnerText = this._WrongPinTrialsSinceLastValid.ToString();
			root.AppendChild(messageTextLineWrongPinTrialsSinceLastValid);

			doc.AppendChild(root);
			return doc.FirstChild;
		}
		
		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public new static CommLayerWrongPinEx DeserializeFromXml(XmlNode elem, string version)
		{
			if(elem!=null && elem.HasChildNodes)
			{
				CommLayerWrongPinEx ui = new CommLayerWrongPinEx();  
				// PerformXmlAnalyzation (the other part of this class) reads the lock time and the
				// trial count and hands message and error code on to CommLayerWrongAccountEx.
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
		#endregion
	}

}
