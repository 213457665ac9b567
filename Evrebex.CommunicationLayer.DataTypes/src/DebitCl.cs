/*
 * Carries a debit request and converts it to and from XML: the user information, a free-text debit
 * description and a transaction id. SerializeToXml writes a DebitCl element with a version
 * attribute and one child per non-null field. DeserializeFromXml walks the children, and
 * PerformXmlAnalyzation stores each recognised one, so fields whose elements are missing stay
 * null.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    /// <summary>
    /// Summary description for DebitCl.
    /// </summary>
    public class DebitCl : ACommunicationLayerDataType
    {
        public const string SERIALIZATION_ROOTNAME = "DebitCl";

        private UserInformation _UserInfo = null;
        private string _DebitInfo = null;
        private string _transactionId = null;

        public DebitCl()
        {
        }


        /// <summary>
        /// Leaves the transaction id null; it can only be set afterwards through TransactionID.
        /// </summary>
        public DebitCl(UserInformation userinfo, string debitInformation)
        {
            _UserInfo = userinfo;
            _DebitInfo = debitInformation;
        }


        public DebitCl(UserInformation userinfo)
        {
            _UserInfo = userinfo;
        }

        #region Properties

        public UserInformation UserInfo
        {
            get
            {
                return _UserInfo;
            }
            set 
            {
                _UserInfo = value;
            }
        }

        public string DebitInformation
        {
            get
            {
                return _DebitInfo;
            }
            set 
            {
                _DebitInfo = value;
            }
        }

        public string TransactionID
        {
            get
            {
                return _transactionId;
            }
            set
            {
                _transactionId = value;
            }
        }
        #endregion Properties

        /// <summary>
        /// serializes the DebitCl class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            // The version attribute is the version of the assembly that contains DebitCl, found
            // through a throwaway instance, not a value held by this object.
            string myAssembyVersion = Assembly.GetAssembly(new DebitCl().GetType()).GetName().Version.ToString();

            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

            if (_UserInfo != null)
            {
                XmlElement UserInfo = doc.CreateElement("UserInfo");
                // Only the children of the serialized UserInformation root are copied, so the
                // wrapper named UserInfo stands in for that root. The reader later passes this
                // wrapper straight to UserInformation.DeserializeFromXml.
                UserInfo.InnerXml = _UserInfo.SerializeToXml().InnerXml;
                ret.AppendChild(UserInfo);                
            }

            if (_DebitInfo != null)
            {
                XmlElement DebitInfo = doc.CreateElement("DebitInformation");     
                // Set as text, which the reader below takes back with InnerText.
                DebitInfo.InnerText = _DebitInfo;
                ret.AppendChild(DebitInfo);
            }

            // TransactionId is written only when set, so a request built with either constructor
            // carries no TransactionId element.
            if (_transactionId != null)
            {
                XmlElement transactionId = doc.CreateElement("TransactionId");
                transactionId.InnerText = _transactionId;
                ret.AppendChild(transactionId);
            }
            
            doc.AppendChild(ret);
            return doc.FirstChild;
        }

        /// <summary>
        /// Child names are compared in lower case, so an element named TRANSACTIONID is accepted as
        /// well. Unknown children are ignored without error.
        /// </summary>
        protected static void PerformXmlAnalyzation(XmlNode node, DebitCl dcl, string version)
        {
            switch(node.Name.ToLower())
            {
                case "userinfo":
                    dcl._UserInfo = UserInformation.DeserializeFromXml(node, version);  
                    break;
                case "debitinformation":
                    dcl._DebitInfo = node.InnerText;
                    break;
                case "transactionid":
                    dcl._transactionId = node.InnerText;
                    break;
            }  
        }


        /// <summary>
        /// Returns null for a null element or one without children. A DebitCl whose three fields
        /// are all null serializes to an empty DebitCl element and therefore comes back as null
        /// rather than as an empty object.
        /// </summary>
        public static DebitCl DeserializeFromXml(XmlNode elem, string version)
        {
            DebitCl ret = null;

            if ((elem != null) && (elem.HasChildNodes))
            {
                ret = new DebitCl();    
                for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
                {                                  
                    PerformXmlAnalyzation(child, ret, version);
                }

            }
            return ret;
        }

    }
}
