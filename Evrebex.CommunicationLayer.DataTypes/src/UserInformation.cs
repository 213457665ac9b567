/*
 * Holds a user name, registration info, PIN, password, client language and an optional BooleanCl
 * flag, and converts them to and from XML. SerializeToXml passes the password and PIN through the
 * inherited StringToBase64String and writes the other text values as they are.
 * PerformXmlAnalyzation assigns each element's text directly, so the password and PIN come back in
 * their encoded form. Any decoding is left to the caller.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class UserInformation : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "UserInformation";

		/// <summary>
		/// The strings start empty, so unset values serialize as empty elements. The flag starts
		/// null, so it is omitted.
		/// </summary>
		private String _userName = "";
		private String _regInfo  = "";
		private String _pin		 = "";
		private String _Password = "";
		private String _clientLanguage = "";
		private BooleanCl _additionalFlag = null;

		public UserInformation()
		{
		}

		public String UserName
		{
			get{ return _userName; }
			set{ _userName = value; }
		}

		public String RegInfo
		{
			get{ return _regInfo; }
			set{ _regInfo = value; }
		}

		public String Pin
		{
			get{ return _pin; }
			set{ _pin = value; }
		}

		public String Password
		{
			get{ return _Password; }
			set{ _Password = value; }
		}
		public String ClientLanguage
		{
			get{ return _clientLanguage; }
			set{ _clientLanguage = value; }
		}

		public BooleanCl AdditionalFlag
		{
			get{ return _additionalFlag; }
			set{ _additionalFlag = value; }
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// Creates a throwaway instance only to get the type, which resolves to the same
			// assembly as GetType would.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new UserInformation().GetType()).GetName().Version.ToString());

			XmlElement node = doc.CreateElement("UserName");
			node.InnerText = this.UserName;
			root.AppendChild(node);

			node = doc.CreateElement("Password");
			node.InnerText = StringToBase64String(this.Password);
			root.AppendChild(node);

			node = doc.CreateElement("RegInfo");
			node.InnerText = this.RegInfo;
			root.AppendChild(node);
			node = doc.CreateElement("Pin");
			node.InnerText = StringToBase64String(this.Pin);
			root.AppendChild(node);
			node = doc.CreateElement("ClientLanguage");
			node.InnerText = this.ClientLanguage;
			root.AppendChild(node);

			if (_additionalFlag != null)
			{
				XmlElement serializedAdditionalFlag = doc.CreateElement("AdditionalFlag");
				// Only the children of the flag's serialized root are copied. The parser therefore
				// hands the AdditionalFlag element itself to BooleanCl.DeserializeFromXml.
				serializedAdditionalFlag.InnerXml = _additionalFlag.SerializeToXml().InnerXml;
				root.AppendChild(serializedAdditionalFlag);
			}
			doc.AppendChild(root);

			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, UserInformation ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "username":
					ui.UserName = node.InnerText;
					break;
				case "password":
					// The text is stored as received, with no decoding of the encoding applied at
					// 701.
					ui.Password = node.InnerText;
					break;
				case "reginfo":
					ui.RegInfo = node.InnerText;
					break;
				case "pin":
					ui.Pin = node.InnerText;
					break;
				case "clientlanguage":
					ui.ClientLanguage = node.InnerText;
					break;
				case "additionalflag":
					ui.AdditionalFlag = BooleanCl.DeserializeFromXml(node, version);
					break;
			}
		}

		public static UserInformation DeserializeFromXml(System.Xml.XmlNode userInformationAsXml, string version)
		{
			// A null or childless node returns null.
			if ((userInformationAsXml != null) && userInformationAsXml.HasChildNodes)
			{
				UserInformation ui = new UserInformation(); 

				for (XmlNode node = userInformationAsXml.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ui, version);
				}

				return ui;
			}
			return null;
		}
	}
}
