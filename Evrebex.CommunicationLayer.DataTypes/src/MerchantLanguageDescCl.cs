using System;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Summary description for MerchantLanguageDescCl.
	/// </summary>
	public class MerchantLanguageDescCl : ACommunicationLayerDataType
	{
		#region consts

		/// <summary>
		/// Root element name written by SerializeToXml; it is not checked when reading.
		/// </summary>
		public const string SERIALIZATION_ROOTNAME = "MerchantLanguageDescCl";

		#endregion


		#region members ...

		private string _languageId;
		private string _translation;

		#endregion


		#region constructors / destructors ...

		/// <summary>
		/// Default Constructor 
		/// </summary>
		public MerchantLanguageDescCl()
		{				
		}

		#endregion


		#region accessors / mutators ...

		/// <summary> 
		/// Gets or sets the LanguageId value
		/// </summary>
		public string LanguageId
		{
			get { return (_languageId); }
			set { _languageId = value; }			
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
		/// serializes the MerchantLanguageDescCl object to xml
		/// </summary>
		/// <returns></returns>
		public override System.Xml.XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();

			//create new node to fill with this objects serialized values
			XmlElement merchantLanguageDescElem = doc.CreateElement(MerchantLanguageDescCl.SERIALIZATION_ROOTNAME);

			// attaches versioninformation to xml
			merchantLanguageDescElem.SetAttribute(ACommunicationLayerDataType.VERSION_ATTR_NAME, System.Reflection.Assembly.GetAssembly(new MerchantLanguageDescCl().GetType()).GetName().Version.ToString());

			// A null languageId is left out, so it stays null after deserialization.
			if (_languageId != null)
			{
				XmlElement _languageIdElem = doc.CreateElement("languageId");
                _languageIdElem.InnerText = _languageId;
				merchantLanguageDescElem.AppendChild(_languageIdElem);
			}
			
			if (_translation != null)
			{
				// Stored as "translation", the same tag MerchantCountryDescCl uses, but the two
				// types are read by separate methods.
				XmlElement _translationElem = doc.CreateElement("translation");
				_translationElem.InnerText = _translation;
				merchantLanguageDescElem.AppendChild(_translationElem);
			}
			
			//append the serialized object node to this document - return the internal node
			doc.AppendChild(merchantLanguageDescElem);

			// FirstChild is the single root element of this method's private document.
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
		protected static void PerformXmlAnalyzation(XmlNode node, MerchantLanguageDescCl ui, string version)
		{
			// Case-insensitive match on the element name; unrecognized elements are skipped and
			// version is ignored.
			switch (node.Name.ToLower())
			{
				case "languageid": ui._languageId = node.InnerText; break;	
				case "translation": ui._translation = node.InnerText; break;	
			}
		}

		#endregion	


		#region static methods
	
		/// <summary>
		/// deserializes the xml given to a MerchantLanguageDescCl object
		/// </summary>
		/// <param name="userInformationAsXml"></param>
		/// <returns></returns>
		public static MerchantLanguageDescCl DeserializeFromXml (XmlNode userInformationAsXml, string version)
		{
			//try to deserialize xml or return null
			if(userInformationAsXml != null && userInformationAsXml.HasChildNodes)
			{
				//create object to deserialize to
				MerchantLanguageDescCl ui = new MerchantLanguageDescCl();
			
				//cycles through every child node of userInformationAsXml and runs analyzation	
				for (XmlNode node = userInformationAsXml.FirstChild; node != null; node = node.NextSibling)
				{
					// Children are processed in document order; a duplicate element overwrites the
					// value read earlier.
					PerformXmlAnalyzation(node, ui, version);					
				}
     
				// An empty element, or a null node, produces null rather than an empty
				// MerchantLanguageDescCl.
				return ui;
			}
			else
				return null;
		}

		#endregion		
	}
}
