using System;
using System.Xml;
using System.Collections;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for MerchantInfoCl.
	/// </summary>
	public partial class MerchantInfoCl : ACommunicationLayerDataType
	{
		#region consts

		/// <summary>
		/// Root element name for SerializeToXml; DeserializeFromXml accepts any element name.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME = "MerchantInfoCl";
							
		#endregion


		#region members ...

		private Guid _merchantGuid = Guid.Empty;
		private string _merchantName = null;
		private string _defaultLanguageId = null;
		/// <summary>
		/// The lists are untyped; SerializeToXml casts each entry to the type its loop expects, so
		/// an entry of another type throws InvalidCastException during serialization.
		/// </summary>
		public ArrayList AboutUsContent = new ArrayList();
		public ArrayList CountryDescriptions = new ArrayList();
		public ArrayList LanguageDescriptions = new ArrayList();
		private byte[] _bannerImage = null;
		public ArrayList RegionInfos = new ArrayList();

		#endregion


		#region constructors / destructors ...

		/// <summary>
		/// Default Constructor 
		/// </summary>
		public MerchantInfoCl()
		{		
		}

        #endregion


		#region accessors / mutators ...

		/// <summary> 
		/// Gets or sets the MerchantGuid value
		/// </summary>
		public Guid MerchantGuid
		{
			get { return (_merchantGuid); }
			set { _merchantGuid = value; }			
		}

		/// <summary> 
		/// Gets or sets the MerchantName value
		/// </summary>
		public string MerchantName
		{
			get { return (_merchantName); }
			set { _merchantName = value; }			
		}

		/// <summary> 
		/// Gets or sets the DefaultLanguageId value
		/// </summary>
		public string DefaultLanguageId
		{
			get { return (_defaultLanguageId); }
			set { _defaultLanguageId = value; }			
		}

		/// <summary> 
		/// Gets or sets the BannerImage value
		/// </summary>
		public byte[] BannerImage
		{
			get { return (_bannerImage); }
			set { _bannerImage = value; }			
		}

		#endregion


		#region public instance methods ...

		/// <summary>
		/// serializes the MerchantInfoCl object to xml
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();

			//create new node to fill with this objects serialized values
			XmlElement merchantInfoElem = doc.CreateElement(MerchantInfoCl.SERIALIZATION_ROOTNAME);

			// attaches versioninformation to xml
			merchantInfoElem.SetAttribute(ACommunicationLayerDataType.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(new MerchantInfoCl().GetType()).GetName().Version.ToString());
			
            // Guid.Empty is treated as unset and never written.
            if (_merchantGuid != Guid.Empty)
			{
				XmlElement merchantGuidElem = doc.CreateElement("merchantGuid");
				merchantGuidElem.InnerText = _merchantGuid.ToString();
				merchantInfoElem.AppendChild(merchantGuidElem);
			}
			
			if (_merchantName != null)
			{
				XmlElement merchantNameElem = doc.CreateElement("merchantName");
				merchantNameElem.InnerText = _merchantName;
				merchantInfoElem.AppendChild(merchantNameElem);
			}
			
			if (_defaultLanguageId != null)
			{
				XmlElement defaultLanguageIdElem = doc.CreateElement("defaultLanguageId");
				defaultLanguageIdElem.InnerText = _defaultLanguageId;
				merchantInfoElem.AppendChild(defaultLanguageIdElem);
			}
			
            if (AboutUsContent.Count > 0)
            {
                foreach(MerchantTroContentCl m in AboutUsContent)
                {
                    XmlElement aboutUsContentElem = doc.CreateElement("trocontent");
                    // Only the child's inner XML is copied, so the wrapper element replaces the
                    // child's own root element and that root's version attribute is not carried
                    // over. A child with no fields set yields an empty wrapper.
                    aboutUsContentElem.InnerXml = m.SerializeToXml().InnerXml;
                    merchantInfoElem.AppendChild(aboutUsContentElem);
                }
            }
                        
            if (CountryDescriptions.Count > 0)
            {
                foreach(MerchantCountryDescCl m in CountryDescriptions)
                {
                    // Each country description gets its own "countrydesc" wrapper; list order is
                    // kept as sibling order.
                    XmlElement countryDescriptionsElem = doc.CreateElement("countrydesc");
                    countryDescriptionsElem.InnerXml = m.SerializeToXml().InnerXml;
                    merchantInfoElem.AppendChild(countryDescriptionsElem);
                }
            }
                        
            if (LanguageDescriptions.Count > 0)
            {
                foreach(MerchantLanguageDescCl m in LanguageDescriptions)
                {
                    XmlElement languageDescriptionsElem = doc.CreateElement("langdesc");
                    languageDescriptionsElem.InnerXml = m.SerializeToXml().InnerXml;
                    merchantInfoElem.AppendChild(languageDescriptionsElem);
                }
            }
                        
			// The banner bytes are encoded to text by the base class helper and omitted entirely
			// when null.
			if (_bannerImage != null)
			{
				XmlElement bannerImageElem = doc.CreateElement("bannerImage");
                bannerImageElem.InnerText = ACommunicationLayerDataType.BArrayToXmlString(_bannerImage);
				merchantInfoElem.AppendChild(bannerImageElem);
			}
			
            // Region infos are written after the banner image; the element order here sets the
            // order a reader sees.
            if (RegionInfos.Count > 0)
            {
                foreach(MerchantRegionInfoCl m in RegionInfos)
                {
                    XmlElement regionInfosElem = doc.CreateElement("regionInfo");
                    regionInfosElem.InnerXml = m.SerializeToXml().InnerXml;
                    merchantInfoElem.AppendChild(regionInfosElem);
                }
            }				
            
			//append the serialized object node to this document - return the internal node
			doc.AppendChild(merchantInfoElem);

			// Returns the root element of a fresh document; callers must import it before
			// inserting it into another document.
			return doc.FirstChild;
		}

		#endregion


		#region static methods
	
		/// <summary>
		/// deserializes the xml given to a MerchantInfoCl object
		/// </summary>
		/// <param name="userInformationAsXml"></param>
		/// <returns></returns>
		public static MerchantInfoCl DeserializeFromXml (XmlNode userInformationAsXml, string version)
		{
			//try to deserialize xml or return null
			if(userInformationAsXml != null && userInformationAsXml.HasChildNodes)
			{
				//create object to deserialize to
				MerchantInfoCl ui = new MerchantInfoCl();
			
				//cycles through every child node of userInformationAsXml and runs analyzation	
				for (XmlNode node = userInformationAsXml.FirstChild; node != null; node = node.NextSibling)
				{
					// Element handling for MerchantInfoCl is delegated to PerformXmlAnalyzation
					// in the other part of this class; each child is passed in document order.
					PerformXmlAnalyzation(node, ui, version);					
				}
     
				// Returns null when the node is null or has no children, so an info object with
				// nothing set does not survive a round trip as an instance.
				return ui;
			}
			else
				return null;
		}

		#endregion		
	}
}
