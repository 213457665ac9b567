/*
 * Runs the client's signing flows end to end against generated PDFs and then reads the saved file
 * back to check the result. Each test makes a PDF with TestPdf, opens it in MainForm through
 * ClientHarness, and installs an Answerer whose callback fills in and closes each dialog the
 * client opens. Menu clicks and synthetic double-clicks drive the client, and WaitUntilIdle or
 * Pump lets the queued work finish. The file is then checked with PenPDFReader for signing state,
 * with iTextSharp for appearance streams and signature dictionaries, and with BouncyCastle for the
 * enveloped pen data. The FontPath setting and the windir variable are process-wide state that
 * every test shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using com.quateza.offlineclient;
using com.quateza.offlineclient.CustomControls;
using iTextSharp.text.pdf;
using Org.BouncyCastle.Cms;
using PenPDFLib;
using Xunit;

namespace Tests
{
    public class SigningTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs before every test and
        /// resets the font setting even if an earlier test changed it.
        /// </summary>
        public SigningTests()
        {
            // The signature font comes from the Windows folder: the build's stand-in holds ARIAL.TTF.
            Environment.SetEnvironmentVariable("windir", Path.GetFullPath(Path.Combine(TestUtil.BinDir, "../../../stubs/out/Windows")));
            // As the program's config has it: no font of its own.
            FontPath("");
        }

        /// <summary>
        /// Reaches the client's settings type by name through reflection and writes FontPath into
        /// its Default instance. This is the same object the client reads when it signs, so the
        /// value has to be set before the signing step runs.
        /// </summary>
        private static void FontPath(string path)
        {
            ((System.Configuration.ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("com.quateza.offlineclient.Properties.Settings").GetProperty("Default").GetValue(null))["FontPath"] = path;
        }

        private static SignatureFieldsTreeView Tree(MainForm form)
        {
            return ClientHarness.Part<SignatureFieldsTreeView>(form, "signatureTreeView");
        }

        private static bool IsSigned(string file, string field)
        {
            // The collection is keyed by field name; a field that is missing gives null and counts
            // as unsigned. "SIGNED" is stored as the string "True", not as a bool.
            SigProperty p = (SigProperty)new PenPDFReader(file).SigFieldsCollection[field];
            return p != null && (string)p["SIGNED"] == "True";
        }

        /// <summary>The content of the field's appearance and of the forms it draws.</summary>
        private static string Appearance(string file, string field)
        {
            // Follows the field's first widget to /AP and then its normal /N appearance stream,
            // then collects that stream and every form it draws as one ASCII string.
            PdfReader reader = new PdfReader(file);
            StringBuilder text = new StringBuilder();
            Collect(reader, (PrStream)PdfReader.GetPdfObject(reader.AcroFields.GetFieldItem(field).GetMerged(0).GetAsDict(PdfName.Ap).Get(PdfName.N)), text);
            reader.Close();
            return text.ToString();
        }

        private static void Collect(PdfReader reader, PrStream stream, StringBuilder text)
        {
            // Appends the stream's decoded bytes first and then descends depth-first into each
            // XObject in its resources. A stream with no /Resources or no /XObject ends the
            // recursion.
            text.Append(Encoding.ASCII.GetString(PdfReader.GetStreamBytes(stream)));
            PdfDictionary resources = stream.GetAsDict(PdfName.Resources);
            PdfDictionary forms = resources == null ? null : resources.GetAsDict(PdfName.Xobject);
            if (forms == null) return;
            foreach (PdfName name in forms.Keys)
                Collect(reader, (PrStream)PdfReader.GetPdfObject(forms.Get(name)), text);
        }

        private static void DoubleClick(Control c, Point at)
        {
            // OnMouseDoubleClick is protected, so it is called through reflection with a
            // left-button, two-click event at the given client point. This runs the control's
            // handler without real input.
            typeof(Control).GetMethod("OnMouseDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 2, at.X, at.Y, 0) });
        }

        [Fact]
        public void SignsAFieldWithThePad()
        {
            string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", "Alice", 1, 600));
            MainForm form = ClientHarness.Start(file, false, null);
            // The configured font sets the signature's text.
            FontPath("/usr/share/fonts/truetype/liberation/LiberationSerif-Regular.ttf");
            SignatureFieldsTreeView tree = Tree(form);
            // The same answer applies to every dialog that opens while this block runs: draw pen
            // strokes, then press OK.
            using (new ClientHarness.Answerer(f => { ClientHarness.DrawSignature(f); ClientHarness.Click(ClientHarness.Button(f, "OK")); return true; }))
            {
                // Nodes[0] is the field node under the signer node, so exactly one field is
                // selected.
                tree.SelectedNodes.Add(tree.GetNodeBySignerName("Alice").Nodes[0]);
                tree.SignMenuItem.PerformClick();
                ClientHarness.WaitUntilIdle(form);
            }
            // Resetting here keeps the font out of the later assertions and matches the program's
            // default of no font.
            FontPath("");
            Assert.True(IsSigned(file, "F1"));
            // The font's name showing up in the raw PDF bytes shows that the configured font, not
            // the Windows Arial, was used for the signature text.
            Assert.Contains("LiberationSerif", Encoding.ASCII.GetString(File.ReadAllBytes(file)));
            string appearance = Appearance(file, "F1");
            // " l\n" is the PDF line-to operator, so its presence means the drawn strokes were
            // rendered into the appearance.
            Assert.Contains(" l\n", appearance);
            Assert.DoesNotContain("Signature Not Verified", appearance);

            // The pen data is enveloped for the biometric storage certificate ([1] of the .p7b).
            PdfReader reader = new PdfReader(file);
            // GetOriginalBytes gives the raw /Contents bytes without string decoding; these are
            // parsed as a CMS ContentInfo.
            byte[] contents = reader.AcroFields.GetSignatureDictionary("F1").GetAsString(PdfName.Contents).GetOriginalBytes();
            reader.Close();
            CmsEnvelopedData env = new CmsEnvelopedData(Org.BouncyCastle.Asn1.Cms.ContentInfo.GetInstance(new Org.BouncyCastle.Asn1.Asn1InputStream(contents).ReadObject()));
            X509Certificate2 storage = LoadStorageCertificate();
            // Every recipient of the envelope must match the storage certificate, so a recipient
            // for any other key makes the test fail.
            foreach (RecipientInformation r in env.GetRecipientInfos().GetRecipients())
                Assert.True(r.RecipientID.Match(new Org.BouncyCastle.X509.X509Certificate(storage.RawData)));
            form.Dispose();
        }

        private static X509Certificate2 LoadStorageCertificate()
        {
            // The .p7b is read from the client project's resources, three folders above the test
            // binaries.
            string p7b = Path.GetFullPath(Path.Combine(TestUtil.BinDir, "../../../com.quateza.offlineclient/Resources/biometric_storage.p7b"));
            // Index 1 picks the second certificate in the bundle; index 0 is not the storage one.
            return com.quateza.offlineclient.Utils.Utils.ExtractCertsFromP7B(File.ReadAllBytes(p7b))[1];
        }

        [Fact]
        public void SignsAllSelectedFieldsWithOneSignature()
        {
            // Two fields belong to Alice and one to Bob, so selecting Alice's node should cover F1
            // and F2 and leave F3 alone.
            string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", "Alice", 1, 600), TestPdf.Field("F2", "Alice", 1, 400), TestPdf.Field("F3", "Bob", 1, 200));
            MainForm form = ClientHarness.Start(file, false, null);
            SignatureFieldsTreeView tree = Tree(form);
            int dialogs = 0;
            // Counts how many times the sign dialog opens; one dialog for two fields shows that a
            // single drawn signature is applied to both.
            using (new ClientHarness.Answerer(f => { dialogs++; ClientHarness.DrawSignature(f); ClientHarness.Click(ClientHarness.Button(f, "OK")); return true; }))
            {
                // The signer node itself is selected, not one of its field nodes.
                tree.SelectedNodes.Add(tree.GetNodeBySignerName("Alice"));
                tree.SignMenuItem.PerformClick();
                ClientHarness.WaitUntilIdle(form);
            }
            Assert.Equal(1, dialogs);
            Assert.True(IsSigned(file, "F1"));
            Assert.True(IsSigned(file, "F2"));
            Assert.False(IsSigned(file, "F3"));
            form.Dispose();
        }

        [Fact]
        public void ReadOnlyFilesAreNotSigned()
        {
            string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", "Alice", 1, 600));
            // The read-only attribute is set before the form opens, so the client sees it when it
            // loads the file and marks the title.
            File.SetAttributes(file, FileAttributes.ReadOnly);
            MainForm form = ClientHarness.Start(file, false, null);
            Assert.Contains("[read-only]", form.Text);
            SignatureFieldsTreeView tree = Tree(form);
            // Any dialog is closed with OK; Seen records what each dialog showed, and the
            // assertion below reads it.
            using (ClientHarness.Answerer answers = new ClientHarness.Answerer(f => { f.DialogResult = DialogResult.OK; return true; }))
            {
                // Signing from the tree is switched off; a double-click on the field asks to sign it.
                tree.SelectedNodes.Add(tree.GetNodeBySignerName("Alice").Nodes[0]);
                Assert.False(tree.SignMenuItem.Enabled);
                PDFPageControl page = ClientHarness.Part<PDFControl>(form, "pdfControl").GetPageControl(0);
                // The field node's Tag holds its SigFieldDetails; together with the page's current
                // scale factors this gives the field box in client pixels.
                Rectangle box = page.GetSigboxClientRectangle(page.XFactor, page.YFactor, (com.quateza.offlineclient.DataTypes.SigFieldDetails)tree.GetNodeBySignerName("Alice").Nodes[0].Tag);
                // Aiming at the centre of the box makes the double-click land inside the field at
                // any zoom.
                DoubleClick(page, new Point(box.X + box.Width / 2, box.Y + box.Height / 2));
                ClientHarness.Pump(300);
                // Exactly one dialog must have appeared, and its text is the refusal message, not
                // a sign dialog.
                Assert.StartsWith(": The document cannot be signed.", Assert.Single(answers.Seen));
            }
            // The attribute is cleared again so that the checks after this point, and the
            // temporary file's cleanup, can still open the file.
            File.SetAttributes(file, FileAttributes.Normal);
            Assert.False(IsSigned(file, "F1"));
            form.Dispose();
        }

        [Fact]
        public void SignNowPlacesAFieldThatADoubleClickSigns()
        {
            string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", "Alice", 1, 600));
            MainForm form = ClientHarness.Start(file, false, null);
            using (new ClientHarness.Answerer(f =>
            {
                ClientHarness.Find<TextBox>(f, "textBoxSigner").Text = "Walk-in";
                ClientHarness.DrawSignature(f);
                ClientHarness.Click(ClientHarness.Button(f, "OK"));
                return true;
            }))
            {
                // btnSignNow places a RectTracker on the PDF view, and double-clicking the tracker
                // signs the placed box.
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnSignNow"));
                RectTracker tracker = ClientHarness.Find<RectTracker>(ClientHarness.Part<PDFControl>(form, "pdfControl"), null);
                // The tracker takes a double-click only where the pointer is.
                Cursor.Position = tracker.PointToScreen(new Point(5, 5));
                ClientHarness.Pump(100);
                DoubleClick(tracker, new Point(5, 5));
                ClientHarness.WaitUntilIdle(form);
            }
            PenPDFReader reader = new PenPDFReader(file);
            // The new field is added next to the original F1, so the file ends up with two fields,
            // and only the new one is signed.
            Assert.Equal(2, reader.SignedSignatures.Count + reader.BlankSignatures.Count);
            Assert.Single(reader.SignedSignatures);
            SigProperty signed = (SigProperty)reader.SigFieldsCollection[(string)reader.SignedSignatures[0]];
            // The UID of the signed field comes from the name typed into textBoxSigner, not from
            // any existing field.
            Assert.Equal("Walk-in", signed["UID"]);
            form.Dispose();
        }

        [Fact]
        public void AuthenticationAsksTheVerificationServer()
        {
            int port;
            System.Diagnostics.Process server = TestUtil.StartServer("PellerenServer", "PellerenServer.exe", out port);
            // A null uid gives a field with no signer, so the name typed into the dialog decides
            // who is checked against the server.
            string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", null, 1, 600));
            MainForm form = ClientHarness.Start(file, false, c => c.biometricServerURL = "http://127.0.0.1:" + port + "/");
            SignatureFieldsTreeView tree = Tree(form);
            // Nodes[0].Nodes[0] is the only field, under whatever node the client groups
            // signer-less fields into.
            tree.SelectedNodes.Add(tree.Nodes[0].Nodes[0]);
            List<string> results = new List<string>();
            try
            {
                using (new ClientHarness.Answerer(f =>
                {
                    ClientHarness.Find<CheckBox>(f, "checkBoxAuthenticate").Checked = true;
                    // The first dialog uses Alice and every later one uses Bob: run 1 gives Alice
                    // with the server up, run 2 Bob with the server up, run 3 Bob with the server
                    // killed.
                    ClientHarness.Find<TextBox>(f, "textBoxSigner").Text = results.Count == 0 ? "Alice" : "Bob";
                    ClientHarness.DrawSignature(f);
                    // Records the server's verdict together with whether OK is enabled, read
                    // before the dialog closes.
                    results.Add(ClientHarness.Find<Label>(f, "labelPellerenMessage").Text + " | OK " + ClientHarness.Button(f, "OK").Enabled);
                    // Each dialog is cancelled, so nothing is ever signed and F1 stays blank.
                    ClientHarness.Click(ClientHarness.Button(f, "Cancel"));
                    return true;
                }))
                {
                    tree.SignMenuItem.PerformClick();
                    tree.SignMenuItem.PerformClick();
                    // WaitForExit makes sure the port is closed before the third attempt, so the
                    // client gets the unavailable case.
                    server.Kill();
                    server.WaitForExit();
                    tree.SignMenuItem.PerformClick();
                    ClientHarness.Pump(200);
                }
            }
            finally
            {
                // Stops the server process if an assertion or exception left it running.
                if (!server.HasExited) server.Kill();
            }
            Assert.Equal(new[] {
                "The signature was verified. | OK True",
                "This signer has no signature profile yet. Please enrol first. | OK False",
                "The verification server is not available. | OK False" }, results.ToArray());
            Assert.False(IsSigned(file, "F1"));
            form.Dispose();
        }

        /// <summary>Picks the method in the sign dialog and, from its certificate list, the certificate.</summary>
        private static void ChooseCertificate(Form f, string thumbprint)
        {
            ListView list = ClientHarness.Find<ListView>(f, "listView");
            // The certificate list fills in after the dialog opens, so this waits until there are
            // items before selecting.
            Assert.True(ClientHarness.WaitFor(() => list.Items.Count > 0));
            // Selects only the item whose tag carries the given thumbprint and deselects all the
            // others.
            foreach (ListViewItem item in list.Items)
                item.Selected = ((X509Certificate2)item.Tag).Thumbprint == thumbprint;
        }

        private static void ChooseMethod(Form f, string method)
        {
            ComboBox methods = ClientHarness.Find<ComboBox>(f, "comboBoxMethod");
            // Matches on ToString; if no item matches, the selection is left as it was.
            foreach (object item in methods.Items)
                if (item.ToString() == method) methods.SelectedItem = item;
        }

        [Fact]
        public void SignsWithACertificateAndWithTabletAndCertificate()
        {
            // A random suffix makes the subject unique, so a certificate left over from an earlier
            // run cannot be picked by mistake.
            using (TestPdf.StoreCertificate cert = new TestPdf.StoreCertificate("CN=Alice Signer " + Guid.NewGuid().ToString("N").Substring(0, 6)))
            {
                string file = TestPdf.MakeWithFields(1, TestPdf.Field("F1", "Alice", 1, 600), TestPdf.Field("F2", "Alice", 1, 400));
                // "Ask" as the default lets the user choose the method.
                MainForm form = ClientHarness.Start(file, false, c => c.defaultSigningMethod = "Ask");
                SignatureFieldsTreeView tree = Tree(form);
                bool methodChoosable = true;
                using (new ClientHarness.Answerer(f =>
                {
                    // The flag stays true only if the method box was enabled in every dialog that
                    // opened.
                    methodChoosable &= ClientHarness.Find<ComboBox>(f, "comboBoxMethod").Enabled;
                    // The node being signed tells which dialog this is; F1 is signed first and F2
                    // second.
                    if (tree.SelectedNodes[0].Name == "F1")
                    {
                        ChooseMethod(f, "Certificate");
                    }
                    else
                    {
                        ChooseMethod(f, "Tablet & Certificate");
                        ClientHarness.DrawSignature(f);
                        // With "Tablet & Certificate", a drawing alone is not enough: OK stays
                        // disabled until a certificate is chosen.
                        Assert.False(ClientHarness.Button(f, "OK").Enabled);
                    }
                    ChooseCertificate(f, cert.Certificate.Thumbprint);
                    // The field's signer stays; the certificate's name does not replace it.
                    Assert.Equal("Alice", ClientHarness.Find<TextBox>(f, "textBoxSigner").Text);
                    ClientHarness.Click(ClientHarness.Button(f, "OK"));
                    return true;
                }))
                {
                    foreach (string name in new[] { "F1", "F2" })
                    {
                        // Clearing the selection first means each pass signs exactly one field.
                        tree.SelectedNodes.Clear();
                        tree.SelectedNodes.Add(tree.GetNodeBySignerName("Alice").Nodes[name]);
                        tree.SignMenuItem.PerformClick();
                        ClientHarness.WaitUntilIdle(form);
                    }
                }
                PdfReader reader = new PdfReader(file);
                foreach (string name in new[] { "F1", "F2" })
                {
                    // Each signature must verify, and it must carry the chosen certificate as its
                    // signer.
                    PdfPkcs7 pkcs7 = reader.AcroFields.VerifySignature(name);
                    Assert.True(pkcs7.Verify());
                    Assert.Equal(cert.Certificate.Thumbprint, new X509Certificate2(pkcs7.SigningCertificate.GetEncoded()).Thumbprint);
                }
                // Only the combined method stores pen data, so PEN_DATA is absent from F1 and
                // present in F2.
                Assert.Null(reader.AcroFields.GetSignatureDictionary("F1").Get(PDFSigner.PEN_DATA));
                Assert.NotNull(reader.AcroFields.GetSignatureDictionary("F2").Get(PDFSigner.PEN_DATA));
                reader.Close();
                Assert.Contains(" l\n", Appearance(file, "F2"));
                Assert.True(methodChoosable);
                form.Dispose();
            }
        }

    }
}
