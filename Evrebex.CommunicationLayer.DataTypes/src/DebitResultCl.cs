/*
 * Carries the result of a debit and converts it to and from XML: whether it succeeded, the amounts
 * debited and remaining, and the transaction id. SerializeToXml always writes the success flag and
 * both amounts, and adds TransactionId only when it is not null. DeserializeFromXml hands each
 * child to PerformXmlAnalyzation, which parses the values back with XmlConvert. Because three
 * children are always written, the output of SerializeToXml never deserializes to null.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    /// <summary>
    /// Summary description for DebitResultCl.
    /// </summary>
    public class DebitResultCl : ACommunicationLayerDataType
    {
        public const string SERIALIZATION_ROOTNAME  = "DebitResultCl";

        /// <summary>
        /// These defaults of false and 0 are what a deserialized object keeps when the matching
        /// element is absent.
        /// </summary>
        private bool _debitSuccessful	    = false;
        private decimal _inkDebited			= 0;
        private decimal _inkRemaining       = 0;
        private string _transactionId = null;
		

        public DebitResultCl()
        {
        }


        public DebitResultCl(bool debitSuccessful, decimal inkDebited, decimal inkRemaining, string transactionId)
        {
            this._debitSuccessful = debitSuccessful;
            this._inkDebited = inkDebited;
            this._inkRemaining = inkRemaining;
            this._transactionId = transactionId;
        }

        #region Properties

        public bool DebitSuccessful
        {
            get
            {
                return _debitSuccessful;
            }
            set 
            {
                _debitSuccessful = value;
            }
        }

		public decimal InkDebited
		{
			get 
			{
				return _inkDebited;
			}
			set 
			{
				_inkDebited = value;
			}
		}

		public decimal InkRemaining
		{
			get 
			{
				return _inkRemaining;
			}
			set 
			{
				_inkRemaining = value;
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
        /// serializes the DebitResultCl class to a XmlNode.
        /// </summary>
        /// <returns>the created XmlNode or null, if something went wrong during serialization.</returns>
        public override XmlNode SerializeToXml()
        {
            // The version attribute is taken from the assembly that holds DebitCl, found through a
            // throwaway DebitCl instance.
            string myAssembyVersion = Assembly.GetAssembly(new DebitCl().GetType()).GetName().Version.ToString();

            XmlDocument doc = new XmlDocument();
            XmlElement ret = doc.CreateElement(SERIALIZATION_ROOTNAME);
            ret.SetAttribute(VERSION_ATTR_NAME, myAssembyVersion);
			                    
            XmlElement DebitSuccessful = doc.CreateElement("DebitSuccessful");
            // XmlConvert writes culture-invariant text: "true" or "false" here, and a decimal such
            // as 12.5m as "12.5" whatever the machine's locale. That is the form
            // XmlConvert.ToDecimal and XmlConvert.ToBoolean expect on the way back.
            DebitSuccessful.InnerXml = XmlConvert.ToString(_debitSuccessful);
            ret.AppendChild(DebitSuccessful);            

            XmlElement inkDebited= doc.CreateElement("InkDebited");
            inkDebited.InnerXml = XmlConvert.ToString(_inkDebited);
            ret.AppendChild(inkDebited);
			
            XmlElement inkRemaining= doc.CreateElement("InkRemaining");
            inkRemaining.InnerText = XmlConvert.ToString(_inkRemaining);
            ret.AppendChild(inkRemaining);

            if (_transactionId != null)
            {
                XmlElement transactionId = doc.CreateElement("TransactionId");
                transactionId.InnerText = _transactionId;
                ret.AppendChild(transactionId);
            }

            doc.AppendChild(ret);
            return doc.FirstChild;
        }

        protected static void PerformXmlAnalyzation(XmlNode node, DebitResultCl res, string version)
        {
            switch(node.Name.ToLower())
            {
                case "debitsuccessful":
                    // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", ignoring
                    // surrounding whitespace. Any other text throws a FormatException, which is
                    // not caught here.
                    res._debitSuccessful = XmlConvert.ToBoolean(node.InnerText);
                    break;
                case "inkdebited":
                    // A value with a comma decimal separator, such as "12,5", throws a
                    // FormatException, since XmlConvert parses only the invariant form.
                    res._inkDebited = XmlConvert.ToDecimal(node.InnerText);
                    break;
                case "inkremaining":
                    res._inkRemaining = XmlConvert.ToDecimal(node.InnerText);
                    break;
              
                case "transactionid":
                    res._transactionId = node.InnerText;
                    break;
            }  
        }


        /// <summary>
        /// Returns null for a null or childless element. Otherwise children are read in any order,
        /// and a repeated child overwrites the earlier value.
        /// </summary>
        public static DebitResultCl DeserializeFromXml(XmlNode elem, string version)
        {
            DebitResultCl ret = null;

            if ((elem != null) && (elem.HasChildNodes))
            {
                ret = new DebitResultCl();    
                for (XmlNode child = elem.FirstChild; child != null; child = child.NextSibling)
                {                                  
                    PerformXmlAnalyzation(child, ret, version);
                }

            }
            return ret;
        }

    }
}
