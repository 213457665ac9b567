/*
 * Holds a mutable list of AvailableUpdateCl objects and converts it to and from XML. Each item is
 * serialized in full inside an AvailableUpdate wrapper. The parser lower-cases that name to
 * "availableupdate" and passes the wrapper's first child to AvailableUpdateCl.DeserializeFromXml.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class UpdateInformationCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "UpdateInformationCl";
		
		public UpdateInformationCl()
		{
			_availableUpdates = new ArrayList();
		}
		
		private ArrayList _availableUpdates;

		/// <summary>
		/// SerializeToXml needs a replacement list to be non-null and to hold only
		/// AvailableUpdateCl items.
		/// </summary>
		public ArrayList AvailableUpdates
		{
			get { return _availableUpdates; }
			set { _availableUpdates = value; }
		}
		
		public void AddAvailableUpdate(AvailableUpdateCl availableUpdate)
		{
			_availableUpdates.Add(availableUpdate);
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			// The version comes from the assembly that contains AvailableUpdateCl, using an
			// instance created only to get its type.
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new AvailableUpdateCl().GetType()).GetName().Version.ToString());
			
			foreach (AvailableUpdateCl availableUpdate in _availableUpdates)
			{
				XmlElement availableUpdateNode = doc.CreateElement("AvailableUpdate");
				availableUpdateNode.InnerXml = availableUpdate.SerializeToXml().OuterXml;
				root.AppendChild(availableUpdateNode);
			}
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, UpdateInformationCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "availableupdate":
					ui._availableUpdates.Add(AvailableUpdateCl.DeserializeFromXml(node.FirstChild, version));
					break;
			}
		}
		
		public static UpdateInformationCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			// Always returns an instance, even for a null element. An empty wrapper adds whatever
			// AvailableUpdateCl returns for a null node.
			UpdateInformationCl ui = new UpdateInformationCl();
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
