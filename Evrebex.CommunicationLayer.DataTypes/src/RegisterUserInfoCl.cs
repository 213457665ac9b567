/*
 * Pairs a user account object with an e-mail address and converts both to and from XML.
 * SerializeToXml writes a "UserInfo" wrapper that holds the children of the serialized
 * UserInformation, plus an "Email" element. DeserializeFromXml hands each child to
 * PerformXmlAnalyzation, which passes the wrapper itself to UserInformation.DeserializeFromXml and
 * takes the e-mail as text. Null parts are left out on writing and stay null on reading.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// The data a new user registers with: the account (UserInformation, whose RegInfo holds the
	/// confirmed registration info) and the user's e-mail address.
	/// </summary>
	public class RegisterUserInfoCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "RegisterUserInfoCl";

		private UserInformation _userInfo = null;
		private string _email = null;

		public RegisterUserInfoCl()
		{
		}

		/// <summary>
		/// Either argument may be null; a null part is simply not serialized.
		/// </summary>
		public RegisterUserInfoCl(UserInformation userInfo, string email)
		{
			_userInfo = userInfo;
			_email = email;
		}

		public UserInformation UserInfo
		{
			get { return _userInfo; }
			set { _userInfo = value; }
		}

		public string Email
		{
			get { return _email; }
			set { _email = value; }
		}

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
			ret.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(this.GetType()).GetName().Version.ToString());

			if (_userInfo != null)
			{
				XmlElement userInfo = doc.CreateElement("UserInfo");
				// Only the InnerXml is copied, so the wrapper holds UserInformation's children
				// without its own root element and version attribute; that is why the reader
				// passes the wrapper node straight to UserInformation.DeserializeFromXml.
				userInfo.InnerXml = _userInfo.SerializeToXml().InnerXml;
				ret.AppendChild(userInfo);
			}

			// A null address is omitted rather than written empty, so it reads back as null.
			if (_email != null)
			{
				XmlElement email = doc.CreateElement("Email");
				email.InnerText = _email;
				ret.AppendChild(email);
			}

			doc.AppendChild(ret);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, RegisterUserInfoCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "userinfo":
					// A wrapper without children makes UserInformation.DeserializeFromXml see an
					// empty element, and the field is then whatever that call returns for it.
					ui._userInfo = UserInformation.DeserializeFromXml(node, version);
					break;
				case "email":
					ui._email = node.InnerText;
					break;
			}
		}

		public static RegisterUserInfoCl DeserializeFromXml(XmlNode elem, string version)
		{
			// Null or childless input yields null, not an empty registration.
			if ((elem != null) && (elem.HasChildNodes))
			{
				RegisterUserInfoCl ret = new RegisterUserInfoCl();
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
