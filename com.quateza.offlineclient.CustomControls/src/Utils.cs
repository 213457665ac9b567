using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace com.quateza.offlineclient.Utils
{
    public static class Utils
    {
        /// <summary>
        /// The common name (CN) of a distinguished name; the whole name when it has none.
        /// </summary>
        public static string GetCommonName(X500DistinguishedName name)
        {
            foreach (string part in name.Decode(X500DistinguishedNameFlags.UseNewLines).Split('\n'))
            {
                string p = part.Trim();
                if (p.StartsWith("CN=")) return p.Substring(3);
            }
            return name.Name;
        }

        /// <summary>
        /// The certificate with that thumbprint from the current user's personal store; null when
        /// there is none.
        /// </summary>
        public static X509Certificate2 GetCertificateFromStore(string thumbprint)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint.Replace(" ", ""), false);
                return found.Count > 0 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// The certificates of a PKCS#7 (.p7b) file in DER form, in their order.
        /// </summary>
        public static X509Certificate2Collection ExtractCertsFromP7B(byte[] p7b)
        {
            SignedCms cms = new SignedCms();
            cms.Decode(p7b);
            return cms.Certificates;
        }
    }
}
