/*
 * Sends one XML request per call to a fixed server URL and turns the XML reply into a data-type
 * object or a client exception. Subclasses call a PerformRequest overload with their payload nodes
 * and a calling-method name. That call builds an HTTP POST using the proxy from the Proxy
 * property, installs a process-wide CertificatePolicy built from the trusted hosts, writes the
 * payload wrapped in a CallingMethod element, then reads and deserializes the answer. Server-sent
 * exception data types are rethrown as the matching client exceptions, and transport or XML
 * failures are wrapped with an error code. The request, writer and XmlDocument fields are replaced
 * on each call, so they hold only the latest request's state.
 */
using System;
using System.IO;
using System.Net;

using System.Text;
using System.Xml;

using Evrebex.CommunicationLayer.DataTypes;
using Evrebex.CommunicationLayer.Clientside.Exceptions;

namespace Evrebex.CommunicationLayer.Clientside
{
	/// <summary>
    /// ACommunicationLayerClientSide serves as the Evrebex.CommunicationLayer.Client-side. 
    /// It Cares for the handling and preparation of sending and receiving the 
    /// required data through the commLayer to the server-side.	 
	/// </summary>
	public abstract class ACommunicationLayerClientSide
	{
        /// <summary>
        /// Target of every request; only the constructors set it, so one instance always talks to
        /// one URL.
        /// </summary>
        private string _myRequestUrl = "";
        /// <summary>
        /// Stays null when the one-argument constructor is used, and PerformRequest then installs a
        /// CertificatePolicy with only its built-in hosts.
        /// </summary>
        private TrustedHost[] _trustedHosts = null;

		/// <summary>
		/// Recreated at the start of each PerformRequest call.
		/// </summary>
		private HttpWebRequest _myRequest;

        /// <summary>
        /// When true, Proxy ignores ProxyHost and ProxyPort and uses the system-wide default proxy
        /// instead.
        /// </summary>
        private bool _proxyUseIESettings = false;
        /// <summary>
        /// Used only together with a ProxyPort above zero; a null, blank or whitespace-only host
        /// means no explicit proxy address.
        /// </summary>
        private string _proxyHost = "";
        private int _proxyPort = 0;
        /// <summary>
        /// Takes precedence over the user, password and domain fields when Proxy assigns
        /// credentials.
        /// </summary>
        private bool _proxyUseDefaultCredentials = false;

        /// <summary>
        /// Credentials are built from these three fields only when ProxyCredentialsUser is
        /// non-empty; password and domain may stay empty.
        /// </summary>
        private string _proxyCredentialsDomain = "";
        private string _proxyCredentialsPwd = "";
        private string _proxyCredentialsUser = "";
        
        public bool ProxyUseIESettings
        {
            get { return _proxyUseIESettings; }
            set { _proxyUseIESettings = value; }
        }
        public string ProxyHost
        {
            get { return _proxyHost; }
            set { _proxyHost = value; }
        }
        public int ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }
        public bool ProxyUseDefaultCredentials
        {
            get { return _proxyUseDefaultCredentials; }
            set { _proxyUseDefaultCredentials = value; }
        }
        public string ProxyCredentialsDomain
        {
            get { return _proxyCredentialsDomain; }
            set { _proxyCredentialsDomain = value; }
        }
        public string ProxyCredentialsPwd
        {
            get { return _proxyCredentialsPwd; }
            set { _proxyCredentialsPwd = value; }
        }
        public string ProxyCredentialsUser
        {
            get { return _proxyCredentialsUser; }
            set { _proxyCredentialsUser = value; }
        }

        /// <summary>
        /// Builds a fresh proxy from the settings above on every read, checking them in order:
        /// system default, then explicit host and port, then an address-less WebProxy. Example:
        /// ProxyHost "proxy" with ProxyPort 0 fails the port test and falls through to the empty
        /// WebProxy, so the request goes out without a proxy address.
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                IWebProxy proxy_ = null;
                if (this.ProxyUseIESettings)
                {
                    proxy_ = GlobalProxySelection.Select;
                }
                else if ((this.ProxyHost != null) && (!this.ProxyHost.Trim().Equals(string.Empty)) && (this.ProxyPort > 0))
                {
                    proxy_ = new WebProxy(this.ProxyHost, this.ProxyPort);
                }
                else
                {
                    proxy_ = new WebProxy();
                }
                if (proxy_ != null)
                {
                    // Default credentials win over an explicit user; with neither set, the proxy
                    // is left without credentials.
                    if (this.ProxyUseDefaultCredentials)
                    {
                        proxy_.Credentials = CredentialCache.DefaultCredentials;
                    }
                    else if ((this.ProxyCredentialsUser != null) && (!this.ProxyCredentialsUser.Equals(string.Empty)))
                    {
                        proxy_.Credentials = new NetworkCredential(this.ProxyCredentialsUser, this.ProxyCredentialsPwd, this.ProxyCredentialsDomain);
                    }
                }
                return proxy_;
            }
        }

        /// <summary>
        /// Writes the request document into the request stream; it is reset to null if writing
        /// fails.
        /// </summary>
        private XmlTextWriter _xtw = null;

        /// <summary>
        /// First holds the outgoing CallingMethod document, then is reloaded with the response XML
        /// in the same call.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();
        /// <summary>
        /// Turns the root node of the response into an ACommunicationLayerDataType.
        /// </summary>
        private CommunicationLayerSerializer _serializer = new CommunicationLayerSerializer();	

        /// <summary>
        /// Creates a new instance, setting the RequestUrl.
        /// </summary>
		public ACommunicationLayerClientSide(string url)
		{
			_myRequestUrl = url;
		}

        /// <summary>
        /// trustedHosts is handed to a new CertificatePolicy on each request; a null array behaves
        /// like the one-argument constructor.
        /// </summary>
        public ACommunicationLayerClientSide(string url, TrustedHost[] trustedHosts)
        {
            _myRequestUrl = url;
            _trustedHosts = trustedHosts;
        }

        /// <summary>
        /// performs the Request to the web-service. 
        /// </summary>
        /// <param name="xmlElem">the Xml-Nodes which hold all information that has to be transmitted.</param>
        /// <param name="callingMethod">The CallingMethod of the to the commLayer given Transfer-class (e.g. Authenticate)</param>
        /// <returns>The data type that has been transfered from the server-side method.</returns>
        protected ACommunicationLayerDataType PerformRequest(System.Xml.XmlNode[] xmlElem, string callingMethod)
        {
            _myRequest = (HttpWebRequest)WebRequest.Create(this._myRequestUrl);

            _myRequest.Proxy = this.Proxy;
            _myRequest.Method = "POST";
            _myRequest.ContentType = "text/xml; charset=utf-8";
            _myRequest.KeepAlive = true;
            // Timeout is in milliseconds, so 100000 allows 100 seconds for GetRequestStream and
            // for GetResponse.
            _myRequest.Timeout = 100000;
            HttpWebResponse webResponse = null;


            // ServicePointManager.CertificatePolicy is static, so this replaces the certificate
            // check for every HTTPS connection in the application domain, not only for this
            // instance. A new policy object is created on every call.
            if (_trustedHosts != null)
            {
                ServicePointManager.CertificatePolicy = new CertificatePolicy(_trustedHosts);
            }
            else
            {
                ServicePointManager.CertificatePolicy = new CertificatePolicy();
            }
            
            Stream requestStream = null;

            CommLayerErrorCodes errCode_ = CommLayerErrorCodes.None;
            try
            {
                // Opening the request stream is what connects to the server, so certificate checks
                // and connection errors surface here first.
                requestStream = _myRequest.GetRequestStream();
            }
            catch (WebException ex)
            {
                errCode_ = CommLayerErrorCodes.None;
                switch (ex.Status)
                {
                    // A rejected server certificate yields the TrustFailure status and gets its
                    // own network-problem code; every other status maps to the general connection
                    // code.
                    case WebExceptionStatus.TrustFailure:
                        errCode_ = CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide_Networkproblem;
                        break;
                    default:
                        errCode_ = CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide;
                        break;
                }
                throw new Exceptions.CommLayerClientConnectivityException("Error while connecting to the server", ex, errCode_);
            }
            catch (System.Exception ex)
            {
                throw new Exceptions.CommLayerClientConnectivityException("Error while connecting to the server", ex, 
                    CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide);
            }
            try
            {
                _xtw = new XmlTextWriter(requestStream, new System.Text.UnicodeEncoding());
                _xmlDoc = new XmlDocument();

                // The payload travels as children of one CallingMethod root whose CALLING_METHOD
                // attribute names the server-side method, e.g. CALLING_METHOD="Authenticate".
                System.Xml.XmlElement callingMethodElem = this._xmlDoc.CreateElement("CallingMethod");
                callingMethodElem.SetAttribute("CALLING_METHOD", callingMethod);
                callingMethodElem.InnerXml = "";

                // Children are concatenated as XML text, so nodes from any document can be
                // appended. A null entry replaces everything gathered so far with a serialized
                // VoidCl and stops the loop: for [a, null, b] the body holds only the VoidCl.
                foreach (System.Xml.XmlNode node in xmlElem)
                {
                    if (node == null)
                    {
                        callingMethodElem.InnerXml = (new VoidCl()).SerializeToXml().OuterXml;
                        break;
                    }
                    callingMethodElem.InnerXml += node.OuterXml;
                }

                this._xmlDoc.AppendChild(callingMethodElem);

                this._xmlDoc.WriteTo(_xtw);
                _xtw.Flush();
                // Closing the writer also closes the request stream, which completes the request
                // body before GetResponse is called.
                _xtw.Close();
            }
            catch (System.Exception e)
            {
                // Any failure while building or writing the document, including invalid XML in a
                // node, is reported as InvalidXmlDocument.
                _xtw = null;
                throw new Exceptions.CommLayerClientException("Error in writing the RequestDocument to the webStream.",
                        e, CommLayerErrorCodes.InvalidXmlDocument);
            }

            StreamReader readerToServer = null;
            // Get the serverlayer
            // we have got a connection. So go on with the requeste
            try
            {

                webResponse = (HttpWebResponse)_myRequest.GetResponse();
            }

            catch (WebException ex)
            {
                errCode_ = CommLayerErrorCodes.None;
                // Uses the same status mapping as for the request stream, because certificate and
                // connection errors can also arise when the response is fetched.
                switch (ex.Status)
                {
                    case WebExceptionStatus.TrustFailure:
                        errCode_ = CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide_Networkproblem;
                        break;
                    default:
                        errCode_ = CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide;
                        break;
                }
                throw new Exceptions.CommLayerClientConnectivityException("Error while connecting to the server", ex, errCode_);
            }
            catch (System.Exception exep)
            {
                throw new Exceptions.CommLayerClientConnectivityException("Error while connecting to the server", exep,
                    CommLayerErrorCodes.ErrorDetectedWhileTryingConnectingToCommunicationLayerServerSide);
            }
            string responseString = null;
            // Read the reponse back from the server.
            try
            {
                // Reads the whole body into one string; closing the reader also closes the
                // response stream.
                readerToServer = new StreamReader(webResponse.GetResponseStream());
                responseString = readerToServer.ReadToEnd();
                readerToServer.Close();
            }
            catch (System.Exception exc)
            {
                readerToServer = null;
                throw new Exceptions.CommLayerClientConnectivityException(
                    "Error in getting the responsed stream.",
                        exc, CommLayerErrorCodes.Undefined);
            }

            try
            {
                // LoadXml discards the request document held in _xmlDoc. Unparseable text is
                // reported as a CommLayerClientException rather than as a connectivity error.
                _xmlDoc.LoadXml(responseString);
            }
            catch (System.Exception exc)
            {
                throw new CommLayerClientException(
                    "Error in reading the responsed XML Data.",
                        exc, CommLayerErrorCodes.Undefined);
            }
            // FirstChild is the node handed to the serializer, so whatever node comes first in the
            // reply is what gets deserialized.
            ACommunicationLayerDataType layerDataType = _serializer.Deserialize(_xmlDoc.FirstChild);

            // Server-side failures arrive as CommLayerException data types and are always thrown,
            // never returned. The subtypes are tested in order and the first match throws, so the
            // final else runs only when none of the three matched; it keeps the message but
            // replaces the server's error code with ErrorInResponseDataXmlRootExpected.
            if (layerDataType is CommLayerException)
            {
                if (layerDataType is CommLayerWrongPinEx)
                {
                    CommLayerWrongPinEx commLayerWrongPinEx = (CommLayerWrongPinEx)layerDataType;
                    // The trial count and lock state are carried over so callers can read them
                    // from the client exception.
                    throw new CommLayerClientAccountWrongPinException(commLayerWrongPinEx.Message, commLayerWrongPinEx.ErrorCode, commLayerWrongPinEx.WrongPinTrialsSinceLastValid, commLayerWrongPinEx.AccountPinTimeLocked, commLayerWrongPinEx.AccountPinTimeLockedUntilClientTime);

                }
                if (layerDataType is CommLayerWrongAccountEx)
                {
                    CommLayerWrongAccountEx commLayerWrongAccountEx = (CommLayerWrongAccountEx)layerDataType;
                    throw new CommLayerClientAccountException(commLayerWrongAccountEx.Message, commLayerWrongAccountEx.ErrorCode);
                }
                if (layerDataType is CommLayerResponseEx)
                {
                    CommLayerResponseEx commLayerResponseEx = (CommLayerResponseEx)layerDataType;
                    throw new CommLayerClientResponseException(commLayerResponseEx.Message, commLayerResponseEx.ErrorCode);
                }
                else
                {
                    CommLayerException commLayerException = (CommLayerException)layerDataType;
                    throw new CommLayerClientException(commLayerException.Message, CommLayerErrorCodes.ErrorInResponseDataXmlRootExpected);
                }
            }
            else
            {
                return layerDataType;
            }
        }

        /// <summary>
        /// performs the Request to the web-service. 
        /// </summary>
        /// <param name="xmlElem">the Xml-Node which holds all information that has to be transmitted.</param>
        /// <param name="callingMethod">The CallingMethod of the to the commLayer given Transfer-class (e.g. Authenticate)</param>
        /// <returns>The data type that has been transfered from the server-side method.</returns>
        protected ACommunicationLayerDataType PerformRequest(System.Xml.XmlNode xmlElem, string callingMethod)
        {
            // Wraps the single node in a one-element array, so a null node makes the array
            // overload send a VoidCl body.
            XmlNode[] oneElem =  new XmlNode[1];
            oneElem[0] = xmlElem;

            return this.PerformRequest(oneElem, callingMethod);
        }
	}
}
