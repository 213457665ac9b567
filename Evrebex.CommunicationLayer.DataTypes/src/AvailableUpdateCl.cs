/*
 * Carries a description of an available product update between the ends of the communication layer
 * as XML: a product code, version, download link, update level and a list of update messages.
 * Instances can't be changed after construction; they are either built from all five values or
 * filled by DeserializeFromXml. DeserializeFromXml walks the root's children and lets
 * PerformXmlAnalyzation copy each recognized element into the private fields. SerializeToXml
 * produces the matching element tree and stamps the root with the assembly version.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Xml;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class AvailableUpdateCl: ACommunicationLayerDataType
	{
		#region SERIALIZATION
		public const string SERIALIZATION_ROOTNAME= "AvailableUpdateCl";
		#endregion SERIALIZATION

		string _productCode;
		string _version;
		string _downloadLink;
		UpdateLevel _updateLevel;
		/// <summary>
		/// Holds UpdateMessageCl items; the parameterless constructor creates it empty, so the
		/// getter and the deserializer can always copy from or add to it.
		/// </summary>
		ArrayList _updateMessages;

		public string ProductCode
		{
			get { return _productCode; }
		}

		public string Version
		{
			get { return _version; }
		}

		public string DownloadLink
		{
			get { return _downloadLink; }
		}

		public UpdateLevel UpdateLevel
		{
			get { return _updateLevel; }
		}

		public UpdateMessageCl[] UpdateMessages
		{
			// ToArray builds a new typed array on each read, so changing the returned array leaves
			// the stored list as it is.
			get { return (UpdateMessageCl[])_updateMessages.ToArray(typeof(UpdateMessageCl)); }

		}


		public AvailableUpdateCl()
		{
			_updateMessages = new ArrayList();
		}	

		public AvailableUpdateCl(string productCode, string version, string downloadLink, UpdateLevel updateLevel,
			UpdateMessageCl[] updateMessages)
			:this()
		{
			_productCode = productCode;
			_version = version;
			_downloadLink = downloadLink;
			_updateLevel = updateLevel;
			// AddRange throws on a null array, so pass an empty array when there are no messages.
			_updateMessages.AddRange(updateMessages);
		}


		#region IXmlCommunicationLayerDataType Members

		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new AvailableUpdateCl().GetType()).GetName().Version.ToString());
			
			XmlElement elm = null;

			if(_productCode!=null) {
				elm = doc.CreateElement("ProductCode");
				elm.InnerText = _productCode;
				root.AppendChild(elm);
			}
			if(_version!=null) {
				elm = doc.CreateElement("Version");
				elm.InnerText = _version;
				root.AppendChild(elm);
			}
			if(_downloadLink!=null) {
				elm = doc.CreateElement("DownloadLink");
				elm.InnerText = _downloadLink;
				root.AppendChild(elm);
			}

			// UpdateLevel is always written as its enum integer, even at its default, while the
			// string fields are left out when null.
			elm = doc.CreateElement("UpdateLevel");
			elm.InnerXml = XmlConvert.ToString((int)_updateLevel);
			root.AppendChild(elm);

			if(_updateMessages!=null) {
				foreach(UpdateMessageCl m in _updateMessages) {
					elm = doc.CreateElement("UpdateMessage");
					// Each message's whole serialized element, root included, is nested inside its
					// own UpdateMessage wrapper; the reader undoes this by passing the wrapper's
					// FirstChild.
					elm.InnerXml = m.SerializeToXml().OuterXml;
					root.AppendChild(elm);
				}
			}

			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, AvailableUpdateCl res, string version)
		{
			while (true)
			{
				// The name is lowercased so matching ignores case; every case returns, so one call
				// handles exactly one child node and unknown names are skipped.
				switch (node.Name.ToLower())
				{
					case "productcode":
						res._productCode = node.InnerText;
						return;
					case VERSION_ATTR_NAME:
						res._version = node.InnerText;
						return;
					case "downloadlink":
						res._downloadLink = node.InnerText;
						return;
					case "updatelevel":
						res._updateLevel = (UpdateLevel)XmlConvert.ToInt32(node.InnerText);
						return;
					case "updatemessage":
						res._updateMessages.Add(UpdateMessageCl.DeserializeFromXml(node.FirstChild, version));
						return;
                    default:
                        return;
				}
			}
		}

		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public static AvailableUpdateCl DeserializeFromXml(XmlNode elem, string version)
		{
			AvailableUpdateCl ui = null;
			// A missing node, or one with no children, yields null rather than an empty object.
			if(elem!=null && elem.HasChildNodes)
			{
				ui = new AvailableUpdateCl();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
			}
			return ui;
		}
		#endregion
	}
}
