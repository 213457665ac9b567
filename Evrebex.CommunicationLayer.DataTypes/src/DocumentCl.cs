/*
 * Carries a document as raw bytes together with a return value string, and converts both to and
 * from XML. SerializeToXml always writes a DocumentStream element, whose text comes from the base
 * helper BArrayToXmlString, and a ReturnValue element. DeserializeFromXml turns the DocumentStream
 * text back into bytes with XmlStringToBArray and keeps ReturnValue as plain text.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    /// <summary>
    /// Summary description for DocumentCl.
    /// </summary>
    public class DocumentCl : ACommunicationLayerDataType
    {
        public const string SERIALIZATION_ROOTNAME = "DocumentCl";

	    private byte[] _Document = null;
	    private string _ReturnValue = null;


        public DocumentCl()
        {
        }

		#region Properties

		public byte[] Document
		{
			get 
			{
				return _Document;
			}
			set 
			{
				_Document = value;
			}
		}

		public string ReturnValue
		{
			get 
			{
				return _ReturnValue;
			}
			set 
			{
				_ReturnValue = value;
			}
		}

		#endregion Properties


		/// <summary>
        /// serializes the DocumentCl class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            string myAssembyVersion = Assembly.GetAssembly(new DocumentCl().GetType()).GetName().Version.ToString();

            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

            // Both elements are written even when the fields are null. The element therefore
            // always has children, and DeserializeFromXml builds an object for it.
            XmlElement DocumentStream = doc.CreateElement("DocumentStream");
            DocumentStream.InnerText = BArrayToXmlString(this._Document);
            ret.AppendChild(DocumentStream);

            XmlElement ReturnValue = doc.CreateElement("ReturnValue");
            ReturnValue.InnerText = this._ReturnValue;
            ret.AppendChild(ReturnValue);

  
            doc.AppendChild(ret);
            return doc.FirstChild;
        }

        /// <summary>
        /// Names are compared in lower case and unknown children are skipped. Getting the same
        /// bytes back relies on XmlStringToBArray reading exactly what BArrayToXmlString wrote.
        /// </summary>
        protected static void PerformXmlAnalyzation(XmlNode node, DocumentCl ui, string version)
        {
            switch(node.Name.ToLower())
            {
                case "documentstream":
                    ui._Document = XmlStringToBArray(node.InnerText);
                    break;
                case "returnvalue":
                    ui._ReturnValue = node.InnerText;
                    break;
            }  
        }


        /// <summary>
        /// Returns null only for a null or childless element, which SerializeToXml never produces.
        /// </summary>
        public static DocumentCl DeserializeFromXml(XmlNode elem, string version)
        {
            DocumentCl ret = null;

            if ((elem != null) && (elem.HasChildNodes))
            {
                ret = new DocumentCl();    
                for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
                {                                  
                    PerformXmlAnalyzation(child, ret, version);
                }

            }
            return ret;
        }

    }
}
