/*
 * Exercises the PDF side on files built by TestPdf. PDFEditor writes, removes and clears signature
 * fields, and PenPDFReader reads them back. PDFSigner signs with pen data and, optionally, a
 * certificate; Signature turns packed pen data into PDF path operators; PDFSigParser finds sig
 * markers; CertManager looks up certificates in the store. Field makes a SigProperty with page,
 * rectangle, UID, description and SM, and PenSigner sets the pen data, the certificate it is
 * encrypted for and its drawn appearance. Results are checked with iTextSharp's AcroFields, and
 * the encrypted pen data is opened with BouncyCastle and the test's own key.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using PenPDFLib;
using Pelleren;
using Xunit;

namespace Tests
{
    public class PdfTests
    {
        private static SigProperty Field(string name, int page, RectangleF rect, string uid)
        {
            SigProperty p = new SigProperty();
            p.NAME = name;
            p.PAGENUMBER = page;
            p.Add("RECT", rect);
            p.Add("UID", uid);
            p.FD = "Description of " + name;
            p.Add("SM", "Tablet");
            return p;
        }

        /// <summary>
        /// The pen data is encrypted for bioCert, and Decrypt below opens it with the matching
        /// private key. The appearance is the pen stroke drawn into a box 50 high and 150 wide.
        /// </summary>
        private static PDFSigner PenSigner(string file, X509Certificate2 bioCert)
        {
            PDFSigner signer = new PDFSigner(file);
            signer.EncryptedSig = TestPdf.PenData();
            signer.EncryptedCert = bioCert;
            signer.PellerenSignature = new Signature { SignatureString = signer.EncryptedSig }.GetPDFStream(0, 0, 50, 150, 0, 0);
            signer.SignerName = "Alice";
            return signer;
        }

        [Fact]
        public void EditorAddsRemovesAndClearsFieldsThatTheReaderLists()
        {
            string file = TestPdf.Make(2);
            // An empty list adds nothing, and the reader then finds no field.
            new PDFEditor(file).AddSigField(new ArrayList());
            Assert.Equal(0, new PenPDFReader(file).SigFieldsCollection.Count);

            PDFEditor editor = new PDFEditor(file);
            editor.AddSigField(new ArrayList { Field("F1", 1, new RectangleF(100, 200, 150, 50), "Alice"), Field("F2", 2, new RectangleF(50, 60, 120, 40), "Bob") });
            PenPDFReader reader = new PenPDFReader(file);
            Assert.Equal(2, reader.PageCount);
            Assert.Equal(2, reader.BlankSignatures.Count);
            SigProperty f2 = (SigProperty)reader.SigFieldsCollection["F2"];
            Assert.Equal(2, f2.PAGENUMBER);
            // A new field reads back unsigned, stored as the text "False".
            Assert.Equal("False", f2["SIGNED"]);
            Assert.Equal(new RectangleF(50, 60, 120, 40), (RectangleF)f2["RECT"]);
            Assert.Equal("Bob", f2["UID"]);
            Assert.Equal("Description of F2", f2.FD);
            Assert.Equal("Tablet", f2["SM"]);

            editor.RemoveSigField("F2");
            Assert.Null(new PenPDFReader(file).SigFieldsCollection["F2"]);

            Assert.True(PenSigner(file, TestPdf.MakeCert("CN=Bio")).sign("F1"));
            Assert.Equal("True", ((SigProperty)new PenPDFReader(file).SigFieldsCollection["F1"])["SIGNED"]);
            // Clearing keeps the field, now blank, with its UID, and removes the signature.
            editor.ClearSignature("F1");
            reader = new PenPDFReader(file);
            Assert.Equal(1, reader.BlankSignatures.Count);
            Assert.Equal(0, reader.SignedSignatures.Count);
            Assert.Equal("Alice", ((SigProperty)reader.SigFieldsCollection["F1"])["UID"]);

            // On pages turned by 90, 180 and 270 degrees a field's box reads back as it was placed on the shown page.
            string turned = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            PdfReader pages = new PdfReader(TestPdf.Make(3));
            using (FileStream fs = new FileStream(turned, FileMode.Create))
            {
                PdfStamper stamper = new PdfStamper(pages, fs);
                // Pages 1, 2 and 3 get Rotate 90, 180 and 270, and the result is written to a new
                // file.
                for (int i = 1; i <= 3; i++) pages.GetPageN(i).Put(PdfName.Rotate, new PdfNumber(90 * i));
                stamper.Close();
            }
            RectangleF box = new RectangleF(100, 200, 150, 50);
            // The same box goes on each turned page, so the reader must undo each page's turn for
            // the box to read back unchanged.
            new PDFEditor(turned).AddSigField(new ArrayList { Field("R1", 1, box, "Alice"), Field("R2", 2, box, "Alice"), Field("R3", 3, box, "Alice") });
            SigCollection shown = new PenPDFReader(turned).SigFieldsCollection;
            foreach (string name in new[] { "R1", "R2", "R3" })
                Assert.Equal(box, (RectangleF)((SigProperty)shown[name])["RECT"]);
        }

        [Fact]
        public void SignerSignsExistingAndNewFieldsWithAndWithoutCertificate()
        {
            AsymmetricCipherKeyPair bioKey = TestPdf.NewKey();
            // A self-signed certificate over a key the test keeps, so Decrypt can open the pen
            // data later.
            X509Certificate2 bioCert = TestPdf.MakeCert("CN=Bio", "CN=Bio", bioKey, null);
            X509Certificate2 signCert = TestPdf.MakeCert("CN=Alice Signer");
            string file = TestPdf.Make(1);
            new PDFEditor(file).AddSigField(new ArrayList { Field("Existing", 1, new RectangleF(100, 500, 150, 50), "Alice") });

            PDFSigner signer = PenSigner(file, bioCert);
            // With Cert set, the signature is made with that certificate, and the encrypted pen
            // data goes into the dictionary's PEN_DATA entry.
            signer.Cert = signCert;
            signer.Reason = "approved";
            signer.ReasonLabel = "Reason";
            signer.TextDirection = PDFSigner.eTextDirection.RIGHT_TO_LEFT;
            Assert.True(signer.sign("Existing"));
            // Given a SigProperty, sign creates the field and signs it in one step.
            Assert.True(signer.sign(Field("New", 1, new RectangleF(100, 300, 150, 50), "Alice")));
            // A name with no field returns false.
            Assert.False(signer.sign("NoSuchField"));

            PenPDFReader reader = new PenPDFReader(file);
            Assert.Equal(2, reader.SignedSignatures.Count);
            Assert.Equal("Alice", ((SigProperty)reader.SigFieldsCollection["New"])["UID"]);

            PdfReader pdf = new PdfReader(file);
            AcroFields fields = pdf.AcroFields;
            PdfPkcs7 pkcs7 = fields.VerifySignature("Existing");
            Assert.True(pkcs7.Verify());
            Assert.Contains("Alice Signer", pkcs7.SigningCertificate.SubjectDN.ToString());
            // New was the last field signed so far, and its signature covers the whole file as it
            // then stood.
            Assert.True(fields.SignatureCoversWholeDocument("New"));
            byte[] penData = fields.GetSignatureDictionary("New").GetAsString(PDFSigner.PEN_DATA).GetOriginalBytes();
            Assert.Equal(TestPdf.PenData(), Decrypt(penData, bioKey));
            pdf.Close();

            PDFSigner noCert = PenSigner(file, bioCert);
            // Without Cert, the encrypted pen data itself becomes the signature's Contents.
            Assert.True(noCert.sign(Field("PenOnly", 1, new RectangleF(100, 100, 150, 50), "Bob")));
            pdf = new PdfReader(file);
            byte[] contents = pdf.AcroFields.GetSignatureDictionary("PenOnly").GetAsString(PdfName.Contents).GetOriginalBytes();
            Assert.Equal(TestPdf.PenData(), Decrypt(contents, bioKey));
            pdf.Close();
            Assert.Equal(3, new PenPDFReader(file).SignedSignatures.Count);
        }

        /// <summary>
        /// Returns the content of the first recipient, opened with the private key and read as
        /// UTF-8, or null when there are no recipients.
        /// </summary>
        private static string Decrypt(byte[] enveloped, AsymmetricCipherKeyPair key)
        {
            // The signature's contents are padded with zeros: read the first ASN.1 object only.
            CmsEnvelopedData env = new CmsEnvelopedData(Org.BouncyCastle.Asn1.Cms.ContentInfo.GetInstance(new Org.BouncyCastle.Asn1.Asn1InputStream(enveloped).ReadObject()));
            foreach (RecipientInformation r in env.GetRecipientInfos().GetRecipients())
                return System.Text.Encoding.UTF8.GetString(r.GetContent(key.Private));
            return null;
        }

        [Fact]
        public void SignatureDrawsItsStrokesWithinTheBox()
        {
            Signature sig = new Signature();
            sig.SignatureString = TestPdf.PenData();
            string ops = sig.GetPDFStream(0, 0, 50, 150, 0, 0);
            // Each point is written as "x y m" to start a stroke or "x y l" to continue one; five
            // points with two m give two strokes.
            MatchCollection points = Regex.Matches(ops, @"([\d.]+) ([\d.]+) ([ml])\n");
            Assert.Equal(5, points.Count);
            Assert.Equal(2, Regex.Matches(ops, " m\n").Count);
            foreach (Match m in points)
            {
                float x = float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
                float y = float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                Assert.InRange(x, 0, 150);
                Assert.InRange(y, 0, 50);
            }
            // The pad's y axis points down: the first stroke (pad y 100..150) lies above the second (pad y 300).
            Assert.True(float.Parse(points[0].Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture) > float.Parse(points[3].Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));

            // A long signature is packed whole, and the same buffer packs it alike a second time.
            Packet[] many = new Packet[1300];
            // 1300 packets, more than the short pen data, to check that a long signature is packed
            // without losing any.
            for (int i = 0; i < many.Length; i++) many[i] = new Packet(i, i % 7, 255, i);
            BitBuffer buffer = new BitBuffer();
            sig.SignatureString = buffer.Pack(many);
            Assert.Equal(1300, sig.GetPackets().Length);
            // Packing again with the same buffer gives an equal string, so nothing left from the
            // first pack changes the second.
            Assert.Equal(sig.SignatureString, buffer.Pack(many));
        }

        [Fact]
        public void SigParserFindsSigStringsOnTheirPages()
        {
            // Two A4 pages: the first shows a marker naming a signer at (72, 700), the second
            // shows an empty marker at (200, 100).
            string file = TestPdf.Make(new[] { iTextSharp.text.PageSize.A4, iTextSharp.text.PageSize.A4 },
                new object[] { 72, 700, "Sign here: `sig:Alice`" }, new object[] { 200, 100, "`sig:`" });
            byte[] before = File.ReadAllBytes(file);
            ArrayList found = new PDFSigParser.PDFSigParser(file).Parse();
            Assert.Equal(2, found.Count);
            SigProperty first = (SigProperty)found[0];
            Assert.Equal(1, first["PAGENUMBER"]);
            // The marker starts after "Sign here: ", so its x is 72 plus that text's width at 12
            // pt in Helvetica with WinAnsi encoding.
            float expectedX = 72 + iTextSharp.text.pdf.BaseFont.CreateFont(iTextSharp.text.pdf.BaseFont.HELVETICA, iTextSharp.text.pdf.BaseFont.WINANSI, false).GetWidthPoint("Sign here: ", 12);
            Assert.Equal(expectedX, (float)first["LLX"], 1);
            Assert.Equal(700f, (float)first["LLY"], 1);
            Assert.Equal("Alice", first["UID"]);
            SigProperty second = (SigProperty)found[1];
            Assert.Equal(2, second["PAGENUMBER"]);
            Assert.Equal(200f, (float)second["LLX"], 1);
            // An empty marker gives a field with no UID entry.
            Assert.False(second.Contains("UID"));
            // Parsing only reads; the file's bytes are unchanged.
            Assert.Equal(before, File.ReadAllBytes(file));
        }

        [Fact]
        public void CertManagerFindsACertificateBySubjectAndIssuer()
        {
            // A random suffix keeps these names unique in the certificate store across runs.
            string carol = "Carol " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // Self-signed, so the issuer is the subject: "Carol … Alpha" and "Carol … Beta" both match Carol.
            using (TestPdf.StoreCertificate alpha = new TestPdf.StoreCertificate("CN=" + carol + " Alpha"))
            using (TestPdf.StoreCertificate beta = new TestPdf.StoreCertificate("CN=" + carol + " Beta"))
            {
                // The first argument matches both certificates, so the second picks one of them; a
                // name that matches none gives null.
                Assert.Equal(beta.Certificate.Thumbprint, new CertManager().GetCertificate(carol, "Beta").Thumbprint);
                Assert.Equal(alpha.Certificate.Thumbprint, new CertManager().GetCertificate(carol, "Alpha").Thumbprint);
                Assert.Null(new CertManager().GetCertificate("Nobody " + carol, ""));
            }
        }
    }
}
