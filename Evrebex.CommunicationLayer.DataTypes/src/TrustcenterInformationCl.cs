/*
 * Holds a list of MerchantInfoCl objects and converts it to and from XML. Each item is serialized
 * in full, including its root, inside a merchantinformation wrapper. The parser hands each
 * wrapper's first child to MerchantInfoCl.DeserializeFromXml and appends the result, which may be
 * null.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class TrustcenterInformationCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TrustcenterInformationCl";

		private ArrayList _merchantInfos;

		public MerchantInfoCl[] MerchantInfos
		{
			// Returns a new typed array on each call. A null entry in the list stays null in the
			// array.
			get { return (MerchantInfoCl[]) _merchantInfos.ToArray(typeof(MerchantInfoCl)); }
		}

		private TrustcenterInformationCl()
		{
			_merchantInfos = new ArrayList();
		}
		
		public TrustcenterInformationCl(MerchantInfoCl[] merchantInfos) : this()
		{
			// A null array makes AddRange throw an ArgumentNullException.
			_merchantInfos.AddRange(merchantInfos);
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// An empty list produces a root with no child nodes. DeserializeFromXml turns such a
			// root into null rather than an empty instance.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());
			
			foreach (MerchantInfoCl merchantInfo in _merchantInfos)
			{
				XmlElement merchantInfoNode = doc.CreateElement("merchantinformation");
				merchantInfoNode.InnerXml = merchantInfo.SerializeToXml().OuterXml;
				root.AppendChild(merchantInfoNode);
			}
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, TrustcenterInformationCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "merchantinformation":
					// An empty wrapper passes null here and adds a null entry.
					ui._merchantInfos.Add(MerchantInfoCl.DeserializeFromXml(node.FirstChild, version));
					break;
			}
		}
		
		public static TrustcenterInformationCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			if ((elem != null) && elem.HasChildNodes)
			{
				TrustcenterInformationCl ui = new TrustcenterInformationCl();

				for (XmlNode node = elem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ui, version);
				}

				return ui;
			}
			return null;
		}
	}
}
