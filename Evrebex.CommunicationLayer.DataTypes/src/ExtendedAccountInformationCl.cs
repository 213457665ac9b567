/*
 * Holds extended account data and converts it to and from XML: provider and transaction codes, a
 * transaction limit with its currency, a registration date, and several graphic and text links.
 * Every string property setter ignores an empty string. SerializeToXml writes an element only for
 * non-null strings but always writes TransactionLimit. DeserializeFromXml passes each child to
 * PerformXmlAnalyzation, which sets the fields directly and so stores empty text that the setters
 * would have refused.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    /// <summary>
    /// Summary description for ExtendedAccountInformationCl.
    /// </summary>
    public class ExtendedAccountInformationCl : ACommunicationLayerDataType
    {
        public const string SERIALIZATION_ROOTNAME = "ExtendedAccountInformationCl";

      
        /// <summary>
        /// Every string field starts null, meaning not set, which keeps its element out of the XML.
        /// </summary>
        private string _StampServiceProviderId = null;
        private string _TransactionCode = null;
        /// <summary>
        /// Stays 0 when no TransactionLimit element is read.
        /// </summary>
        private int _TransactionLimit = 0;
        private string _TransactionLimitCurrency = null;
     
        private string _AdvancedRegistrationDate = null;
        private string _SecLevelGraphicLink = null;
        private string _ValidationBarLink = null;
        private string _ValidationBarText = null;
        private string _SealGraphicLink = null;


        public ExtendedAccountInformationCl()
        {
        }		      

        #region Properties

        public string StampServiceProviderId
        {
            get
            {
                return _StampServiceProviderId;
            }
            set 
            {
                // An empty string leaves the old value in place: after setting "A" and then "",
                // the property still returns "A". Null is not blocked, so assigning null clears
                // the field.
                if (value != "")
                {
                    _StampServiceProviderId = value;
                }
            }
        }


        public string TransactionCode
        {
            get
            {
                return _TransactionCode;
            }
            set 
            {
                if (value != "")
                {
                    _TransactionCode = value;
                }
            }
        }

        /// <summary>
        /// All values of this property are in cent.
        /// 
        /// I.e.:  1 Euro = 100 
        /// </summary>
        public int TransactionLimit
        {
            get
            {
                return _TransactionLimit;
            }
            set 
            {
                _TransactionLimit = value;
            }
        }

      
        public string TransactionLimitCurrency
        {
            get
            {
                // Unlike the other string properties, this getter turns a null field into "", so
                // callers reading the property cannot tell an unset currency from an empty one.
                if (_TransactionLimitCurrency != null)
                {
                    return _TransactionLimitCurrency;
                }
                return "";

            }
            set
            {
                if (value != "")
                {
                    _TransactionLimitCurrency = value;
                }
            }
        }
     

        public string AdvancedRegistrationDate
        {
            get
            {
                return _AdvancedRegistrationDate;
            }
            set 
            {
                if (value != "")
                {
                    _AdvancedRegistrationDate = value;
                }
            }
        }

        public string SecLevelGraphicLink
        {
            get
            {
                return _SecLevelGraphicLink;
            }
            set 
            {
                if (value != "")
                {
                    _SecLevelGraphicLink = value;
                }
            }
        }

        public string ValidationBarLink
        {
            get
            {
                return _ValidationBarLink;
            }
            set 
            {
                if (value != "")
                {
                    _ValidationBarLink = value;
                }
            }
        }

        public string ValidationBarText
        {
            get
            {
                return _ValidationBarText;
            }
            set 
            {
                if (value != "")
                {
                    _ValidationBarText = value;
                }
            }
        }

        public string SealGraphicLink
        {
            get
            {
                return _SealGraphicLink;
            }
            set 
            {
                if (value != "")
                {
                    _SealGraphicLink = value;
                }
            }
        }

        #endregion Properties

        /// <summary>
        /// serializes the ExtendedAccountInformationCl class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            // The version attribute is the version of the assembly containing this class, found
            // through a throwaway instance.
            string myAssembyVersion = Assembly.GetAssembly(new ExtendedAccountInformationCl().GetType()).GetName().Version.ToString();


            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);

            
            // The check goes through the property getter, which returns the field unchanged here;
            // only the getter of TransactionLimitCurrency differs.
            if (StampServiceProviderId != null)
            {
                XmlElement ssi = doc.CreateElement("StampServiceProviderId");
                ssi.InnerText = this._StampServiceProviderId;
                ret.AppendChild(ssi);
            }
            
            if (TransactionCode != null)
            {
                XmlElement tc = doc.CreateElement("TransactionCode");
                tc.InnerText = this._TransactionCode;
                ret.AppendChild(tc);
            }
            
            // TransactionLimit is written even when it is 0. The element therefore always has at
            // least one child, and DeserializeFromXml never returns null for this output.
            XmlElement tl = doc.CreateElement("TransactionLimit");
            // Int32.ToString here and Int32.Parse in the reader both use the current culture; a
            // limit of 1500 is written as "1500" and read back as 1500.
            tl.InnerText = this._TransactionLimit.ToString();
            ret.AppendChild(tl);
            
            if (AdvancedRegistrationDate != null)
            {
                XmlElement ard = doc.CreateElement("AdvancedRegistrationDate");
                ard.InnerText = this._AdvancedRegistrationDate;
                ret.AppendChild(ard);
            }
            
            if (SecLevelGraphicLink != null)
            {
                XmlElement sgl = doc.CreateElement("SecLevelGraphicLink");
                sgl.InnerText = this._SecLevelGraphicLink;
                ret.AppendChild(sgl);
            }
            
            if (ValidationBarLink != null)
            {
                XmlElement vbl = doc.CreateElement("ValidationBarLink");
                vbl.InnerText = this._ValidationBarLink;
                ret.AppendChild(vbl);
            }
            
            if (ValidationBarText != null)
            {
                XmlElement vbt = doc.CreateElement("ValidationBarText");
                vbt.InnerText = this._ValidationBarText;
                ret.AppendChild(vbt);
            }
            
            if (SealGraphicLink != null)
            {
                XmlElement sgl = doc.CreateElement("SealGraphicLink");
                sgl.InnerText = this._SealGraphicLink;
                ret.AppendChild(sgl);
            }
            
            // The field is tested instead of the TransactionLimitCurrency property. That getter
            // returns "" for null, so testing it would write an empty element for every unset
            // currency.
            if (this._TransactionLimitCurrency != null)
            {
                XmlElement tlCurr = doc.CreateElement("TransactionLimitCurrency");
                tlCurr.InnerText = this._TransactionLimitCurrency;
                ret.AppendChild(tlCurr);
            }

            doc.AppendChild(ret);
            return doc.FirstChild;
        }

        /// <summary>
        /// Fields are assigned directly, bypassing the empty-string guard. An empty TransactionCode
        /// element therefore yields "" rather than null, and that empty element is written again on
        /// the next serialization. Names are matched in lower case and unknown children are
        /// ignored.
        /// </summary>
        protected static void PerformXmlAnalyzation(XmlNode node, ExtendedAccountInformationCl ui, string version)
        {
            switch(node.Name.ToLower())
            {
                case "stampserviceproviderid":
                    ui._StampServiceProviderId = node.InnerText;
                    break;
                case "transactioncode":
                    ui._TransactionCode = node.InnerText;
                    break;
                case "transactionlimit":
                    // Text that is not an integer throws a FormatException, and a value beyond the
                    // int range throws an OverflowException. Neither is caught here.
                    ui._TransactionLimit = Int32.Parse(node.InnerText);
                    break;
                case "advancedregistrationdate":
                    ui._AdvancedRegistrationDate = node.InnerText;
                    break;
                case "seclevelgraphiclink":
                    ui._SecLevelGraphicLink = node.InnerText;
                    break;
                case "validationbarlink":
                    ui._ValidationBarLink = node.InnerText;
                    break;
                case "validationbartext":
                    ui._ValidationBarText = node.InnerText;
                    break;
                case "sealgraphiclink":
                    ui._SealGraphicLink = node.InnerText;
                    break;
                case "transactionlimitcurrency":
                    ui._TransactionLimitCurrency = node.InnerText;
                    break;
            }  
        }


        /// <summary>
        /// Returns null for a null or childless element. Children can come in any order, and a
        /// repeated one overwrites the earlier value.
        /// </summary>
        public static ExtendedAccountInformationCl DeserializeFromXml(XmlNode elem, string version)
        {
            if ((elem != null) && (elem.HasChildNodes))
            {
                ExtendedAccountInformationCl ret = new ExtendedAccountInformationCl();    
                for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
                {                                  
                    PerformXmlAnalyzation(child, ret, version);
                }
                return ret;
            }
            return null;
        }

    }
}
