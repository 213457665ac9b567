/*
 * These are end-to-end tests that drive MainForm through ClientHarness. Each test starts a form,
 * with or without a PDF, answers its dialogs through callbacks given to ClientHarness.Answerer,
 * and then checks the signature tree, the PDF on disk or files made by outside tools. Most
 * fixtures are written under the temp folder with GUID names so that runs don't collide. The
 * update test needs the CommLayerServer process, printing needs a printer named PDF that writes
 * into ~/PDF, mailing needs MAPI_OUTBOX, and the custom action needs /bin/cp.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using com.quateza.offlineclient;
using com.quateza.offlineclient.CustomControls;
using com.quateza.offlineclient.DataTypes;
using PenPDFLib;
using Xunit;

namespace Tests
{
    public class ClientTests
    {
        /// <summary>
        /// The fixture has two pages and three fields: Alice's F1 and F2 are on page 1 and Bob's F3
        /// is on page 2.
        /// </summary>
        private static string PdfWithFields()
        {
            return TestPdf.MakeWithFields(2, TestPdf.Field("F1", "Alice", 1, 600), TestPdf.Field("F2", "Alice", 1, 400), TestPdf.Field("F3", "Bob", 2, 300));
        }

        private static SignatureFieldsTreeView Tree(MainForm form)
        {
            return ClientHarness.Part<SignatureFieldsTreeView>(form, "signatureTreeView");
        }

        [Fact]
        public void OpensAPdfWithItsFieldsBySigner()
        {
            // Null opens no file at start, so the PDF arrives through the open-file dialog
            // answered below.
            MainForm form = ClientHarness.Start(null, false, null);
            using (new ClientHarness.Answerer(f => ClientHarness.AnswerFileDialog(f, PdfWithFields())))
            {
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnOpen"));
                ClientHarness.WaitUntilIdle(form);
            }
            SignatureFieldsTreeView tree = Tree(form);
            // There is one node per signer, Alice's node holds F1 and F2, and a field node reads
            // as name plus page, as in F3 Page 2.
            Assert.Equal(2, tree.Nodes.Count);
            Assert.Equal(2, tree.GetNodeBySignerName("Alice").Nodes.Count);
            Assert.Equal("F3 Page 2", tree.GetNodeBySignerName("Bob").Nodes[0].Text);
            PDFControl pdf = ClientHarness.Part<PDFControl>(form, "pdfControl");
            Assert.Equal(2, pdf.PageCount);
            Assert.True(ClientHarness.Part<Control>(pdf, "btnPageDown").Enabled);

            // A text file with a .pdf name checks that a load failure is reported as an error
            // message caught in Seen, rather than thrown.
            string notPdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            File.WriteAllText(notPdf, "not a PDF");
            using (ClientHarness.Answerer answers = new ClientHarness.Answerer(f => ClientHarness.AnswerFileDialog(f, notPdf)))
            {
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnOpen"));
                Assert.Contains(answers.Seen, s => s.StartsWith("Error: The file could not be opened."));
            }
            form.Dispose();
        }

        [Fact]
        public void ClicksOnTheSelectedSignerAndBesideThePagesChangeNothing()
        {
            MainForm form = ClientHarness.Start(PdfWithFields(), false, null);
            SignatureFieldsTreeView tree = Tree(form);
            TreeNode alice = tree.GetNodeBySignerName("Alice");
            // Two clicks on the same signer node go through TreeView's protected OnNodeMouseClick
            // by reflection. Clicking an already selected signer must leave Add field enabled.
            for (int i = 0; i < 2; i++)
                typeof(TreeView).GetMethod("OnNodeMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(alice, MouseButtons.Left, 1, 5, 5) });
            Assert.True(ClientHarness.Part<Control>(form, "btnAddField").Enabled);
            // A double click at (5, 5) on the positioning panel lands beside the pages, and the
            // test only requires that it throws nothing.
            ClientHarness.Mouse(ClientHarness.Part<Control>(ClientHarness.Part<PDFControl>(form, "pdfControl"), "pdfPositioningPanel"), "OnMouseDoubleClick", 5, 5);
            form.Dispose();
        }

        [Fact]
        public void SigStringsBecomeFieldsOnlyWithBuild()
        {
            // The file is one A4 page with text at (72, 700) that holds two sig markers, one for
            // Alice and one for Bob.
            string file = TestPdf.Make(new[] { iTextSharp.text.PageSize.A4 }, new object[] { 72, 700, "`sig:Alice` and `sig:Bob`" });
            // Without the build flag the markers stay plain text and the file gains no fields.
            ClientHarness.Start(file, false, null).Dispose();
            Assert.Equal(0, new PenPDFReader(file).SigFieldsCollection.Count);

            // With the flag, opening rewrites the file itself, so both fields are read back from
            // disk and Bob appears in the tree.
            MainForm form = ClientHarness.Start(file, true, null);
            Assert.Equal(2, new PenPDFReader(file).SigFieldsCollection.Count);
            Assert.NotNull(Tree(form).GetNodeBySignerName("Bob"));
            form.Dispose();
        }

        [Fact]
        public void UpdateCheckShowsTheNewestReleaseOfTheStandIn()
        {
            int port;
            // The server's port comes back through the out parameter. The finally block kills the
            // process even when the test fails.
            Process server = TestUtil.StartServer("CommLayerServer", "CommLayerServer.exe", out port);
            string link = null;
            try
            {
                // Only the update notice is handled here: the callback records its download link
                // and closes it with OK, and it returns false for every other form.
                using (new ClientHarness.Answerer(f =>
                {
                    if (!(f is FrmUpdateNotification)) return false;
                    link = ((FrmUpdateNotification)f).DownloadLink;
                    f.DialogResult = DialogResult.OK;
                    return true;
                }))
                {
                    // Pointing UpdateLinkCheck at the local server makes the client's check ask
                    // that server. The notice has to appear before Dispose returns, since link is
                    // only read after it.
                    ClientHarness.Start(null, false, c => c.UpdateLinkCheck = "http://127.0.0.1:" + port + "/").Dispose();
                }
            }
            finally
            {
                server.Kill();
            }
            // The link must be the one of the newest release.
            Assert.Equal("http://updates.example/soc/1.7.0.0", link);
        }

        [Fact]
        public void DesignedFieldsAreWrittenBySaveAsAndCopiedBySaveCopyAs()
        {
            // One callback serves three dialogs. Add signer gets Carol, add field gets a
            // description, and the file dialog gets saved the first time and copy once saved
            // exists, so Save and Save copy as write different files.
            string file = PdfWithFields();
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            string copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            MainForm form = ClientHarness.Start(file, false, null);
            using (ClientHarness.Answerer answers = new ClientHarness.Answerer(f =>
            {
                if (f is AddNewSignerForm)
                {
                    ClientHarness.Find<TextBox>(f, "textBoxSigner").Text = "Carol";
                    ClientHarness.Click(ClientHarness.Button(f, "OK"));
                    return true;
                }
                if (f is AddNewSignatureFieldForm)
                {
                    ClientHarness.Find<TextBox>(f, "textBoxDescription").Text = "Carol signs here";
                    ClientHarness.Click(ClientHarness.Button(f, "OK"));
                    return true;
                }
                return ClientHarness.AnswerFileDialog(f, File.Exists(saved) ? copy : saved);
            }))
            {
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnAddSigner"));
                // Each pause lets the dialog opened by the click be answered before the next step
                // runs.
                ClientHarness.Pump(200);
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnAddField"));
                ClientHarness.Pump(200);
                Assert.Single(Tree(form).GetNodeBySignerName("Carol").Nodes);
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnSave"));
                ClientHarness.WaitUntilIdle(form);
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnSaveCopyAs"));
                ClientHarness.Pump(500);
            }
            SigProperty carol = null;
            foreach (SigProperty p in new PenPDFReader(saved).SigFieldsCollection.Values)
                if ((string)p["UID"] == "Carol") carol = p;
            Assert.NotNull(carol);
            Assert.Equal("Carol signs here", carol.FD);
            // No method was picked in the signer dialog, so Tablet is the method a new signer
            // gets.
            Assert.Equal("Tablet", carol["SM"]);
            // The source still has only its three fields, because Carol's field was written only
            // to the saved file.
            Assert.Equal(3, new PenPDFReader(file).SigFieldsCollection.Count);
            // After Save as the form works on the saved file. Save copy as leaves FileName
            // unchanged and writes identical bytes.
            Assert.Equal(saved, form.FileName);
            Assert.Equal(File.ReadAllBytes(saved), File.ReadAllBytes(copy));
            form.Dispose();
        }

        [Fact]
        public void DeleteAndClearAskFirst()
        {
            string file = PdfWithFields();
            // F3 is signed before the form opens, so Clear has a signature to remove.
            PDFSigner signer = new PDFSigner(file);
            signer.EncryptedSig = TestPdf.PenData();
            signer.EncryptedCert = TestPdf.MakeCert("CN=Bio");
            Assert.True(signer.sign("F3"));
            MainForm form = ClientHarness.Start(file, false, null);
            SignatureFieldsTreeView tree = Tree(form);
            // The callback answers Yes to every prompt. Seen keeps the prompt texts in order, with
            // Delete first and Clear second.
            using (ClientHarness.Answerer answers = new ClientHarness.Answerer(f => { f.DialogResult = DialogResult.Yes; return true; }))
            {
                tree.SelectedNodes.Add(tree.GetNodeBySignerName("Alice").Nodes[0]);
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnRemove"));
                ClientHarness.WaitUntilIdle(form);
                tree.SelectedNodes.Clear();
                tree.SelectedNodes.Add(tree.GetNodeBySignerName("Bob").Nodes[0]);
                tree.ClearMenuItem.PerformClick();
                ClientHarness.WaitUntilIdle(form);
                Assert.Contains("Delete field?: Delete the field \"F1\" of \"Alice\"?", answers.Seen[0]);
                Assert.Contains("Clear signature?: Clear the signature in \"F3\" of \"Bob\"?", answers.Seen[1]);
            }
            PenPDFReader reader = new PenPDFReader(file);
            // F1 is gone, and F2 plus the cleared F3 are the two blank fields left, with none
            // still signed.
            Assert.Null(reader.SigFieldsCollection["F1"]);
            Assert.Equal(2, reader.BlankSignatures.Count);
            Assert.Empty(reader.SignedSignatures);
            form.Dispose();
        }

        [Fact]
        public void PrintsEveryPage()
        {
            MainForm form = ClientHarness.Start(PdfWithFields(), false, null);
            // The printer PDF that .ci/run sets up: cups-pdf writes each job as a PDF into ~/PDF.
            DirectoryInfo output = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"));
            // PDFs last written earlier than one second before the print are skipped as output of
            // earlier runs.
            DateTime start = DateTime.Now.AddSeconds(-1);
            using (new ClientHarness.Answerer(f =>
            {
                ((ComboBox)ClientHarness.FindBy(f, c => c is ComboBox)).SelectedItem = "PDF";
                ClientHarness.Click(ClientHarness.Button(f, "OK"));
                return true;
            }))
            {
                ClientHarness.Click(ClientHarness.Part<Control>(form, "btnPrint"));
            }
            int pages = 0;
            // Polling repeats until a new PDF parses with iText. A file that is still being
            // written fails to parse and is tried again on the next round.
            ClientHarness.WaitFor(() =>
            {
                foreach (FileInfo pdf in output.GetFiles("*.pdf"))
                {
                    if (pdf.LastWriteTime < start) continue;
                    try
                    {
                        pages = new iTextSharp.text.pdf.PdfReader(pdf.FullName).NumberOfPages;
                        return true;
                    }
                    catch (Exception)
                    {
                        // cups-pdf is still writing it.
                    }
                }
                return false;
            });
            // Two pages means every page of the fixture was printed, and the form must still be
            // shown afterwards.
            Assert.Equal(2, pages);
            Assert.True(form.Visible);
            form.Dispose();
        }

        [Fact]
        public void SendsTheFileByMail()
        {
            // A fresh outbox is made for each run. The test then expects a byte-identical copy of
            // the file there, plus a mail-*.txt file that names the attachment.
            string outbox = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
            string file = PdfWithFields();
            MainForm form = ClientHarness.Start(file, false, null);
            ClientHarness.Click(ClientHarness.Part<Control>(form, "btnSendMail"));
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(outbox, Path.GetFileName(file))));
            Assert.Contains("Attachment: " + Path.GetFileName(file), File.ReadAllText(Directory.GetFiles(outbox, "mail-*.txt")[0]));
            form.Dispose();
        }

        [Fact]
        public void CustomActionRunsTheCommandWithTheFileName()
        {
            string file = PdfWithFields();
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            // The configuration callback sets the custom button's label, command and arguments.
            // %FILENAME% in the arguments stands for the open file's path.
            MainForm form = ClientHarness.Start(file, false, c =>
            {
                c.UserInterface.customButton.Label = "Copy";
                c.UserInterface.customButton.command = "/bin/cp";
                c.UserInterface.customButton.arguments = "%FILENAME% " + target;
            });
            Control button = ClientHarness.Part<Control>(ClientHarness.Part<PDFControl>(form, "pdfControl"), "btnCustomAction");
            Assert.True(button.Visible);
            ClientHarness.Click(button);
            // The target exists only if /bin/cp ran with %FILENAME% replaced by the open file.
            Assert.True(File.Exists(target));
            form.Dispose();
        }
    }
}
