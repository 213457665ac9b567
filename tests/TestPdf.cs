/*
 * Builds the fixtures the signing tests need: PDFs written with iTextSharp, optionally given
 * signature fields through PenPDFLib, RSA keys and certificates made with BouncyCastle, and packed
 * pen samples. MakeWithFields builds on Make, and the MakeCert overloads build on NewKey.
 * StoreCertificate installs a certificate, its key and its trust into the machine-wide locations
 * Mono reads, and its Dispose removes all three again. A test therefore has to dispose it, or the
 * certificate stays in the user's store and the CA folder.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Pelleren;

namespace Tests
{
    /// <summary>PDFs, certificates and pen data made by the tests.</summary>
    internal static class TestPdf
    {
        /// <summary>A PDF with one page per size; texts[i] (x, y, text) are written on page i+1 in Helvetica 12.</summary>
        public static string Make(Rectangle[] sizes, params object[][] texts)
        {
            // Each call gets a new file in the temp folder named by a new GUID, so tests never
            // share a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            Document doc = new Document(sizes[0]);
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                PdfWriter writer = PdfWriter.GetInstance(doc, fs);
                doc.Open();
                for (int i = 0; i < sizes.Length; i++)
                {
                    // SetPageSize only affects the next page, so it must run before NewPage for
                    // page i to get sizes[i].
                    if (i > 0) { doc.SetPageSize(sizes[i]); doc.NewPage(); }
                    PdfContentByte cb = writer.DirectContent;
                    // A 1x1 stroked square at the origin gives every page content, because iText
                    // does not emit a page that nothing was drawn on.
                    cb.Rectangle(0, 0, 1, 1);
                    cb.Stroke();
                    // Pages without a texts entry, or whose entry is null, get only the mark. Each
                    // entry is x, y and text, and the coordinates go through Convert.ToSingle, so
                    // ints and doubles both work.
                    if (texts.Length > i && texts[i] != null)
                    {
                        cb.BeginText();
                        cb.SetFontAndSize(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, false), 12);
                        cb.SetTextMatrix(Convert.ToSingle(texts[i][0]), Convert.ToSingle(texts[i][1]));
                        cb.ShowText((string)texts[i][2]);
                        cb.EndText();
                    }
                }
                // Closing the document inside the using block flushes the PDF before the stream
                // closes.
                doc.Close();
            }
            return file;
        }

        public static string Make(int pages)
        {
            Rectangle[] sizes = new Rectangle[pages];
            // Every page is A4 and has no text.
            for (int i = 0; i < pages; i++) sizes[i] = PageSize.A4;
            return Make(sizes);
        }

        /// <summary>A field's properties: name, signer (none when null), page and box in PDF points.</summary>
        public static PenPDFLib.SigProperty Field(string name, string uid, int page, float y)
        {
            PenPDFLib.SigProperty p = new PenPDFLib.SigProperty();
            p.NAME = name;
            // A null uid leaves UID unset, which gives a field with no signer.
            if (uid != null) p["UID"] = uid;
            p.PAGENUMBER = page;
            // Every box is at x 100, 150 wide and 50 tall; only the bottom y changes, so fields on
            // one page can be kept apart by their y values.
            p.Add("RECT", new System.Drawing.RectangleF(100, y, 150, 50));
            return p;
        }

        /// <summary>A PDF of the given pages with the given fields.</summary>
        public static string MakeWithFields(int pages, params PenPDFLib.SigProperty[] fields)
        {
            // The editor is given the path that Make created, and that same path is returned as
            // the finished file.
            string file = Make(pages);
            new PenPDFLib.PDFEditor(file).AddSigField(new System.Collections.ArrayList(fields));
            return file;
        }

        public static AsymmetricCipherKeyPair NewKey()
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            return gen.GenerateKeyPair();
        }

        /// <summary>A certificate with its private key, signed by the issuer's key (itself when null).</summary>
        public static X509Certificate2 MakeCert(string subject, string issuer, AsymmetricCipherKeyPair key, AsymmetricCipherKeyPair issuerKey)
        {
            X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
            // The serial comes from the current tick count, so certificates made at different
            // moments get different serials.
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            gen.SetSubjectDN(new X509Name(subject));
            gen.SetIssuerDN(new X509Name(issuer));
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(key.Public);
            // The critical BasicConstraints marks the certificate as a CA only when it is
            // self-signed, that is, when issuerKey is null.
            gen.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(issuerKey == null));
            Org.BouncyCastle.X509.X509Certificate cert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (issuerKey ?? key).Private));
            // Packing the certificate and its private key into PKCS#12 and loading that back gives
            // an X509Certificate2 that holds the private key. The same password is used to save
            // and to load.
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("key", new AsymmetricKeyEntry(key.Private), new[] { new X509CertificateEntry(cert) });
            MemoryStream pfx = new MemoryStream();
            store.Save(pfx, "test".ToCharArray(), new SecureRandom());
            return new X509Certificate2(pfx.ToArray(), "test", X509KeyStorageFlags.Exportable);
        }

        public static X509Certificate2 MakeCert(string subject)
        {
            return MakeCert(subject, subject, NewKey(), null);
        }

        /// <summary>Pen data of two strokes, packed as the pad packs it.</summary>
        public static string PenData()
        {
            Packet[] samples = {
                new Packet(100, 100, 255, 1000), new Packet(200, 150, 255, 1010), new Packet(300, 100, 255, 1020), new Packet(300, 100, 0, 1030),
                new Packet(150, 300, 255, 1100), new Packet(250, 300, 255, 1110), new Packet(250, 300, 0, 1120) };
            // BitBuffer.Pack packs the seven samples, in order, into the string form the client
            // reads as pen data.
            return new BitBuffer().Pack(samples);
        }

        /// <summary>
        /// A certificate with its private key in the current user's store, as Mono keeps them
        /// (the key in the key pair container named by the certificate's hash), and trusted by the
        /// system's CA certificates, against which Mono checks validity.
        /// </summary>
        public sealed class StoreCertificate : IDisposable
        {
            public readonly X509Certificate2 Certificate;
            private readonly string trusted;
            private readonly Mono.Security.Cryptography.KeyPairPersistence key;

            public StoreCertificate(string subject)
            {
                // Mono's store hands out only keys its TLS library accepts; a key made by Mono is one.
                System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(2048);
                Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair pair = Org.BouncyCastle.Security.DotNetUtilities.GetRsaKeyPair(rsa);
                // Loading only RawData drops the private key, so the store entry is the public
                // certificate alone.
                Certificate = new X509Certificate2(TestPdf.MakeCert(subject, subject, pair, null).RawData);
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Add(Certificate);
                store.Close();
                System.Security.Cryptography.CspParameters container = new System.Security.Cryptography.CspParameters();
                // Mono finds a certificate's key through the container named by the hex of the
                // certificate hash, so the key is saved under that name.
                container.KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(new Mono.Security.X509.X509Certificate(Certificate.RawData).Hash);
                key = new Mono.Security.Cryptography.KeyPairPersistence(container, rsa.ToXmlString(true));
                key.Save();
                // The thumbprint in the file name keeps certificates from parallel or repeated
                // runs apart. Writing to this folder needs permission to change the system CA set.
                trusted = "/usr/local/share/ca-certificates/soc-test-" + Certificate.Thumbprint + ".crt";
                File.WriteAllText(trusted, "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(Certificate.RawData, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n");
                UpdateTrust();
            }

            private static void UpdateTrust()
            {
                // Rebuilds the system CA bundle from the folder and blocks until the tool has
                // finished.
                System.Diagnostics.Process.Start("update-ca-certificates").WaitForExit();
            }

            public void Dispose()
            {
                // Undoes the constructor in the same order: store entry, key container, CA file,
                // and then the trust rebuild.
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);
                store.Remove(Certificate);
                store.Close();
                key.Remove();
                File.Delete(trusted);
                UpdateTrust();
            }
        }
    }
}
