/*
 * Decides whether a server's TLS certificate is accepted for a connection. Hosts given to the
 * constructor are kept in a list, and on the first check three built-in hosts with fixed public
 * keys are appended after them. For a host found in the list, the certificate is accepted only if
 * its public key matches the stored one, whatever the platform's own verdict. Any other host is
 * accepted only when the platform reported no certificate problem. ACommunicationLayerClientSide
 * installs a new instance of this policy before each request.
 */
using System;
using System.Collections;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Evrebex.CommunicationLayer.Clientside
{
    public class CertificatePolicy : ICertificatePolicy
    {
        /// <summary>
        /// Holds TrustedHost entries. Constructor entries come first, so they are matched before
        /// built-in entries with the same hostname.
        /// </summary>
        private ArrayList _trustedHosts = new ArrayList();
        /// <summary>
        /// Ensures the built-in hosts are appended only once per instance, on the first
        /// CheckValidationResult call.
        /// </summary>
        private bool _builtInHostsAdded = false;
        
        public CertificatePolicy ()
        {

        }

        public CertificatePolicy(TrustedHost[] trustedHosts)
        {
            if (trustedHosts != null)
            {
                for (int i = 0; i < trustedHosts.Length; i++)
                {
                    _trustedHosts.Add(trustedHosts[i]);
                }
            }
        }

        /// <summary>
        /// certificateProblem is the platform's error code for the certificate, and it is zero when
        /// no problem was found.
        /// </summary>
        public bool  CheckValidationResult  ( ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem  )
        {
            string hostname_ = srvPoint.Address.Host;
            // Lower-cased so it compares with stored key strings regardless of case;
            // GetPublicKeyString gives hex digits without separators.
            string remoteCertificatePublicKeyStr_ = certificate.GetPublicKeyString().ToLower();

            // Very bad hack but should be safer than nothing ;-(
            if (!_builtInHostsAdded)
            {
                // The built-in key strings are written as spaced hex bytes; the spaces are
                // stripped when they are compared below.
                string firstServerHostName = "server1.example";
                string firstServerPublicKeyString = "30 81 89 02 81 81 00 ab 14 de 6a 43 29 d6 71 cf 83 10 e6 4b c6 3b e6 ac 6e a8 ef bb 82 14 4a 85 8b 2d 51 e0 06 ee 46 f3 e8 cd f2 a6 cb c4 8c b4 a2 13 db ac c1 f0 e8 35 aa ff 98 a3 45 1a 2e 4b f6 84 8e 31 59 89 18 fe 43 ca 21 f5 59 7b e6 20 57 ae fc ce 64 22 db 7c a6 a3 47 ae d3 f9 e2 7b b3 5b d7 62 0c d6 d1 c4 b1 de 59 4c 58 2b 07 8e 90 3d 5a a6 5e c3 e0 9b bc 07 ef 74 bc 5b 71 a8 0a 51 06 e0 e4 e2 ad 02 03 01 00 01"; 
                TrustedHost th1_ = new TrustedHost(firstServerPublicKeyString, firstServerHostName);
                _trustedHosts.Add(th1_);
                
                string secondServerHostName = "server1.us.example";
                string secondServerPublicKeyString = "30 82 01 0a 02 82 01 01 00 e2 63 98 78 71 b2 f4 2b 4c 53 02 9c 6e d1 3c ad 6b 4b d0 9b 6a c5 95 63 f2 69 d5 5f d5 dd 90 a9 65 bc 85 8a bb 7d 0e 13 c0 22 19 56 27 12 13 bd e4 65 2d d0 79 bf ce 40 57 6b 9c 36 96 4e 16 99 1c 90 50 53 62 15 a9 dd 74 3e d2 10 33 74 38 64 9f 52 81 60 bb 3f bb 9c d7 1e 1a 80 c1 2d b5 b8 57 e8 18 39 bc fd 86 a1 61 d2 ac a6 99 2b b0 eb 1a b3 0a 63 f2 98 72 f2 64 22 5c 54 89 bb 72 56 8e f4 0f aa 44 50 8b a6 a1 69 69 5c 56 06 27 b8 96 59 e6 9c 41 bf 0b 38 cf b9 fa 78 64 99 51 d4 ba f5 63 1c 39 c0 8d b3 08 f7 aa a2 8d a1 01 30 9b 6d 46 07 0d ec 8b 49 2e 0f 39 d8 0e d6 3e c4 c8 79 56 7a f7 05 65 74 21 9d 3d e7 6e de 3b 59 1a 87 ae e7 83 91 66 45 44 4f 32 9c 7b ef 2d 95 37 39 a9 6d 0e e7 c7 a6 46 32 fd 67 99 0b f7 8a f8 3a de c8 c9 65 90 8f f9 38 28 0c 02 e4 ce 6f 02 03 01 00 01";
                TrustedHost th2_ = new TrustedHost(secondServerPublicKeyString, secondServerHostName);
                _trustedHosts.Add(th2_);
                
                string thirdServerHostName = "server1.za.example";
                string thirdServerPublicKeyString = "30 82 01 0a 02 82 01 01 00 b4 fb fc 3d fe ce 98 f2 35 f7 31 f6 f1 63 0c ca ba f3 15 2e 5e bf 44 a2 69 76 8b 5b 15 1e 06 53 34 9c f1 1c b2 5f d6 b9 27 dc 68 e0 79 62 bc 15 2e 3f f0 ee fc 2a 64 2b 95 3e 30 de 1e 5d 73 6d 99 bb c6 c8 b0 85 51 17 77 1c 06 83 51 82 2c d5 91 33 40 38 40 52 5a 4a f5 6b 8c 4d 37 c7 2a c1 bb 7f 5f 47 d3 e2 ad 74 cd f2 a6 84 aa f7 92 be 61 7f d8 84 1b d4 44 60 d9 01 9c 89 10 9f a1 00 9f 94 09 ac 03 f0 46 0d a7 ec 7c bb 63 da 04 35 2a 6a 94 32 29 49 de 86 cd 09 36 f3 fc 98 89 46 0f d4 37 33 d2 12 2a 49 cc 6a 70 fd 48 60 dc 91 46 f8 e5 8c a7 47 f7 a9 8c e3 4c 61 8d 79 fe 08 c6 a4 b3 4e 38 f2 db ed d0 d2 47 10 5f 8e ab 2b 45 72 8e 33 ed 9d 8a 04 b3 1b 8e bc 14 a2 1c a4 bc 11 81 91 73 49 68 bb 0c 4c de dd 6f b4 40 bf 37 03 8d 8a 8a 32 40 9c f4 a7 6e 4a 69 ab 4d d3 02 03 01 00 01";
                TrustedHost th3_ = new TrustedHost(thirdServerPublicKeyString, thirdServerHostName);
                _trustedHosts.Add(th3_);

                _builtInHostsAdded = true;
            }
	
            bool isTrusted = false;
            bool equals = false;
            if (_trustedHosts != null)
            {
                // Stops at the first entry whose hostname matches case-insensitively, so later
                // entries for the same host are never consulted.
                for (int i = 0; i < _trustedHosts.Count && !isTrusted; i++)
                {
                    TrustedHost trustedHost = (TrustedHost)_trustedHosts[i];
                    if (trustedHost != null && hostname_ != null && trustedHost.Hostname != null &&
                        hostname_.ToLower().Equals(trustedHost.Hostname.ToLower()))
                    {
                        isTrusted = true;
                        string trustedHostPublicKeyStr = string.Empty;
                        // A stored certificate is preferred over a key string. An entry with
                        // neither leaves the expected key as string.Empty, and the remote key is
                        // compared with that.
                        if (trustedHost.SslCertificate != null)
                        {
                            trustedHostPublicKeyStr = trustedHost.SslCertificate.GetPublicKeyString().ToLower() ;
                        }
                        else if (trustedHost.SslCertificatePublicKeyStr != null)
                        {
                            // Spaces are removed so that a spaced form such as "30 81 89" compares
                            // as "308189".
                            trustedHostPublicKeyStr = trustedHost.SslCertificatePublicKeyStr.ToLower().Replace(" ", "");

                        }
                        equals = remoteCertificatePublicKeyStr_.Equals(trustedHostPublicKeyStr );
                    }
                }

            }
            // A listed host is decided by the key match alone, even if the platform reported a
            // problem with the certificate.
            if (isTrusted)
            {
                return equals;
            }

            // Unlisted hosts fall back to the platform's verdict and are accepted only when no
            // problem was reported.
            if (certificateProblem == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
