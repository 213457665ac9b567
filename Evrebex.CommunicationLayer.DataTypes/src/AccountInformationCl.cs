/*
 * Carries account details of a logged-in identity as XML, in a top-level object that owns three
 * nested detail-level objects and an extended-information object. SerializeToXml builds a fresh
 * XmlDocument, writes a version attribute and then one child element per value. It embeds each
 * nested object by copying the inner XML of that object's own serialization into a wrapper
 * element, so the nested version attributes are dropped. DeserializeFromXml walks the children of
 * a node in document order and hands each to PerformXmlAnalyzation, which matches element names
 * case-insensitively and ignores names it does not know. Three link strings travel as Base64 over
 * UTF-16 bytes, while the other text values are written as they are.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Communicationlayer Object containing all information about the logged in
	/// identity.
	/// </summary>
	public class AccountInformationCl : ACommunicationLayerDataType
	{
		/// <summary>
		/// Name of the root element written by SerializeToXml; DeserializeFromXml does not check
		/// the name of the node it receives, only its children.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME = "AccountInformationCl";

		#region privates
		/// <summary>
		/// These string fields start as null, and SerializeToXml writes an element only for
		/// non-null values, so a field that is never set produces no element at all.
		/// </summary>
		private string _DscMessage = null;
		private string _TsVersion = null;
		private string _Dsc3SdkVersion = null;
		private string _ProductCode = null;
		private string _ShopLink = null;
		private string _shopLinkDisplayed = null;
		private string _ShopInfo = null;
		private string _JobTitle = null;
		/// <summary>
		/// Written on every serialization; when the InkStatus element is missing from the input,
		/// the value stays 0.
		/// </summary>
		private double _inkStatus = 0;
		private DetailLevel2Info _detLevel2Info = null;
		private DetailLevel3Info _detLevel3Info = null;
		private DetailLevel4Info _detLevel4Info = null;
		/// <summary>
		/// Starts as an empty string rather than null, so an empty UserName element is written
		/// unless the property is explicitly set to null.
		/// </summary>
		private string _UserName = "";
		/// <summary>
		/// Created inline, unlike the detail levels, which the constructor creates.
		/// </summary>
		private ExtendedAccountInformationCl _ExtendedAccountInformation = new ExtendedAccountInformationCl();
		#endregion


		public AccountInformationCl()
		{
			// Every new instance gets non-null detail objects, including the one
			// DeserializeFromXml fills, so detail elements missing from the input leave usable
			// defaults.
			_detLevel2Info = new DetailLevel2Info();
			_detLevel3Info = new DetailLevel3Info();
			_detLevel4Info = new DetailLevel4Info();
		}

		/// <summary>
		/// for further anyway user-relevant messages like warnings
		/// </summary>
		public string DscMessage
		{
			get { return _DscMessage; }
			// Assigning an empty string is ignored and keeps the previous value, while null is
			// stored; every string setter written with this check behaves the same. Example: after
			// DscMessage = "Warn", assigning "" leaves "Warn", and assigning null clears it.
			set { if (value != "") _DscMessage = value; }
		}

		/// <summary>
		/// List of server software version
		/// </summary>
		public string TsVersion
		{
			get { return _TsVersion; }
			set { if (value != "") _TsVersion = value; }
		}

		/// <summary>
		/// List of server software version
		/// </summary>
		public string Dsc3SdkVersion
		{
			get { return _Dsc3SdkVersion; }
			set { if (value != "") _Dsc3SdkVersion = value; }
		}

		public string ProductCode
		{
			get { return _ProductCode; }
			set { if (value != "") _ProductCode = value; }
		}

		/// <summary>
		/// Held as plain text; only its XML form is Base64 encoded.
		/// </summary>
		public string ShopLink
		{
			get { return _ShopLink; }
			set { if (value != "") _ShopLink = value; }
		}

		public string ShopLinkDisplayed
		{
			get { return _shopLinkDisplayed; }
			set { if (value != "") _shopLinkDisplayed = value; }
		}

		public string ShopInfo
		{
			get { return _ShopInfo; }
			set { if (value != "") _ShopInfo = value; }
		}

		public string JobTitle
		{
			get { return _JobTitle; }
			set { if (value != "") _JobTitle = value; }
		}

		public double InkStatus
		{
			get { return _inkStatus; }
			set { _inkStatus = value; }
		}

		/// <summary>
		/// The setter accepts null, but SerializeToXml dereferences all three detail objects and
		/// the extended information without a null check, so each must hold an instance before
		/// serializing.
		/// </summary>
		public DetailLevel2Info DetLevel2Info
		{
			get { return _detLevel2Info; }
			set { _detLevel2Info = value; }
		}

		public DetailLevel3Info DetLevel3Info
		{
			get { return _detLevel3Info; }
			set { _detLevel3Info = value; }
		}

		public DetailLevel4Info DetLevel4Info
		{
			get { return _detLevel4Info; }
			set { _detLevel4Info = value; }
		}

		/// <summary>
		/// Unlike the string properties above, this setter also stores an empty string.
		/// </summary>
		public string UserName
		{
			get { return _UserName; }
			set { _UserName = value; }
		}

		public ExtendedAccountInformationCl ExtendedAccountInformation
		{
			get { return _ExtendedAccountInformation; }
			set { _ExtendedAccountInformation = value; }
		}

		/// <summary>
		/// Holds organization name only if organization is enrolled
		/// </summary>
		private string _organizationName = null;
		/// <summary>
		/// This property and the following ones up to AccountRevokeLink store any value, empty
		/// strings included.
		/// </summary>
		public string OrganizationName
		{
			get { return _organizationName; }
			set { _organizationName = value; }
		}

		/// <summary>
		/// Holds the organization guid only if organization is enrolled. Note, it doesn't make sense to also have an account guid, since the orgguid is also containing the organizational account. It just identifies that organization.
		/// </summary>
		private string _orgGUID = null;
		public string OrgGUID
		{
			get { return _orgGUID; }
			set { _orgGUID = value; }
		}

		/// <summary>
		/// Email address of the user account
		/// </summary>
		private string _email = null;
		public string Email
		{
			get { return _email; }
			set { _email = value; }
		}

		/// <summary>
		/// Indicates whether this is an INK account or not
		/// </summary>
		private bool _isOrganisationInk = false;
		/// <summary>
		/// Serialized only when true, so false is represented by the absence of the element.
		/// </summary>
		public bool IsOrganisationInk
		{
			get { return _isOrganisationInk; }
			set { _isOrganisationInk = value; }
		}

		/// <summary>
		/// Upon first use of the e-sign Account with the new version of DSC 3 this will
		/// grep the code of the corresponding trust center
		/// </summary>
		private string _trustCenterCode = null;
		public string TrustCenterCode
		{
			get { return _trustCenterCode; }
			set { _trustCenterCode = value; }
		}

		/// <summary>
		/// Contains UI Infos for accounts older than DSC3
		/// </summary>
		private string _accountRevokeLink = null;
		/// <summary>
		/// Serialized Base64 encoded, like ShopLink and ShopLinkDisplayed.
		/// </summary>
		public string AccountRevokeLink
		{
			get { return _accountRevokeLink; }
			set { _accountRevokeLink = value; }
		}

		/// <summary>
		/// serializes information about the accountholder into XML
		/// </summary>
		/// <returns>an Xml node</returns>
		public override XmlNode SerializeToXml()
		{
			// A new document per call; the returned root belongs to it, so a caller placing it in
			// another document has to import it first, for example with XmlDocument.ImportNode.
			XmlDocument xmldoc = new XmlDocument();
			// The version attribute added next holds the version of the assembly containing this
			// class; a throwaway instance, with its own three detail objects, is built just to
			// reach the type.
			XmlElement root = xmldoc.CreateElement(SERIALIZATION_ROOTNAME);

			//Create the version attribute
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new AccountInformationCl().GetType()).GetName().Version.ToString());

			// Optional elements are added only for non-null values; an empty string stored in a
			// field still yields an empty element.
			if (this.DscMessage != null)
			{
				XmlElement DscMessageNode = xmldoc.CreateElement("DscMessage");
				DscMessageNode.InnerText = this.DscMessage;
				root.AppendChild(DscMessageNode);
			}

			if (this.TsVersion != null)
			{
				XmlElement TsVersionNode = xmldoc.CreateElement("TsVersion");
				TsVersionNode.InnerText = this.TsVersion;
				root.AppendChild(TsVersionNode);
			}

			if (this.Dsc3SdkVersion != null)
			{
				XmlElement Dsc3SdkVersionNode = xmldoc.CreateElement("Dsc3SdkVersion");
				Dsc3SdkVersionNode.InnerText = this.Dsc3SdkVersion;
				root.AppendChild(Dsc3SdkVersionNode);
			}

			if (this.ProductCode != null)
			{
				XmlElement ProductCodeNode = xmldoc.CreateElement("ProductCode");
				ProductCodeNode.InnerText = this.ProductCode;
				root.AppendChild(ProductCodeNode);
			}

			if (this.ShopLink != null)
			{
				XmlElement ShopLinkNode = xmldoc.CreateElement("ShopLink");
				// UTF-16 bytes in Base64 need no XML escaping; PerformXmlAnalyzation reverses this
				// with Base64StringToString.
				ShopLinkNode.InnerText = StringToBase64String(this.ShopLink);
				root.AppendChild(ShopLinkNode);
			}

			if (this.ShopInfo != null)
			{
				XmlElement ShopInfoNode = xmldoc.CreateElement("ShopInfo");
				ShopInfoNode.InnerText = this.ShopInfo;
				root.AppendChild(ShopInfoNode);
			}

			// Only the inner XML of the nested serialization is copied, so the nested root and its
			// version attribute are discarded, and the children are parsed again into this
			// document.
			XmlElement DetailLevel2InfoNode = xmldoc.CreateElement("DetailLevel2Info");
			DetailLevel2InfoNode.InnerXml = _detLevel2Info.SerializeToXml().InnerXml;
			root.AppendChild(DetailLevel2InfoNode);

			XmlElement DetailLevel3InfoNode = xmldoc.CreateElement("DetailLevel3Info");
			DetailLevel3InfoNode.InnerXml = _detLevel3Info.SerializeToXml().InnerXml;
			root.AppendChild(DetailLevel3InfoNode);

			XmlElement DetailLevel4InfoNode = xmldoc.CreateElement("DetailLevel4Info");
			DetailLevel4InfoNode.InnerXml = _detLevel4Info.SerializeToXml().InnerXml;
			root.AppendChild(DetailLevel4InfoNode);

			XmlElement InkStatusNode = xmldoc.CreateElement("InkStatus");
			// XmlConvert writes the double without culture formatting, for example 0.5 as "0.5"
			// and positive infinity as "INF", and XmlStringToDouble reads that form back.
			InkStatusNode.InnerXml = AccountInformationCl.DoubleToXmlString(_inkStatus);
			root.AppendChild(InkStatusNode);

			// UserName defaults to "", so this element is present unless the property was set to
			// null.
			if (this.UserName != null)
			{
				XmlElement UserNameNode = xmldoc.CreateElement("UserName");
				UserNameNode.InnerText = this.UserName;
				root.AppendChild(UserNameNode);
			}

			if (this.JobTitle != null)
			{
				XmlElement JobTitleNode = xmldoc.CreateElement("JobTitle");
				JobTitleNode.InnerText = this.JobTitle;
				root.AppendChild(JobTitleNode);
			}

			// Written unconditionally, so ExtendedAccountInformation must not be null at this
			// point.
			XmlElement ExtendedAccountInformationNode = xmldoc.CreateElement("ExtendedAccountInformation");
			ExtendedAccountInformationNode.InnerXml = _ExtendedAccountInformation.SerializeToXml().InnerXml;
			root.AppendChild(ExtendedAccountInformationNode);

			if (_organizationName != null)
			{
				XmlElement organizationNameNode = xmldoc.CreateElement("OrganizationName");
				organizationNameNode.InnerText = _organizationName;
				root.AppendChild(organizationNameNode);
			}

			if (_orgGUID != null)
			{
				XmlElement orgGUID = xmldoc.CreateElement("OrgGUID");
				orgGUID.InnerText = _orgGUID;
				root.AppendChild(orgGUID);
			}

			if (_email != null)
			{
				XmlElement email = xmldoc.CreateElement("Email");
				email.InnerText = _email;
				root.AppendChild(email);
			}

			if (_shopLinkDisplayed != null)
			{
				XmlElement shopLinkDisplayedNode = xmldoc.CreateElement("ShopLinkDisplayed");
				shopLinkDisplayedNode.InnerText = StringToBase64String(_shopLinkDisplayed);
				root.AppendChild(shopLinkDisplayedNode);
			}

			// False is never written; a missing element reads back as the default false.
			if (_isOrganisationInk)
			{
				XmlElement isOrganisationInkNode = xmldoc.CreateElement("IsOrganisationInk");
				isOrganisationInkNode.InnerText = AccountInformationCl.BooleanToXmlString(_isOrganisationInk);
				root.AppendChild(isOrganisationInkNode);

			}

			if (_trustCenterCode != null)
			{
				XmlElement trustCenterCode = xmldoc.CreateElement("TrustCenterCode");
				trustCenterCode.InnerText = _trustCenterCode;
				root.AppendChild(trustCenterCode);
			}

			//Client should not know anything about the revokelink. Just prepared here
			if (_accountRevokeLink != null)
			{
				// Base64 encoded like the shop links and decoded the same way on input.
				XmlElement accountRevokeLinkNode = xmldoc.CreateElement("AccountRevokeLink");
				accountRevokeLinkNode.InnerText = StringToBase64String(_accountRevokeLink);
				root.AppendChild(accountRevokeLinkNode);
			}


			xmldoc.AppendChild(root);
			// No XML declaration is added, so FirstChild is the root element just appended.
			return xmldoc.FirstChild;
		}



#region deserializer


		/// <summary>
		/// Element names are lowered before matching, so "pinEnrolled" or "DSCMESSAGE" still match,
		/// and text, whitespace and comment nodes, named like "#text", fall through the switch. A
		/// repeated element overwrites the earlier value. The version argument is handed on
		/// unchanged to the nested deserializers.
		/// </summary>
		protected static void PerformXmlAnalyzation(XmlNode node, AccountInformationCl ui, string version)
		{
			switch (node.Name.ToLower())
			{
				case "dscmessage":
					// Cases that assign through a property setter drop empty text, so an empty
					// DscMessage element leaves the value null; cases that write a field directly,
					// such as UserName, store the empty string.
					ui.DscMessage = node.InnerText;
					break;
				case "tsversion":
					ui.TsVersion = node.InnerText;
					break;
				case "dsc3sdkversion":
					ui.Dsc3SdkVersion = node.InnerText;
					break;
				case "productcode":
					ui.ProductCode = node.InnerText;
					break;
				case "shoplink":
					// Text that is not valid Base64 makes Convert.FromBase64String throw
					// FormatException, aborting the whole deserialization; empty text decodes to
					// "", which the ShopLink setter then ignores.
					ui.ShopLink = Base64StringToString(node.InnerText);
					break;
				case "shopinfo":
					ui.ShopInfo = node.InnerText;
					break;
				case "detaillevel2info":
					// The nested deserializer returns null for an element without children.
					// Levels 2 and 3 always write children; an empty level 4 keeps the default
					// instance, so a later SerializeToXml still works.
					ui._detLevel2Info = DetailLevel2Info.DeserializeFromXml(node, version);
					break;
				case "detaillevel3info":
					ui._detLevel3Info = DetailLevel3Info.DeserializeFromXml(node, version);
					break;
				case "detaillevel4info":
					ui._detLevel4Info = DetailLevel4Info.DeserializeFromXml(node, version) ?? ui._detLevel4Info;
					break;
				case "inkstatus":
					// Surrounding whitespace is trimmed before conversion; text that is not a
					// valid XML double throws FormatException.
					ui._inkStatus = AccountInformationCl.XmlStringToDouble(node.InnerText.Trim());
					break;
				case "username":
					ui._UserName = node.InnerText;
					break;
				case "jobtitle":
					ui._JobTitle = node.InnerText;
					break;
				case "extendedaccountinformation":
					// Replaces the inline default with whatever the nested deserializer returns.
					ui._ExtendedAccountInformation = ExtendedAccountInformationCl.DeserializeFromXml(node, version);
					break;

				case "organizationname":
					ui._organizationName = node.InnerText;
					break;

				case "orgguid":
					ui._orgGUID = node.InnerText;
					break;

				case "email":
					ui._email = node.InnerText;
					break;

				case "shoplinkdisplayed":
					// Written to the field directly, so empty text stores "" here, whereas an
					// empty ShopLink element leaves ShopLink null.
					ui._shopLinkDisplayed = Base64StringToString(node.InnerText);
					break;

				case "isorganisationink":
					// XmlConvert.ToBoolean accepts only "true", "false", "1" and "0", so "True"
					// throws FormatException.
					ui._isOrganisationInk = AccountInformationCl.XmlStringToBoolan(node.InnerText);
					break;

				case "trustcentercode":
					ui._trustCenterCode = node.InnerText;
					break;

				case "accountrevokelink":
					ui._accountRevokeLink = Base64StringToString(node.InnerText);
					break;
			}
		}



		/// <summary>
		/// Create an account information object from a given node.
		/// </summary>
		public static AccountInformationCl DeserializeFromXml(XmlNode elem, string version)
		{
			// Returns null for a null node or one without children; otherwise every child is
			// processed, including non-element nodes, which are skipped by name.
			if (elem != null && elem.HasChildNodes)
			{
				// Starts from constructed defaults, so any element absent from the input keeps its
				// default value.
				AccountInformationCl ui = new AccountInformationCl();

				XmlNode child;
				for (child = elem.FirstChild; child != null; child = child.NextSibling)
				{
					PerformXmlAnalyzation(child, ui, version);
				}
				return ui;
			}
			else
				return null;
		}


#endregion //deserializer


#region level2info

		/// <summary>
		/// Including contractual information
		/// </summary>
		public class DetailLevel2Info : ACommunicationLayerDataType
		{
			#region privates
			/// <summary>
			/// The company name starts null and is written only once set; the name and subject
			/// fields start empty, so they are serialized as empty elements even if never assigned.
			/// </summary>
			private string _companyName = null;
			private string _firstName = "";
			private string _lastName = "";
			private string _certificateSubjectString = "";
			#endregion

			/// <summary>
			/// Returns the account holders company or null if none is given
			/// </summary>
			public string CompanyName
			{
				get { return _companyName; }
				// The setter ignores "", but the deserializer writes the field directly and can
				// store "".
				set { if (value != "") _companyName = value; }

			}

			public string FirstName
			{
				get { return _firstName; }
				set { _firstName = value; }
			}

			public string LastName
			{
				get { return _lastName; }
				set { _lastName = value; }
			}

			/// <summary>
			/// Networking string which specifies the holders identity
			/// </summary>
			public string CertificateSubjectString
			{
				get { return _certificateSubjectString; }
				set { _certificateSubjectString = value; }
			}


			/// <summary>
			/// Builds a standalone document; the parent copies only its inner XML into its own
			/// wrapper element.
			/// </summary>
			public override XmlNode SerializeToXml()
			{
				XmlDocument xmldoc = new XmlDocument();
				XmlElement root = xmldoc.CreateElement("DetailLevel2Info");

				//Create the version attribute
				root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new DetailLevel2Info().GetType()).GetName().Version.ToString());

				if (this.CompanyName != null)
				{
					XmlElement SprintNameNode = xmldoc.CreateElement("CompanyName");
					SprintNameNode.InnerText = this.CompanyName;
					root.AppendChild(SprintNameNode);
				}
				if (this.FirstName != null)
				{
					XmlElement PhotoIdNode = xmldoc.CreateElement("FirstName");
					PhotoIdNode.InnerText = this.FirstName;
					root.AppendChild(PhotoIdNode);
				}

				if (this.LastName != null)
				{
					XmlElement PhotoIdNode = xmldoc.CreateElement("LastName");
					PhotoIdNode.InnerText = this.LastName;
					root.AppendChild(PhotoIdNode);
				}

				if (this.CertificateSubjectString != null)
				{
					XmlElement CertSubNode = xmldoc.CreateElement("CertificateSubjectString");
					CertSubNode.InnerText = this.CertificateSubjectString;
					root.AppendChild(CertSubNode);
				}
				
				xmldoc.AppendChild(root);
				return xmldoc.FirstChild;
			}

			
#region deserializer

			/// <summary>
			/// Matching is case-insensitive and unknown names are ignored; all four cases write
			/// fields directly, so empty text is stored as "".
			/// </summary>
			protected static void PerformXmlAnalyzation(XmlNode node,
							AccountInformationCl.DetailLevel2Info ui,
							string version)
			{
				switch (node.Name.ToLower())
				{
					case "companyname":
						ui._companyName = node.InnerText;
						break;
					case "firstname":
						ui._firstName = node.InnerText;
						break;
					case "lastname":
						ui._lastName = node.InnerText;
						break;
					case "certificatesubjectstring":
						ui._certificateSubjectString = node.InnerText;
						break;
				}
			}

	
	

		/// <summary>
		/// Create a detail level 2 information object from a given node.
		/// </summary>
			public static DetailLevel2Info DeserializeFromXml(XmlNode elem, string version)
			{
				// Returns null for a node without children, and the parent stores that null as is.
				if (elem != null && elem.HasChildNodes)
				{
					DetailLevel2Info ui = new DetailLevel2Info();

					XmlNode child;
					for (child = elem.FirstChild; child != null; child = child.NextSibling)
					{
						PerformXmlAnalyzation(child, ui, version);
					}
					return ui;
				}
				else
					return null;
			}
#endregion
	

		}
		#endregion //level2info

#region level3info

		/// <summary>
		/// Holds pin and signature state; the pin lock is a duration in ticks measured from when
		/// this object was constructed, not an absolute time.
		/// </summary>
		public class DetailLevel3Info : ACommunicationLayerDataType
		{
			#region privates

			private string _pseudonym = null;

			private bool _isAdvancedSignatureActivated = false;

			private bool _pinEnrolled = false;

			/// <summary>
			/// If account pin locked. The Client may indicate this in the UI.
			/// </summary>
			private long _pinTimeoutTicks = 0;


			/// <summary>
			/// Serialized as PinRetryCount, although the public property is named
			/// WrongPinTrialsSinceLastValid.
			/// </summary>
			private int _pinRetryCount = 0;

			/// <summary>
			/// When this object was made, i.e. when the reply arrived; the lock time counts from here.
			/// </summary>
			private DateTime _created = DateTime.Now;
			#endregion

			/// <summary>
			/// Returns the account holders Pseudonym or null if none is given.
			/// </summary>
			public string Pseudonym
			{
				get { return _pseudonym; }
				set { if (value != "") _pseudonym = value; }
			}


			/// <summary>
			/// Advanced signature activation query
			/// </summary>
			public bool IsAdvancedSignatureActivated
			{
				get { return _isAdvancedSignatureActivated; }
				set { _isAdvancedSignatureActivated = value; }
			}

			public bool PinEnrolled
			{
				get { return _pinEnrolled; }
				set { _pinEnrolled = value; }
			}

			/// <summary>
			/// Returns whether pin is currently locked.
			/// </summary>
			public bool AccountPinTimeLocked
			{
				// Any positive tick count means locked; zero or a negative count means unlocked.
				get { return _pinTimeoutTicks > 0; }
			}

			public long PinTimeoutTicks
			{
				// Write-only; the raw value is read back only through the lock properties and
				// through serialization.
				set { _pinTimeoutTicks = value; }
			}

			/// <summary>
			/// Get client time after which the account will be unlocked, so
			/// that pin can be used again. 
			/// </summary>
			public DateTime AccountPinTimeLockedUntilClientTime
			{
				get
				{
					// Example: with 3,000,000,000 ticks, which is 300 seconds at 10,000,000 ticks
					// per second, and the object built at 10:00:00 local time, the lock ends at
					// 10:05:00. When not locked, DateTime.MinValue means there is no deadline. A
					// tick count that goes past DateTime.MaxValue makes AddTicks throw
					// ArgumentOutOfRangeException.
					if (AccountPinTimeLocked)
						return _created.AddTicks(_pinTimeoutTicks);
					else
						return DateTime.MinValue;
				}
			}

			/// <summary>
			/// Do not subsequent wrong pin tries!
			/// </summary>
			public int WrongPinTrialsSinceLastValid
			{
				get { return _pinRetryCount; }
				set { _pinRetryCount = value; }
			}


			/// <summary>
			/// The creation time is not written, so a receiver measures the lock from its own
			/// construction time, and the tick count passes on unchanged however long the message
			/// took.
			/// </summary>
			public override XmlNode SerializeToXml()
			{
				XmlDocument xmldoc = new XmlDocument();
				XmlElement root = xmldoc.CreateElement("DetailLevel3Info");

				//Create the version attribute
				root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new DetailLevel3Info().GetType()).GetName().Version.ToString());

				if (this.Pseudonym != null)
				{
					XmlElement PseudonymNode = xmldoc.CreateElement("Pseudonym");
					// Reads the field after checking the property; the two return the same value.
					PseudonymNode.InnerText = this._pseudonym;
					root.AppendChild(PseudonymNode);
				}

				//boolean = no null-check required
				XmlElement isAdvancedSignatureActivated = xmldoc.CreateElement("IsAdvancedSignatureActivated");
				isAdvancedSignatureActivated.InnerText = System.Xml.XmlConvert.ToString(_isAdvancedSignatureActivated);
				root.AppendChild(isAdvancedSignatureActivated);

				// The element name starts with a lowercase p; it still reads back because matching
				// lowers the name.
				XmlElement pinEnrolled = xmldoc.CreateElement("pinEnrolled");
				pinEnrolled.InnerText = System.Xml.XmlConvert.ToString(_pinEnrolled);
				root.AppendChild(pinEnrolled);

				XmlElement pinTimeoutTicks = xmldoc.CreateElement("PinTimeoutTicks");
				// Written with long.ToString and read back with Convert.ToInt64, and both use the
				// current culture's number format.
				pinTimeoutTicks.InnerText = _pinTimeoutTicks.ToString();
				root.AppendChild(pinTimeoutTicks);

				XmlElement pinRetryCount = xmldoc.CreateElement("PinRetryCount");
				pinRetryCount.InnerText = _pinRetryCount.ToString();
				root.AppendChild(pinRetryCount);

				xmldoc.AppendChild(root);
				return xmldoc.FirstChild;
			}

		
#region deserializer

			protected static void PerformXmlAnalyzation(XmlNode node,
							AccountInformationCl.DetailLevel3Info ui,
							string version)
			{
				switch (node.Name.ToLower())
				{
					case "pseudonym":
						ui._pseudonym = node.InnerText;
						break;
					case "isadvancedsignatureactivated":
						// The text is not lowered here, unlike for pinEnrolled, so "True" throws
						// FormatException while "true" or "1" is accepted.
						ui._isAdvancedSignatureActivated = System.Xml.XmlConvert.ToBoolean(node.InnerText);
						break;
					case "pinenrolled":
						// Lowering first lets values such as "True" or "FALSE" pass
						// XmlConvert.ToBoolean.
						ui._pinEnrolled = System.Xml.XmlConvert.ToBoolean(node.InnerText.ToLower());
						break;
					case "pintimeoutticks":
						// Non-numeric text throws FormatException, and a value outside the long
						// range throws OverflowException.
						ui._pinTimeoutTicks = System.Convert.ToInt64(node.InnerText.Trim());
						break;
					case "pinretrycount":
						ui._pinRetryCount = System.Convert.ToInt32(node.InnerText.Trim());
						break;
				}
			}


		/// <summary>
		/// Create a detail level 3 information object from a given node.
		/// </summary>
			public static DetailLevel3Info DeserializeFromXml(XmlNode elem, string version)
			{
				if (elem != null && elem.HasChildNodes)
				{
					// Construction sets the creation time to the moment of deserialization, which
					// becomes the base of the lock deadline.
					DetailLevel3Info ui = new DetailLevel3Info();

					XmlNode child;
					for (child = elem.FirstChild; child != null; child = child.NextSibling)
					{
						PerformXmlAnalyzation(child, ui, version);
					}
					return ui;
				}
				else
					return null;
			}
		}
		#endregion //level3info
#endregion //deserializer

#region level4info

		/// <summary>
		/// Two optional fields; both setters ignore empty strings, and each field is left out of
		/// the XML while it is null.
		/// </summary>
		public class DetailLevel4Info : ACommunicationLayerDataType
		{
			#region privates
			private string _authenticationDocumentId = null;
			private string _authenticationDocumentType = null;
			#endregion

			/// <summary>
			/// Returns the account holders authentication document id or null if none is given
			/// </summary>
			public string AuthenticationDocumentId
			{
				get { return _authenticationDocumentId; }
				set { if (value != "") _authenticationDocumentId = value; }

			}

			public string AuthenticationDocumentType
			{
				get { return _authenticationDocumentType; }
				set { if (value != "") _authenticationDocumentType = value; }
			}


			public override XmlNode SerializeToXml()
			{
				XmlDocument xmldoc = new XmlDocument();
				XmlElement root = xmldoc.CreateElement("DetailLevel4Info");

				//Create the version attribute
				root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new DetailLevel4Info().GetType()).GetName().Version.ToString());

				// With both values null, the element written has no children, so deserializing it
				// returns null.
				if (this.AuthenticationDocumentId != null)
				{
					XmlElement SprintNameNode = xmldoc.CreateElement("AuthenticationDocumentId");
					SprintNameNode.InnerText = this._authenticationDocumentId;
					root.AppendChild(SprintNameNode);
				}
				if (this.AuthenticationDocumentType != null)
				{
					XmlElement PhotoIdNode = xmldoc.CreateElement("AuthenticationDocumentType");
					PhotoIdNode.InnerText = this._authenticationDocumentType;
					root.AppendChild(PhotoIdNode);
				}
				xmldoc.AppendChild(root);
				return xmldoc.FirstChild;
			}

		
#region deserializer

			protected static void PerformXmlAnalyzation(XmlNode node,
							AccountInformationCl.DetailLevel4Info ui,
							string version)
			{
				switch (node.Name.ToLower())
				{
					case "authenticationdocumentid":
						// These cases write the fields directly, so empty text is stored as ""
						// instead of being ignored as the setters would.
						ui._authenticationDocumentId = node.InnerText;
						break;
					case "authenticationdocumenttype":
						ui._authenticationDocumentType = node.InnerText;
						break;
				}
			}

	
		/// <summary>
		/// Create a detail level 4 information object from a given node.
		/// </summary>
			public static DetailLevel4Info DeserializeFromXml(XmlNode elem, string version)
			{
				// Returns null for a node without children; otherwise a fresh instance filled from
				// each recognized child.
				if (elem != null && elem.HasChildNodes)
				{
					DetailLevel4Info ui = new DetailLevel4Info();

					XmlNode child;
					for (child = elem.FirstChild; child != null; child = child.NextSibling)
					{
						PerformXmlAnalyzation(child, ui, version);
					}
					return ui;
				}
				else
					return null;
			}
		}
		#endregion //level4info
#endregion //deserializer
	}
}
