/*
 * Holds a mutable list of TrustcenterCl objects and converts it to and from XML. Each item is
 * serialized in full inside a trustcenter wrapper, and the parser passes each wrapper's first
 * child to TrustcenterCl.DeserializeFromXml.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class TrustcentersCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TrustcentersCl";
		
		public TrustcentersCl()
		{
			_trustcenters = new ArrayList();
		}
		
		private ArrayList _trustcenters;

		/// <summary>
		/// The setter can replace the list. SerializeToXml needs the replacement to be non-null and
		/// to hold only TrustcenterCl items.
		/// </summary>
		public ArrayList Trustcenters
		{
			get { return _trustcenters; }
			set { _trustcenters = value; }
		}
		
		public void AddTrustcenter(TrustcenterCl trustcenter)
		{
			_trustcenters.Add(trustcenter);
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// Reads the version from the assembly that contains GraphicsCl, creating an instance
			// only to get its type.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new GraphicsCl().GetType()).GetName().Version.ToString());
			
			foreach (TrustcenterCl trustcenter in _trustcenters)
			{
				XmlElement trustcenterNode = doc.CreateElement("trustcenter");
				trustcenterNode.InnerXml = trustcenter.SerializeToXml().OuterXml;
				root.AppendChild(trustcenterNode);
			}
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, TrustcentersCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "trustcenter":
					ui._trustcenters.Add(TrustcenterCl.DeserializeFromXml(node.FirstChild, version));
					break;
			}
		}
		
		public static TrustcentersCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			// Always returns an instance. A null or empty element yields an empty list.
			TrustcentersCl ui = new TrustcentersCl();
			if ((elem != null))
			{
				for (XmlNode node = elem.FirstChild; node != null; node = node.NextSibling)
				{
					PerformXmlAnalyzation(node, ui, version);
				}
			}
			return ui;

		}
	}
}
