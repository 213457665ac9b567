using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for MerchantCountryDescCl.
	/// </summary>
	public class MerchantCountryDescCl : ACommunicationLayerDataType
	{
		#region consts

		/// <summary>
		/// Name of the root element written by SerializeToXml; deserialization does not check it.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME = "MerchantCountryDescCl";

		#endregion


		#region members ...

		private string _countryId;
		private string _ISOLanguage;
		private string _translation;

		#endregion


		#region constructors / destructors ...

		/// <summary>
		/// Default Constructor 
		/// </summary>
		public MerchantCountryDescCl()
		{				
		}

		#endregion


		#region accessors / mutators ...

		/// <summary> 
		/// Gets or sets the CountryId value
		/// </summary>
		public string CountryId
		{
			get { return (_countryId); }
			set { _countryId = value; }			
		}

		/// <summary> 
		/// Gets or sets the ISOLanguage value
		/// </summary>
		public string ISOLanguage 
		{
			get { return (_ISOLanguage); }
			set { _ISOLanguage = value; }			
		}

		/// <summary> 
		/// Gets or sets the Translation value
		/// </summary>
		public string Translation
		{
			get { return (_translation); }
			set { _translation = value; }			
		}

		#endregion


		#region public instance methods ...

		/// <summary>
		/// serializes the MerchantCountryDescCl object to xml
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();

			//create new node to fill with this objects serialized values
			XmlElement merchantCountryDescElem = doc.CreateElement(MerchantCountryDescCl.SERIALIZATION_ROOTNAME);

			// attaches versioninformation to xml
			merchantCountryDescElem.SetAttribute(ACommunicationLayerDataType.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(new MerchantCountryDescCl().GetType()).GetName().Version.ToString());

			// Each null field is omitted, so a round trip keeps null as null, while an empty
			// string comes back as an empty string.
			if (_countryId != null)
			{
				XmlElement _countryIdElem = doc.CreateElement("countryId");
                _countryIdElem.InnerText = _countryId;
				merchantCountryDescElem.AppendChild(_countryIdElem);
			}
			
			if (_ISOLanguage != null)
			{
				XmlElement _ISOLanguageElem = doc.CreateElement("ISOLanguage");
				_ISOLanguageElem.InnerText = _ISOLanguage;
				merchantCountryDescElem.AppendChild(_ISOLanguageElem);
			}
			
			if (_translation != null)
			{
				// Written in lowercase but matched case-insensitively on read, so "Translation"
				// would deserialize the same way.
				XmlElement _translationElem = doc.CreateElement("translation");
				_translationElem.InnerText = _translation;
				merchantCountryDescElem.AppendChild(_translationElem);
			}
			
			//append the serialized object node to this document - return the internal node
			doc.AppendChild(merchantCountryDescElem);

			// FirstChild is the root element appended just above, owned by this method's private
			// document.
			return doc.FirstChild;
		}

		#endregion


		#region helper methods (deserialization) ...

		/// <summary>
		/// performs analyzation of xml
		/// </summary>
		/// <param name="node"></param>
		/// <param name="ui"></param>
		/// <param name="version"></param>
		protected static void PerformXmlAnalyzation(XmlNode node, MerchantCountryDescCl ui, string version)
		{
			// Lowercasing the name makes "countryId" and "ISOLanguage" hit the lowercase cases;
			// any other element is skipped silently, and the version argument is unused here.
			switch (node.Name.ToLower())
			{
				case "countryid": ui._countryId = node.InnerText; break;	
				case "isolanguage": ui._ISOLanguage = node.InnerText; break;	
				case "translation": ui._translation = node.InnerText; break;	
			}
		}

		#endregion	


		#region static methods
	
		/// <summary>
		/// deserializes the xml given to a MerchantCountryDescCl object
		/// </summary>
		/// <param name="userInformationAsXml"></param>
		/// <returns></returns>
		public static MerchantCountryDescCl DeserializeFromXml (XmlNode userInformationAsXml, string version)
		{
			//try to deserialize xml or return null
			if(userInformationAsXml != null && userInformationAsXml.HasChildNodes)
			{
				//create object to deserialize to
				MerchantCountryDescCl ui = new MerchantCountryDescCl();
			
				//cycles through every child node of userInformationAsXml and runs analyzation	
				for (XmlNode node = userInformationAsXml.FirstChild; node != null; node = node.NextSibling)
				{
					// Children are applied in document order, so if a name repeats, the last
					// occurrence wins.
					PerformXmlAnalyzation(node, ui, version);					
				}
     
				// An object whose fields all serialized as null has no child elements and
				// therefore deserializes to null, not to an empty instance.
				return ui;
			}
			else
				return null;
		}

		#endregion		
	}
}
