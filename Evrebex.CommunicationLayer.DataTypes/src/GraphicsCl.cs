/*
 * Holds a list of named images as OneGraphicCl entries, and converts it to and from XML.
 * AddGraphic wraps bytes and a name into a OneGraphicCl and appends it. SerializeToXml writes each
 * entry as a Graphic element holding the children of that entry's own serialization.
 * DeserializeFromXml reads every Graphic child back through OneGraphicCl.DeserializeFromXml.
 */
using System;
using System.Xml;
using System.Collections;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    /// <summary>
    /// Summary description for GraphicsCl.
    /// </summary>
    public class GraphicsCl : ACommunicationLayerDataType
    {
        public const string SERIALIZATION_ROOTNAME = "GraphicsCl";

        /// <summary>
        /// Starts as an empty list. The setter can replace it, but SerializeToXml needs it to be
        /// non-null and to contain only OneGraphicCl items, because the foreach casts every
        /// element.
        /// </summary>
        private ArrayList _Graphics = new ArrayList();

        public GraphicsCl()
        {
        }

        #region Properties

        public ArrayList Graphics 
        {
            get
            {
                return _Graphics;
            }
            set 
            {
                _Graphics = value;
            }
        }

        #endregion Properties

        #region Public Methods
        public void AddGraphic(byte[] graphic, string graphicName)
        {
            OneGraphicCl oneGr = new OneGraphicCl();
            oneGr.Graphic = graphic;
            oneGr.GraphicName = graphicName;
            _Graphics.Add(oneGr);
        }
            #endregion Public Methods

         /// <summary>
        /// serializes the GraphicsCl class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            string myAssembyVersion = Assembly.GetAssembly(new GraphicsCl().GetType()).GetName().Version.ToString();


            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

       		foreach(OneGraphicCl oneGraphic in _Graphics)  
			{
                XmlElement g = doc.CreateElement("Graphic");  
                g.InnerXml=oneGraphic.SerializeToXml().InnerXml;
                ret.AppendChild(g);
			}


            doc.AppendChild(ret);
            return doc.FirstChild;
        }

        protected static void PerformXmlAnalyzation(XmlNode node, GraphicsCl ui, string version)
        {
            switch(node.Name.ToLower())
            {
                // Matched in lower case. Each Graphic child adds one entry in document order, and
                // other children are ignored.
                case "graphic":
                    ui._Graphics.Add(OneGraphicCl.DeserializeFromXml(node, version));
                    break;
            }  
        }

        /// <summary>
        /// Unlike the other readers here, this one returns an empty GraphicsCl rather than null for
        /// a null or childless element. A list with no graphics therefore round-trips as an empty
        /// object.
        /// </summary>
        public static GraphicsCl DeserializeFromXml(XmlNode elem, string version)
        {
			GraphicsCl ret = new GraphicsCl();
            if (elem != null)
            {
                for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
                {
                    PerformXmlAnalyzation(child, ret, version);
                }
            }
			return ret;
        }

    }
}
