/*
 * Typed client for a set of remote operations. Each public method turns its argument into XML
 * nodes and hands them, with an operation name, to the inherited PerformRequest. It then casts the
 * returned object to the type that operation yields. The host given to a constructor, and
 * optionally an array of TrustedHost entries, go straight to the base class. Methods that send
 * several values build an XmlNode array, and the array order is the order in which the values
 * reach PerformRequest.
 */
using System;
using Evrebex.CommunicationLayer.DataTypes;

namespace Evrebex.CommunicationLayer.Clientside
{
    public class CommLayerClient:ACommunicationLayerClientSide
    {
        public CommLayerClient(String host)
            : base(host)
        {
        }

        /// <summary>
        /// Forwards the trusted host list to the base constructor along with the host; the
        /// one-argument constructor forwards only the host.
        /// </summary>
        public CommLayerClient(String host, TrustedHost[] trustedHosts)
            : base(host, trustedHosts)
        {
        }

        public UserInformation GetUserInformation(UserInformation ui)
        {
            // The cast expects the reply to be a UserInformation. Any other object type raises
            // InvalidCastException, while a null reply is returned as null.
            return (UserInformation)PerformRequest(ui.SerializeToXml(), "GetUserInformation");
        }

        public TimeStampResponse GetTimeStamp(TimeStampRequest tsrequ)
        {
            return (TimeStampResponse)PerformRequest(tsrequ.SerializeToXml(), "GetTimeStamp");
        }

        public AccountInformationCl GetAccountInformation(UserInformation ui)
        {
            return (AccountInformationCl)PerformRequest(ui.SerializeToXml(), "GetAccountInformation");
        }

        public CertificatesCl GetCertificate(CertificatesCl ltc)
        {
            return (CertificatesCl)PerformRequest(ltc.SerializeToXml(), "GetCertificate");
        }

        public CertificatesCl GetPenCertificate(CertificatesCl ltc)
        {
            return (CertificatesCl)PerformRequest(ltc.SerializeToXml(), "GetPenCertificate");
        }


        public BarCodeCl GetBarcode(BarCodeCl barCode)
        {
            return (BarCodeCl)PerformRequest(barCode.SerializeToXml(), "GetBarcode");
        }

        public DebitResultCl InkDebit(DebitCl debit)
        {
            return (DebitResultCl)PerformRequest(debit.SerializeToXml(), "InkDebit");
        }

        public DebitResultCl UnDebit(DebitCl debit)
        {
            return (DebitResultCl)PerformRequest(debit.SerializeToXml(), "UnDebit");
        }

        public DocumentCl VerifyDocument(DocumentCl doc)
        {
            return (DocumentCl)PerformRequest(doc.SerializeToXml(), "VerifyDocument");

        }

        public Boolean EnrollPinCode(UserInformation ui)
        {
            // A null reply leaves ret null, so reading Value throws NullReferenceException;
            // otherwise the wrapped flag is returned.
            BooleanCl ret = (BooleanCl)PerformRequest(ui.SerializeToXml(), "EnrollPinCode");
            return ret.Value;
        }

        public Boolean LockAccount(UserInformation ui)
        {
            // Same unwrapping as EnrollPinCode, with the same result when the reply is null.
            BooleanCl ret = (BooleanCl)PerformRequest(ui.SerializeToXml(), "LockAccount");
            return ret.Value;
        }

        public void ActivateAdvancedSignature(UserInformation ui)
        {
            // Whatever PerformRequest returns is discarded, so the caller learns of failure only
            // if PerformRequest throws.
            PerformRequest(ui.SerializeToXml(), "ActivateAdvancedSignature");
        }

        public BooleanCl RegisterUser(RegisterUserInfoCl ui)
        {
            return (BooleanCl)PerformRequest(ui.SerializeToXml(), "RegisterUser");
        }

        public MerchantInfoCl GetMerchantInformation(UserInformation ui)
        {
            // The operation name sent is GetMerchantInfo, not the method's own name; this string
            // alone selects the operation.
            return (MerchantInfoCl)PerformRequest(ui.SerializeToXml(), "GetMerchantInfo");
        }

        public BarCodeCl GetDummyBarcode(Int32 dummySize)
        {
            // Only BarcodeSize is set. For example, GetDummyBarcode(64) sends a BarCodeCl whose
            // BarcodeSize is 64 and whose other members keep their defaults.
            BarCodeCl d = new BarCodeCl();
            d.BarcodeSize = dummySize;
            return (BarCodeCl)PerformRequest(d.SerializeToXml(), "GetDummyBarcode");
        }

        public GraphicsCl GetSeals(UserInformation ui)
        {
            return (GraphicsCl)PerformRequest(ui.SerializeToXml(), "GetSeals");
        }

        public OneGraphicCl GetSeal(OneGraphicCl seal)
        {
            return (OneGraphicCl)PerformRequest(seal.SerializeToXml(), "GetSeal");
        }

        public GraphicsCl GetSecLevelGraphics(UserInformation ui)
        {
            return (GraphicsCl)PerformRequest(ui.SerializeToXml(), "GetSecLevelGraphics");
        }

        public TimeStampAndDebitCl GetTimeStampAndDebit(TimeStampAndDebitCl tsAdebit)
        {
            return (TimeStampAndDebitCl)PerformRequest(tsAdebit.SerializeToXml(), "GetTimeStampAndDebit");
        }

        public TrustcentersCl GetAllTrustcenters()
        {

            // The one slot is never filled, so PerformRequest receives an array holding a single
            // null node.
            System.Xml.XmlNode[] nodes = new System.Xml.XmlNode[1];
            return (TrustcentersCl)PerformRequest(nodes, "GetAllTrustcenters");
        }

        public TrustcenterInformationCl GetTrustcenterInfo(String trustcenterId)
        {
            // The plain string is wrapped in StringCl so it can be serialized like the other
            // request objects.
            return (TrustcenterInformationCl)PerformRequest(new StringCl(trustcenterId).SerializeToXml(), "GetTrustcenterInfo");
        }

        public RequestRegInfoChallengeCl RequestRegInfo(String trustcenterId, Guid merchantId)
        {
            System.Xml.XmlNode[] nodes = new System.Xml.XmlNode[2];
            // Node 0 is the trust center id and node 1 the merchant Guid, so swapping them changes
            // what arrives at each position.
            nodes[0] = new StringCl(trustcenterId).SerializeToXml();
            nodes[1] = new GuidCl(merchantId).SerializeToXml();
            return (RequestRegInfoChallengeCl)PerformRequest(nodes, "RequestRegInfo");
        }

        public StringCl ConfirmRegInfoRequest(Guid guid, String challengeValue)
        {
            System.Xml.XmlNode[] nodes = new System.Xml.XmlNode[2];
            // The Guid goes first and the challenge string second, the reverse of the types' order
            // in RequestRegInfo.
            nodes[0] = new GuidCl(guid).SerializeToXml();
            nodes[1] = new StringCl(challengeValue).SerializeToXml();
            return (StringCl)PerformRequest(nodes, "ConfirmRegInfoRequest");
        }

        public UpdateInformationCl CheckForUpdate(StringCl product, StringCl currentVersion)
        {
            System.Xml.XmlNode[] nodes = new System.Xml.XmlNode[2];
            // Unlike the other multi-value calls, the caller supplies values already wrapped in
            // StringCl, and they are serialized in product-then-version order.
            nodes[0] = product.SerializeToXml();
            nodes[1] = currentVersion.SerializeToXml();
            return (UpdateInformationCl)PerformRequest(nodes, "CheckForUpdate");
        }

        public StringCl GetCertStore()
        {
            // As in GetAllTrustcenters, the array holds one null node.
            System.Xml.XmlNode[] nodes = new System.Xml.XmlNode[1];
            return (StringCl)PerformRequest(nodes, "GetCertStore");
        }
    }

 
}
