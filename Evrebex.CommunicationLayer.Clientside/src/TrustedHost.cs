/*
 * Holds one server identity: a host name paired either with an X509 certificate or with a public
 * key string, depending on which constructor is used. Instances are passed as an array to the
 * CommLayerClient constructor, which forwards them to its base class.
 */
using System;

using System.Security.Cryptography.X509Certificates;
namespace Evrebex.CommunicationLayer.Clientside
{
    public class TrustedHost
    {
        private X509Certificate _sslCertificate = null;
        private String _hostname = String.Empty;
        private String _sslCertificatePublicKeyStr = String.Empty;

        public TrustedHost(X509Certificate sslCertificate, String hostname)
        {
            // SslCertificatePublicKeyStr stays at String.Empty with this constructor.
            _sslCertificate = sslCertificate;
            _hostname = hostname;
        }

        public TrustedHost(String sslCertificatePublicKeyStr, String hostname)
        {
            // SslCertificate stays null with this constructor.
            _sslCertificatePublicKeyStr = sslCertificatePublicKeyStr;
            _hostname = hostname;
        }

        public X509Certificate SslCertificate
        {
            get { return _sslCertificate; }
            // The public setters let both forms be filled on one instance after construction.
            set { this._sslCertificate = value; }
        }

        public String Hostname
        {
            get { return _hostname; }
            set { this._hostname = value; }
        }

        public String SslCertificatePublicKeyStr
        {
            get { return _sslCertificatePublicKeyStr; }
            set { this._sslCertificatePublicKeyStr = value; }
        }
    }
}
