/*
 * Drives the client's WinForms controls inside a shown Form: PDFControl and its page controls,
 * placing and dragging signature boxes, the signer tree view, and the certificate helpers in
 * Utils. OpenControl docks a PDFControl in a 660×500 form and shows the form before loading the
 * file. Field builds a SigFieldDetails from a SigProperty and sets a page and rectangle only when
 * page is positive, so page 0 gives an unplaced field. ClientHarness reads private members and
 * raises protected mouse handlers by name, and FindTracker searches the control tree for the
 * RectTracker in use.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using com.quateza.offlineclient.CustomControls;
using com.quateza.offlineclient.DataTypes;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Utilities.Collections;
using PenPDFLib;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// The form is shown before FileName is set, so the file loads into a control that already
        /// has its size; the caller owns the form and closes it.
        /// </summary>
        private static PDFControl OpenControl(string file, out Form form)
        {
            form = new Form();
            form.ClientSize = new Size(660, 500);
            PDFControl control = new PDFControl();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            control.FileName = file;
            return control;
        }

        private static SigFieldDetails Field(string name, string uid, int page, RectangleF rect, bool signed)
        {
            SigProperty p = new SigProperty();
            p.NAME = name;
            p["UID"] = uid;
            // SIGNED is stored as bool.ToString text, "True" or "False".
            p.Add("SIGNED", signed.ToString());
            if (page > 0)
            {
                p.PAGENUMBER = page;
                p.Add("RECT", rect);
            }
            return new SigFieldDetails(name, p);
        }

        [Fact]
        public void PdfControlShowsEachPageSizedFromThePdf()
        {
            Form form;
            // A4 portrait and Letter landscape, which the asserts below read as 595×842 and
            // 792×612 points.
            string file = TestPdf.Make(new[] { iTextSharp.text.PageSize.A4, iTextSharp.text.PageSize.Letter.Rotate() });
            PDFControl control = OpenControl(file, out form);
            Assert.Equal(2, control.PageCount);
            PDFPageControl first = control.GetPageControl(0), second = control.GetPageControl(1);
            Assert.Equal(595, first.PdfWidth);
            Assert.Equal(842, first.PdfHeight);
            Assert.Equal(792, second.PdfWidth);
            Assert.Equal(612, second.PdfHeight);
            Assert.Equal(first.Width, second.Width);
            // Both pages are as wide as the control: the heights keep each page's aspect ratio.
            double clientWidth = (first.Height + 1) * 595.0 / 842;
            Assert.InRange(second.Height, clientWidth * 612 / 792 - 3, clientWidth * 612 / 792 + 1);
            // At equal widths, the portrait page is taller than the landscape one.
            Assert.True(first.Height > second.Height);
            // Each page starts below the one before, also after a resize.
            Assert.Equal(first.Bottom + 1, second.Top);

            // A field on a page the document lacks is not jumped to, and the layout goes on.
            Assert.False(control.JumpToField(Field("F9", "Alice", 5, new RectangleF(1, 1, 10, 10), false)));
            form.ClientSize = new Size(560, 450);
            // Lets the resize's layout messages run before anything is measured.
            ClientHarness.Pump(100);
            // controlsPanel is private and read by name; after the resize it must still reach the
            // bottom of the control's client area.
            Assert.Equal(control.ClientSize.Height, ClientHarness.Part<Panel>(control, "controlsPanel").Bottom);
            Assert.Equal(first.Bottom + 1, second.Top);

            // Pages and a view without a host that listens take clicks; a closed view closes its pages.
            ClientHarness.Mouse(first, "OnMouseDown", 5, 5);
            // A page control made straight from a document handle, with no PDFControl around it;
            // mouse-down and double-click on it must not throw.
            PDFPageControl lone = new PDFPageControl(FPDFView.FPDF_LoadDocument(file, null), 0);
            ClientHarness.Mouse(lone, "OnMouseDown", 5, 5);
            ClientHarness.Mouse(lone, "OnMouseDoubleClick", 5, 5);
            // The page handle is read before closing. Afterwards, asking for that page's width
            // throws KeyNotFoundException, which shows that closing the form closed the page.
            int pageHandle = ClientHarness.Part<int>(first, "hPDFPage");
            form.Close();
            Assert.Throws<KeyNotFoundException>(() => FPDFView.FPDF_GetPageWidth(pageHandle));
        }

        [Fact]
        public void SignatureBoxesMapBetweenScreenAndPdfPoints()
        {
            Form form;
            PDFControl control = OpenControl(TestPdf.Make(3), out form);
            control.EnableFieldDesign = true;
            // Field names are "Field", two spaces and a number; once "Field  1" exists, the next
            // proposal is "Field  2".
            Assert.Equal("Field  1", control.NewFieldName());

            SigFieldDetails placed = Field("Field  1", "Alice", 2, new RectangleF(100, 200, 150, 50), false);
            control.AddSignatureBox(placed, false);
            Assert.Equal("Field  2", control.NewFieldName());
            PDFPageControl page = control.GetPageControl(1);
            // XFactor and YFactor turn points into pixels. PDF y runs up from the bottom and
            // screen y runs down, so the box's top is the client height minus y·YFactor minus the
            // box's pixel height.
            Rectangle onScreen = page.GetSigboxClientRectangle(page.XFactor, page.YFactor, placed);
            Assert.Equal((int)(100 * page.XFactor), onScreen.X);
            Assert.Equal((int)(page.ClientRectangle.Height - 200 * page.YFactor) - onScreen.Height, onScreen.Y);
            RectangleF back = page.GetSigBoxPDFRectangle(onScreen);
            // The screen side is in whole pixels: back in points it is off by at most a pixel.
            float pixel = (float)(1 / page.XFactor) + 0.01f;
            Assert.InRange(back.X, 100 - pixel, 100 + pixel);
            Assert.InRange(back.Y, 200 - pixel, 200 + pixel);
            Assert.InRange(back.Width, 150 - pixel, 150 + pixel);

            SigFieldDetails unplaced = Field("Field  2", "Alice", 0, RectangleF.Empty, false);
            unplaced.RequireSave = true;
            // The unplaced field is put on page 1. Its tracker's rectangle, turned back into PDF
            // points, must match the field's Rectangle and its raw HEIGHT.
            control.AddSignatureBox(unplaced, false);
            Assert.Equal(1, unplaced.PageNumber);
            RectTracker tracker = FindTracker(control);
            RectangleF rect = new RectangleF();
            int pageNumber = 0;
            Assert.True(control.GetRectTrackerPDFLocation(tracker, ref rect, ref pageNumber));
            Assert.Equal(1, pageNumber);
            Assert.Equal(unplaced.Rectangle.X, rect.X, 0);
            Assert.Equal(unplaced.Rectangle.Y, rect.Y, 0);
            Assert.Equal(unplaced.Rectangle.Width, rect.Width, 0);
            Assert.Equal(rect.Height, unplaced.Raw_Property.HEIGHT, 0);

            // Dragged onto the next page, the field leaves the page it was on.
            ClientHarness.Mouse(tracker, "OnMouseDown", 10, 10);
            ClientHarness.Mouse(tracker, "OnMouseMove", 10, 10);
            ClientHarness.Mouse(tracker, "OnMouseMove", 10, 610);
            ClientHarness.Mouse(tracker, "OnMouseUp", 10, 610);
            Assert.Equal(2, unplaced.PageNumber);
            Assert.DoesNotContain(unplaced, ClientHarness.Part<List<SigFieldDetails>>(control.GetPageControl(0), "signaturesBox"));
            Assert.Contains(unplaced, ClientHarness.Part<List<SigFieldDetails>>(control.GetPageControl(1), "signaturesBox"));

            // A field that reaches past its page gets a tracker where it is.
            SigFieldDetails wide = Field("Field  3", "Alice", 1, new RectangleF(500, 200, 150, 50), false);
            wide.RequireSave = true;
            control.AddSignatureBox(wide, false);
            Assert.True(control.JumpToField(wide));
            // The tracker's Tag holds the field it edits.
            Assert.Same(wide, FindTracker(control).Tag);
            form.Close();

            // The handles lie at the tracker's own edges, also when only a part of it is repainted.
            RectTracker lone = new RectTracker(new Rectangle(0, 0, 140, 85), true);
            using (Bitmap bitmap = new Bitmap(140, 85))
            using (Graphics g = Graphics.FromImage(bitmap))
                typeof(Control).GetMethod("OnPaint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(lone, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 40, 30)) });
            lone.Hit_Test(137, 82);
            Assert.Equal(Cursors.SizeNWSE, Cursor.Current);
        }

        /// <summary>
        /// Depth-first search that returns the first RectTracker found, or null if the tree holds
        /// none.
        /// </summary>
        private static RectTracker FindTracker(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is RectTracker) return (RectTracker)c;
                RectTracker found = FindTracker(c);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void TreeGroupsFieldsBySignerWithTheirState()
        {
            // Fields are grouped by UID: four fields from three signers give three root nodes, and
            // the second field under a root is listed second.
            SignatureFieldsTreeView tree = new SignatureFieldsTreeView();
            tree.AddSigField(Field("F1", "Alice", 1, new RectangleF(1, 1, 10, 10), true));
            SigFieldDetails aliceOpen = Field("F2", "Alice", 1, new RectangleF(1, 1, 10, 10), false);
            aliceOpen.RequireSave = true;
            tree.AddSigField(aliceOpen);
            tree.AddSigField(Field("F3", "Bob", 2, new RectangleF(1, 1, 10, 10), true));
            tree.AddSigField(Field("F4", "Carol", 2, new RectangleF(1, 1, 10, 10), false));

            Assert.Equal(3, tree.Nodes.Count);
            TreeNode alice = tree.GetNodeBySignerName("Alice");
            Assert.Equal(2, alice.Nodes.Count);
            // A child node's text is the field name, then "Page" and the page number.
            Assert.Equal("F2 Page 1", alice.Nodes[1].Text);
            // One signed and one unsigned field give PartialSigned; all signed gives AllSigned;
            // none signed gives NotSiged.
            Assert.Equal(SignatureFieldsTreeView.IconState.PartialSigned, tree.GetRootNodeState(alice));
            Assert.Equal(SignatureFieldsTreeView.IconState.AllSigned, tree.GetRootNodeState(tree.GetNodeBySignerName("Bob")));
            Assert.Equal(SignatureFieldsTreeView.IconState.NotSiged, tree.GetRootNodeState(tree.GetNodeBySignerName("Carol")));
            Assert.Equal(0, alice.ImageIndex);
            // Only fields with RequireSave set are reported as unsaved.
            Assert.Equal(new List<SigFieldDetails> { aliceOpen }, tree.GetUnsavedFields());

            int changes = 0;
            // Each change to SelectedNodes raises SelectionsChanged once, so one Add and one Clear
            // give 2.
            tree.SelectionsChanged += delegate { changes++; };
            tree.SelectedNodes.Add(alice.Nodes[0]);
            tree.SelectedNodes.Clear();
            Assert.Equal(2, changes);
            // Asked right after Clear, with nothing selected.
            Assert.True(tree.IsAllSelectedNotSigned());
        }

        [Fact]
        public void UtilsReadsTheCertificatesOfAP7b()
        {
            // Two certificates packed with BouncyCastle into a PKCS#7 that carries only
            // certificates, around empty content.
            X509Certificate2 first = TestPdf.MakeCert("CN=First Storage, O=Test");
            X509Certificate2 second = TestPdf.MakeCert("CN=Second Storage, O=Test");
            CmsSignedDataGenerator gen = new CmsSignedDataGenerator();
            gen.AddCertificates(CollectionUtilities.CreateStore(new List<Org.BouncyCastle.X509.X509Certificate> {
                new Org.BouncyCastle.X509.X509Certificate(first.RawData), new Org.BouncyCastle.X509.X509Certificate(second.RawData) }));
            // false keeps the empty content out of the encoding, so the bytes hold the certificate
            // set and no data.
            byte[] p7b = gen.Generate(new CmsProcessableByteArray(new byte[0]), false).GetEncoded();

            X509Certificate2Collection certs = com.quateza.offlineclient.Utils.Utils.ExtractCertsFromP7B(p7b);
            Assert.Equal(2, certs.Count);
            // The order of the extracted certificates is not relied on, so the thumbprint is
            // looked for in either slot.
            Assert.Contains(second.Thumbprint, new[] { certs[0].Thumbprint, certs[1].Thumbprint });
            // GetCommonName returns only the CN value, without "CN=" or the other name parts.
            Assert.Equal("Second Storage", com.quateza.offlineclient.Utils.Utils.GetCommonName(second.SubjectName));
        }
    }
}
