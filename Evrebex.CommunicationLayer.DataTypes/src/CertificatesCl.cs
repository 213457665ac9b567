/*
 * Carries certificate data for a user across the communication layer as XML: two byte-array
 * certificates, a request string, a lifetime and the UserInformation they belong to. Callers fill
 * the settable properties and call SerializeToXml, which writes one child element for each field
 * that is set. On the other side, DeserializeFromXml rebuilds an instance by feeding every child
 * of the received node to PerformXmlAnalyzation. A null field, or a lifetime left at zero, is
 * absent from the XML and comes back as null or zero.
 */
using System;
using System.Xml;
using System.Reflection;

namespace Evrebex.CommunicationLayer.DataTypes
{
    public class CertificatesCl : ACommunicationLayerDataType
    {
        #region SERIALIZATION

        public const string SERIALIZATION_ROOTNAME = "CertificatesCl";

        #endregion SERIALIZATION

        private UserInformation _userinfo = null;

        private byte[] _LTCertificate = null;
        /// <summary>
        /// The lifetime is kept as raw ticks; 0 means not set and keeps the element out of the XML.
        /// </summary>
        private long _LTCertTimeSpanToLive = 0;
        private byte[] _PenCertificate = null;
        private string _Pkcs10Request = null;


        public CertificatesCl(UserInformation userinfo) : this()
        {
            this._userinfo = userinfo;
        }

        public CertificatesCl()
            : base()
        {
        }

        public UserInformation UserInfo
        {
            get
            {
                return this._userinfo;
            }
            set
            {
                this._userinfo = value;
            }
        }


        public byte[] LTCCertificate
        {
            get
            {
                return _LTCertificate;
            }
            set
            {
                _LTCertificate = value;
            }
        }

        /// <summary>
        /// Wraps the tick count: a one-day span is stored as 864000000000 ticks and read back as
        /// new TimeSpan(864000000000).
        /// </summary>
        public TimeSpan LTCertTimeSpanToLive
        {
            get
            {
                return new TimeSpan(this._LTCertTimeSpanToLive);
            }
            set
            {
                // Zero stays zero, and any other value, negative ones included, is stored as its
                // tick count.
                if (value.Ticks != 0)
                {
                    this._LTCertTimeSpanToLive = value.Ticks;
                }
                else
                {
                    this._LTCertTimeSpanToLive = 0;
                }
            }
        }

        public byte[] PenCertificate
        {
            get
            {
                return _PenCertificate;
            }
            set
            {
                _PenCertificate = value;
            }
        }

        public string Pkcs10Request
        {
            get
            {
                return _Pkcs10Request;
            }
            set
            {
                _Pkcs10Request = value;
            }
        }

        #region IXmlCommunicationLayerDataType Members
        public override XmlNode SerializeToXml()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(SERIALIZATION_ROOTNAME);
            // The version attribute records the version of the assembly that contains
            // CertificatesCl.
            root.SetAttribute(VERSION_ATTR_NAME, Assembly.GetAssembly(new CertificatesCl().GetType()).GetName().Version.ToString());

            if (this._LTCertificate != null)
            {
                XmlElement _LTCCertificate = doc.CreateElement("LTCertificate");
                // Byte arrays go through the base class's BArrayToXmlString, and the reader turns
                // them back into bytes with XmlStringToBArray.
                _LTCCertificate.InnerText = ACommunicationLayerDataType.BArrayToXmlString(this._LTCertificate);
                root.AppendChild(_LTCCertificate);
            }

            if (this._PenCertificate != null)
            {
                XmlElement _PenCert = doc.CreateElement("PenCertificate");
                _PenCert.InnerText = ACommunicationLayerDataType.BArrayToXmlString(this._PenCertificate);
                root.AppendChild(_PenCert);
            }

            // The null check reads the property while the text comes from the field; both give the
            // same value.
            if (this.Pkcs10Request != null)
            {
                XmlElement _pkcs10Request = doc.CreateElement("Pkcs10Request");
                _pkcs10Request.InnerText = this._Pkcs10Request;
                root.AppendChild(_pkcs10Request);
            }

            if (this._userinfo != null)
            {
                XmlElement userinfo = doc.CreateElement("userinfo");
                // Only the children of the serialized UserInformation root are copied, so that
                // root's name and attributes, its version included, are dropped and the userinfo
                // element takes its place.
                userinfo.InnerXml = this._userinfo.SerializeToXml().InnerXml;
                root.AppendChild(userinfo);
            }

            if (this._LTCertTimeSpanToLive != 0)
            {
                XmlElement ltTimeSpanToLive = doc.CreateElement("LTCertTimeSpanToLive");
                // Written as a plain decimal tick count, which the reader parses with Int64.Parse.
                ltTimeSpanToLive.InnerText = this._LTCertTimeSpanToLive.ToString();
                root.AppendChild(ltTimeSpanToLive);
            }

            doc.AppendChild(root);
            return doc.FirstChild;
        }

        protected static void PerformXmlAnalyzation(XmlNode node, CertificatesCl ui, string version)
        {
            while (true)
            {
                // Matching is on the lowercased element name, so serialized names in any case are
                // accepted; every case returns, so each call handles exactly one child.
                switch (node.Name.ToLower())
                {
                    case "ltcertificate":
                        ui._LTCertificate = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText);
                        return;
                    case "pencertificate":
                        ui._PenCertificate = ACommunicationLayerDataType.XmlStringToBArray(node.InnerText);
                        return;
                    case "pkcs10request":
                        ui._Pkcs10Request = node.InnerText;
                        return;
                    case "userinfo":
                        // The userinfo element itself is passed, because it stands in for the
                        // UserInformation root whose children were copied into it.
                        ui._userinfo = UserInformation.DeserializeFromXml(node, version);
                        return;
                    case "ltcerttimespantolive":
                        // Non-numeric text makes Int64.Parse throw, which aborts the whole
                        // deserialization.
                        ui._LTCertTimeSpanToLive = Int64.Parse(node.InnerText);
                        return;
                    default:
                        return;
                }
            }
        }

        /// <summary>Deserializes the data type from an XML node.</summary>
        /// <param name="elem">The XML node.</param>
        /// <returns>An instance of the deserialized data type. If no XML data is available the method returns null.</returns>
        public static CertificatesCl DeserializeFromXml(XmlNode elem, string version)
        {
            // Null input, or a root without children, returns null instead of an empty instance.
            if (elem != null && elem.HasChildNodes)
            {
                CertificatesCl ui = new CertificatesCl();
                // Children may come in any order; unknown element names fall through to default
                // and are ignored, and a repeated element overwrites the earlier value.
                for (XmlNode node = elem.FirstChild; node != null; node = node.NextSibling)
                    PerformXmlAnalyzation(node, ui, version);
                return ui;
            }
            return null;
        }
        #endregion
    }
}
