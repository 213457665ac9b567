/*
 * Holds an identifier, name, URL and list of descriptions, and converts them to and from XML. The
 * scalar fields become one child element each. Each description is wrapped in a
 * trustcenterdescription element that holds its complete serialized root, and the parser unwraps
 * it by taking the wrapper's first child.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
	public class TrustcenterCl : ACommunicationLayerDataType
	{
		public const string SERIALIZATION_ROOTNAME = "TrustcenterCl";

		private string _id;
		private string _name;
		private string _url;
		/// <summary>
		/// Holds TrustcenterDescriptionCl items. It can also hold null entries when a wrapper
		/// element had no content.
		/// </summary>
		private ArrayList _descriptions;
		
		public string Id
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string Url
		{
			get { return _url; }
		}

		public TrustcenterDescriptionCl[] Descriptions
		{
			// Builds a new typed array on each call, so changing the returned array leaves the
			// list untouched.
			get { return (TrustcenterDescriptionCl[]) _descriptions.ToArray(typeof(TrustcenterDescriptionCl)); }
		}

		/// <summary>
		/// Used by the deserializer so the list is never null before entries are added.
		/// </summary>
		private TrustcenterCl()
		{
			_descriptions = new ArrayList();
		}

		public TrustcenterCl(string id, string name, string url, TrustcenterDescriptionCl[] descriptions) : this()
		{
			this._id = id;
			this._name = name;
			this._url = url;
			// A null descriptions array makes AddRange throw an ArgumentNullException.
			this._descriptions.AddRange(descriptions);
		}
		
		public override XmlNode SerializeToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
			root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(GetType()).GetName().Version.ToString());
			
			XmlElement node = doc.CreateElement("id");
			node.InnerText = _id;
			root.AppendChild(node);
			
			node = doc.CreateElement("name");
			node.InnerText = _name;
			root.AppendChild(node);

			node = doc.CreateElement("url");
			node.InnerText = _url;
			root.AppendChild(node);
			
			foreach (TrustcenterDescriptionCl desc in _descriptions)
			{
				XmlElement descNode = doc.CreateElement("trustcenterdescription");
				// OuterXml keeps the nested root, giving for example
				// <trustcenterdescription><TrustcenterDescriptionCl
				// …><languageId>…</languageId>…</TrustcenterDescriptionCl></trustcenterdescription>.
				descNode.InnerXml = desc.SerializeToXml().OuterXml;
				root.AppendChild(descNode);
			}
			
			doc.AppendChild(root);

			return doc.FirstChild;
		}
		
		protected static void PerformXmlAnalyzation(XmlNode node, TrustcenterCl ui, string version)
		{
			string name = node.Name.ToLower();
			name = string.IsInterned(name);
			
			switch (name)
			{
				case "id":
					ui._id = node.InnerText;
					break;
				case "name":
					ui._name = node.InnerText;
					break;
				case "url":
					ui._url = node.InnerText;
					break;
				case "trustcenterdescription":
					// FirstChild is the nested root written at 261. An empty wrapper passes null,
					// and a null entry is then added.
					ui._descriptions.Add(TrustcenterDescriptionCl.DeserializeFromXml(node.FirstChild, version));
					break;
			}
		}
		
		public static TrustcenterCl DeserializeFromXml(System.Xml.XmlNode elem, string version)
		{
			// A null or childless node returns null.
			if ((elem != null) && elem.HasChildNodes)
			{
				TrustcenterCl ui = new TrustcenterCl();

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
