// STAND-IN: a plain replacement for the biometric verification server (the SOAP service
// VerifySignature of http://pelleren.com/), which can't be had. Biometric comparison is not
// rebuilt: a signer not listed in profiles.txt beside it gives profile_not_ready, an empty or
// undecodable signature gives validation_parameter_error, and a listed signer with a signature of
// at least one stroke gives validation_ok. Usage: mono PellerenServer.exe PORT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Pelleren;

namespace PellerenServer
{
    internal static class Program
    {
        private const string NS = "http://pelleren.com/";
        private const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";

        private static void Main(string[] args)
        {
            string profiles = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profiles.txt");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("PellerenServer listening on port " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                XmlDocument request = new XmlDocument();
                request.Load(context.Request.InputStream);
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("p", NS);
                string signer = request.SelectSingleNode("//p:VerifySignature/p:signerName", ns).InnerText;
                XmlNode signature = request.SelectSingleNode("//p:VerifySignature/p:signatureString", ns);
                string result = Verify(signer, signature == null ? "" : signature.InnerText, profiles);

                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SOAP + "\"><soap:Body>"
                    + "<VerifySignatureResponse xmlns=\"" + NS + "\"><VerifySignatureResult>" + result + "</VerifySignatureResult></VerifySignatureResponse>"
                    + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static string Verify(string signer, string signatureString, string profiles)
        {
            if (!File.ReadAllLines(profiles).Any(line => !line.StartsWith("#") && line.Trim() == signer))
                return "profile_not_ready";
            return Strokes(signatureString) > 0 ? "validation_ok" : "validation_parameter_error";
        }

        /// <summary>The number of pen strokes in the packed samples; 0 when it can't be decoded.</summary>
        private static int Strokes(string signatureString)
        {
            try
            {
                Signature signature = new Signature();
                signature.SignatureString = signatureString;
                Packet[] packets = signature.GetPackets();
                // BitBuffer.Pack gives 16 letters a sample and 6 for the count.
                if (signatureString.Length != 16 * packets.Length + 6) return 0;
                int strokes = 0;
                for (int i = 0; i < packets.Length; i++)
                    if (packets[i].p > 0 && (i == 0 || packets[i - 1].p == 0)) strokes++;
                return strokes;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
