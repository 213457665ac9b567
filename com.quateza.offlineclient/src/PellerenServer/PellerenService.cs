/*
 * The constructor takes the endpoint address from the application settings. Each VerifySignature
 * call then sends a synchronous document/literal SOAP request and returns the enum value the reply
 * deserializes to. The enums list the result values of the service's namespace.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace com.quateza.offlineclient.PellerenServer {

    /// <summary>
    /// Client of the biometric verification web service (SOAP, namespace http://pelleren.com/).
    /// </summary>
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "PellerenServiceSoap", Namespace = "http://pelleren.com/")]
    public partial class PellerenService : SoapHttpClientProtocol {

        /// <summary>
        /// Setting Url after construction redirects every later call.
        /// </summary>
        public PellerenService() {
            this.Url = global::com.quateza.offlineclient.Properties.Settings.Default.flex_eSign_PellerenServer_PellerenService;
        }

        /// <summary>
        /// Compares the signature (pen data as packed by the pad) with the signer's enrolled profile.
        /// </summary>
        [SoapDocumentMethod("http://pelleren.com/VerifySignature", RequestNamespace = "http://pelleren.com/", ResponseNamespace = "http://pelleren.com/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public VALIDATION_RESULTS VerifySignature(string signerName, string signatureString, int securityLevel) {
            // Invoke blocks until the reply arrives. SOAP faults and HTTP failures come back as
            // exceptions, not as validation_error.
            object[] results = this.Invoke("VerifySignature", new object[] { signerName, signatureString, securityLevel });
            // The wrapped response carries a single return value, so results[0] is the
            // verification result.
            return ((VALIDATION_RESULTS)(results[0]));
        }
    }

    /// <summary>
    /// XmlSerializer writes and reads these members by their names, so a renamed member no longer
    /// matches the service's strings and deserialization fails.
    /// </summary>
    [XmlType(Namespace = "http://pelleren.com/")]
    public enum VALIDATION_RESULTS {
        validation_ok,
        validation_rejected,
        validation_cantfindserver,
        validation_timeout,
        validation_error,
        validation_parameter_error,
        profile_not_ready,
    }

    [XmlType(Namespace = "http://pelleren.com/")]
    public enum PELLEREN_RESULT {
        pelleren_ok,
        pelleren_error,
    }
}
