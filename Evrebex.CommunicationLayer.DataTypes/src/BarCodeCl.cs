using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	/// <summary>
	/// Barcode order. Byte fields travel as text through BArrayToXmlString, and the size field uses
	/// -1 to mean unset.
	/// </summary>
	public class BarCodeCl : ACommunicationLayerDataType
	{
		#region SERIALIZATION
		public const string SERIALIZATION_ROOTNAME= "BarCodeCl";
		#endregion SERIALIZATION

		/// <summary>
		/// Filled separately from the body and header data, and serialized only when set.
		/// </summary>
		private byte[] _BarCode=null;
		private byte[] _barCodeBodyData=null;
		private byte[] _barCodeHeaderData=null;
		private UserInformation _userInfo = null;
		/// <summary>
		/// The value -1 marks an unset size. SerializeToXml leaves out the element while the size
		/// is -1, so -1 itself can never be sent.
		/// </summary>
		private int _barCodeSize = -1;

		/// <summary>
		/// class constructor for empty package
		/// </summary>
		public BarCodeCl() : base()
		{
		}

		/// <summary>
		/// provide Barcode data
		/// </summary>
		/// <param name="barCodeBodyData">data of the Barcode</param>
		/// <param name="barCodeHeaderData">Header data of the barcode (text above the barcode)</param>
		/// <param name="userInfo">user of the package</param>
		public BarCodeCl(UserInformation userInfo, byte[] barCodeBodyData, byte[] barCodeHeaderData)  : this()
		{
			this._userInfo = userInfo;
			this._barCodeBodyData = barCodeBodyData;
			this._barCodeHeaderData = barCodeHeaderData;
		}

		/// <summary>
		/// processed raw barcode data
		/// </summary>
		public byte[] bBarCode
		{
			get
			{
				return _BarCode;
			}
			set
			{
				_BarCode = value;
			}
		}

		/// <summary>
		/// Barcode body data, set by the client
		/// </summary>
		public byte[] BarCodeBodyData
		{
			get
			{
				return this._barCodeBodyData;
			}
			set
			{
				this._barCodeBodyData = value;
			}
		}

		/// <summary>
		/// Barcode header text, set by the client
		/// </summary>
		public byte[] BarCodeHeaderData
		{
			get
			{
				return this._barCodeHeaderData;
			}
			set
			{
				this._barCodeHeaderData = value;
			}
		}

		/// <summary>
		/// user who ordered the barcode
		/// </summary>
		public UserInformation UserInfo
		{
			get
			{
				return this._userInfo;
			}
			set
			{
				this._userInfo = value;
			}
		}

		/// <summary>
		/// Size of the generated barcode
		/// </summary>
		public int BarcodeSize
		{
			get
			{
				return this._barCodeSize;
			}
			set
			{
				this._barCodeSize = value;
			}
		}



		#region IXmlCommunicationLayerDataType Members
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// The root carries the writer's assembly version.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new BarCodeCl().GetType()).GetName().Version.ToString());
			
			if(this._BarCode!=null) {
				XmlElement _barCode = doc.CreateElement("BarCode");
				_barCode.InnerText = ACommunicationLayerDataType.BArrayToXmlString(this._BarCode);
				root.AppendChild(_barCode);
			}

			if (this._barCodeBodyData != null) 
			{
				XmlElement barCodeBodyTextLine = doc.CreateElement("BarCodeBodyData");
				barCodeBodyTextLine.InnerText = ACommunicationLayerDataType.BArrayToXmlString(this._barCodeBodyData);
				root.AppendChild(barCodeBodyTextLine);
			}

			if (this._userInfo != null) 
			{
				XmlElement  _userInfo = doc.CreateElement("UserInfo");
				// Only the inner XML of the user element is copied, so the UserInformation root is
				// replaced by a UserInfo wrapper.
				_userInfo.InnerXml = this._userInfo.SerializeToXml().InnerXml;
				root.AppendChild(_userInfo);
			}

			if (this._barCodeHeaderData != null) 
			{
				XmlElement barCodeHeaderTextLine = doc.CreateElement("BarCodeHeaderData");
				barCodeHeaderTextLine.InnerText = ACommunicationLayerDataType.BArrayToXmlString(this._barCodeHeaderData);
				root.AppendChild(barCodeHeaderTextLine);
			}

			if (this._barCodeSize != -1) 
			{
				XmlElement _barCodeSize = doc.CreateElement("BarCodeSize");
				_barCodeSize.InnerText = this._barCodeSize.ToString();
				root.AppendChild(_barCodeSize);
			}
			
			doc.AppendChild(root);
			return doc.FirstChild;
		}

		protected static void PerformXmlAnalyzation(XmlNode node, BarCodeCl ui, string version)
		{
			while (true)
			{
				switch (node.Name.ToLower())
				{
					case "barcode":
						ui._BarCode = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText);
						return;
					case "barcodebodydata":
						ui._barCodeBodyData = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText);
						return;
					case "barcodeheaderdata":
						ui._barCodeHeaderData = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText);
						return;
					case "userinfo":
						// The whole wrapper node is passed, and UserInformation reads its children
						// directly.
						ui._userInfo = UserInformation.DeserializeFromXml(node, version);
						return;
					case "barcodesize":
						// A non-numeric value throws FormatException and aborts the whole
						// deserialization.
						ui._barCodeSize = int.Parse(node.InnerText);
						return;
                    default:
                        return;
				}
			}
		}

		/// <summary>Deserializes the data type from an XML node.</summary>
		/// <param name="elem">The XML node.</param>
		/// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
		public static BarCodeCl DeserializeFromXml(XmlNode elem, string version)
		{
			if(elem!=null && elem.HasChildNodes)
			{
				BarCodeCl ui = new BarCodeCl();  
				for (XmlNode node = elem.FirstChild; node!=null; node = node.NextSibling)
					PerformXmlAnalyzation(node, ui, version);
				return ui;  
			}
			return null;
		}
		#endregion
	}
}
