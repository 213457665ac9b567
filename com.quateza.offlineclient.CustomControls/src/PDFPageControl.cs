/*
 * Shows one page of a PDF document through the native FPDFView calls, overlays signature boxes on
 * it, and reports mouse hits on those boxes. The constructor loads the page once and keeps its
 * handle and size in PDF units. Dispose in the designer half of the class closes that handle. Draw
 * and PrintPage render the page through a device context. The signature box list is shared by
 * painting and hit-testing, and both convert each box from PDF units to client pixels through
 * XFactor and YFactor. GetSigBoxPDFRectangle does the reverse conversion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using log4net;

using com.quateza.offlineclient.DataTypes;
using com.quateza.offlineclient.Utils;

namespace com.quateza.offlineclient.CustomControls
{
    public partial class PDFPageControl : UserControl
    {
        #region Public properties

        public int PageNumber
        {
            get { return pageNumber; }
            set { pageNumber = value; }
        }

        public int PdfWidth
        {
            get { return pdfPageWidth; }
            set { pdfPageWidth = value; }
        }

        public int PdfHeight
        {
            get { return pdfPageHeight; }
            set { pdfPageHeight = value; }
        }

        /// <summary>
        /// Client pixels per PDF unit across the page. For example, a page 612 units wide shown in
        /// a client 918 pixels wide gives 1.5. YFactor is the same ratio for height.
        /// </summary>
        public double XFactor
        {
            get { return ((double)(ClientRectangle.Width)) / pdfPageWidth; }
        }

        public double YFactor
        {
            get { return ((double)(ClientRectangle.Height)) / pdfPageHeight; }
        }

        #endregion

        #region Private fields
        /// <summary>
        /// Boxes are kept in the order they were added. Hit-testing returns the first box that
        /// contains the point, so where boxes overlap, the one added earlier wins.
        /// </summary>
        private List<SigFieldDetails> signaturesBox = new List<SigFieldDetails>(5);
        private int pdfPageWidth;
        private int pdfPageHeight;
        private int pageNumber = 0;
        private int hPDFDoc = 0;
        /// <summary>
        /// Native handle of the loaded page, with 0 meaning no page. Dispose closes the page and
        /// resets the handle to 0.
        /// </summary>
        private int hPDFPage = 0;
        private static readonly ILog log = LogManager.GetLogger(typeof(PDFPageControl));
        #endregion

        #region public events

        public event EventHandler<EventArgs<SigFieldDetails>> OnSigFieldClicked;
        #endregion

        /// <summary>
        /// Identity colour matrix except for the alpha factor of 0.3. Boxes that are not
        /// highlighted are therefore drawn at 30% opacity, while highlightMatrixValues below uses
        /// 90%.
        /// </summary>
        float[][] nonActiveMatrixValues ={ new float[] {1,  0,  0,  0, 0},
                               new float[] {0,  1,  0,  0, 0},
                               new float[] {0,  0,  1,  0, 0},
                               new float[] {0,  0,  0, 0.3f, 0},
                               new float[] {0,  0,  0,  0, 1}};

        float[][] highlightMatrixValues ={ new float[] {1,  0,  0,  0, 0},
                               new float[] {0,  1,  0,  0, 0},
                               new float[] {0,  0,  1,  0, 0},
                               new float[] {0,  0,  0, 0.9f, 0},
                               new float[] {0,  0,  0,  0, 1}};

        private ColorMatrix transparentNonActiveMatrix;
        private ColorMatrix transparentHighlightMatrix;

        public event EventHandler<EventArgs<SigFieldDetails>> OnSelected;

        public PDFPageControl(int hPDF, int nPageNumber)
            : base()
        {
            pageNumber = nPageNumber;
            hPDFDoc = hPDF;
            InitializeComponent();
            // The page is loaded once, here. Its width and height are truncated to whole PDF
            // units, and all scaling depends on these two values.
            hPDFPage = FPDFView.FPDF_LoadPage(hPDF, nPageNumber);
            pdfPageWidth = (int)(FPDFView.FPDF_GetPageWidth(hPDFPage));
            pdfPageHeight = (int)(FPDFView.FPDF_GetPageHeight(hPDFPage));

            transparentNonActiveMatrix = new ColorMatrix(nonActiveMatrixValues);
            transparentHighlightMatrix = new ColorMatrix(highlightMatrixValues);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Draw(e.Graphics, true);
        }

        /// <summary>
        /// Draw the page
        /// </summary>
        /// <param name="drawBoxes">Specifies if signature boxes are to be drawn</param>
        public void Draw(Graphics graphics, bool drawBoxes)
        {
            //Calculate current selected zoom percentage
            int ZoomedWidth = ClientRectangle.Width;
            int ZoomedHeight = ClientRectangle.Height;


            Point[] zoomedSize = new Point[] { new Point(ZoomedWidth, ZoomedHeight) };
            // The client size is in world units, but the native renderer draws in device pixels on
            // the HDC. Converting the size first lets a scaled Graphics still fill the page area.
            graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, zoomedSize);

            ZoomedWidth = zoomedSize[0].X;
            ZoomedHeight = zoomedSize[0].Y;
            // While the HDC is held, the Graphics cannot be used for GDI+ drawing. It is therefore
            // released before the signature boxes and border line are drawn on top.
            IntPtr iHdc = graphics.GetHdc();
            FPDFView.FPDF_RenderPage(iHdc, this.hPDFPage, 0, 0, ZoomedWidth, ZoomedHeight, 0, (int)PDF_RENDER_FLAGS.FPDF_ANNOT);
            graphics.ReleaseHdc(iHdc);

            if (drawBoxes)
            {
                DrawSignatureBoxes(graphics);

                // Draw a line along the lower border of the page.
                using (Pen p = new Pen(Color.Black, 3))
                {
                    // The line is drawn one pixel inside the converted height. With an identity
                    // transform, that puts it on the last visible row of the control.
                    graphics.DrawLine(p, 0, ZoomedHeight - 1, ZoomedWidth, ZoomedHeight - 1); // horizontal lower limit
                }
            }

            log.Debug("PDFPage control painting page " + this.pageNumber);

        }


        /// <summary>
        /// Print the control to given print arguments.
        /// </summary>
        public void PrintPage(PrintPageEventArgs printArgs, bool keepAspectRatio)
        {
            //Calculate current selected zoom percentage
            int ZoomedWidth = printArgs.PageBounds.Width;
            int ZoomedHeight = printArgs.PageBounds.Height;

            // This fits the control's shape into the printable bounds. For example, a 400x500
            // client (ratio 0.8) printed on 850x1100 bounds gives scales of 2.125 and 2.2. Width
            // is the tighter side, so the output is 850 wide and 850/0.8 = 1062 high.
            if (keepAspectRatio)
            {
                double aspectRatio = ((double)ClientRectangle.Width) / ClientRectangle.Height;
                double xResolution = ZoomedWidth / (double)ClientRectangle.Width;
                double yResolution = ZoomedHeight / (double)ClientRectangle.Height;
                // Despite its name, this is true when the horizontal scale is not above the
                // vertical one, meaning width is the side that limits the fit.
                var xResolutionIsBigger = xResolution <= yResolution;
                ZoomedWidth = xResolutionIsBigger ? ZoomedWidth
                    : (int)(ZoomedHeight * aspectRatio);
                ZoomedHeight = xResolutionIsBigger ? (int)(ZoomedWidth / aspectRatio)
                            : ZoomedHeight;
            }

            Point[] zoomedSize = new Point[] { new Point(ZoomedWidth, ZoomedHeight) };
            printArgs.Graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World,
                zoomedSize);

            ZoomedWidth = zoomedSize[0].X;
            ZoomedHeight = zoomedSize[0].Y;

            IntPtr iHdc = printArgs.Graphics.GetHdc();
            FPDFView.FPDF_RenderPage(iHdc, this.hPDFPage, 0, 0, ZoomedWidth, ZoomedHeight, 0, (int)PDF_RENDER_FLAGS.FPDF_ANNOT);
            printArgs.Graphics.ReleaseHdc(iHdc);

            log.Debug("PDFPage control printing page " + this.pageNumber);
        }

        private void DrawSignatureBoxes(Graphics g)
        {
            double xFactor = XFactor;
            double yFactor = YFactor;
            foreach (var sf in signaturesBox)
            {
                Rectangle sigBoxUiRect = GetSigboxClientRectangle(xFactor, yFactor, sf);
                Image imgToDraw = null;
                // Each box gets its own attributes object, which is disposed once the box image
                // has been drawn.
                var attributes = new ImageAttributes();

                // The click marker sits at the box's top-left corner. It is a 12x6 red bar, and
                // the 6x6 circle placed below overlaps the bar's last 3 pixels.
                Rectangle arrowLine = new Rectangle
                {
                    Location = sigBoxUiRect.Location,
                    Width = 12,
                    Height = 6
                };

                Rectangle arrowhead = new Rectangle
                {
                    Location = new Point(arrowLine.Right - 3, arrowLine.Top),
                    Size = new Size(6, 6)
                };

                if (sf.HighLighted)
                {
                    imgToDraw = Properties.Resources.Signature_Box;
                    attributes.SetColorMatrix(transparentHighlightMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.DrawImage(imgToDraw, sigBoxUiRect, 0, 0, imgToDraw.Width, imgToDraw.Height, GraphicsUnit.Pixel,
                                attributes);


                }
                else
                {
                    imgToDraw = Properties.Resources.Signature_Box_gray;
                    attributes.SetColorMatrix(transparentNonActiveMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    g.DrawImage(imgToDraw, sigBoxUiRect, 0, 0, imgToDraw.Width, imgToDraw.Height, GraphicsUnit.Pixel,
                                attributes);

                }
                imgToDraw.Dispose();
                attributes.Dispose();

                // Draw the arrow clickmarker
                g.DrawRectangle(Pens.Red, arrowLine);
                g.FillRectangle(Brushes.Red, arrowLine);
                g.DrawEllipse(Pens.Red, arrowhead);
                g.FillEllipse(Brushes.Red, arrowhead);

            }
        }

        /// <summary>
        /// Inverse of GetSigboxClientRectangle. It turns a client rectangle with a top-left origin
        /// into PDF units with a bottom-left origin. For example, with page height 792, yFactor
        /// 1.5, rc.Y 300 and rc.Height 60, the result height is 40 and y is 792 - 40 - 200 = 552.
        /// </summary>
        public RectangleF GetSigBoxPDFRectangle(Rectangle rc)
        {
            double xFactor = XFactor;
            double yFactor = YFactor;

            var x = (float)(rc.X / xFactor);
            var width = (float)(rc.Width / xFactor);
            var height = (float)(rc.Height / yFactor);
            var y = (float)(pdfPageHeight - height - (rc.Y / yFactor));

            return new RectangleF(x, y, width, height);
        }

        public Rectangle GetSigboxClientRectangle(double xFactor, double yFactor, SigFieldDetails sf)
        {
            // The box's Y is taken as its lower edge measured up from the page bottom, so the
            // client top is found by flipping and then subtracting the scaled height. For example,
            // with client height 1188, yFactor 1.5, Y 552 and Height 40, the height is 60 and y is
            // 1188 - 828 - 60 = 300.
            var height = (int)(sf.Rectangle.Height * yFactor);
            var y = (int)(ClientRectangle.Height - (sf.Rectangle.Top * yFactor)) - height;
            return
                new Rectangle((int)(sf.Rectangle.X * xFactor),
                              y,
                              (int)(sf.Rectangle.Width * xFactor),
                              height);
        }

        /// <summary>
        /// Each box is scaled with the current factors and tested in list order. The result is null
        /// when the list is empty or no box contains the point.
        /// </summary>
        private SigFieldDetails GetClickedField(Point pt)
        {
            double xFactor = XFactor;
            double yFactor = YFactor;
            foreach (var sf in signaturesBox)
            {
                var rc = GetSigboxClientRectangle(xFactor, yFactor, sf);
                if (rc.Contains(pt))
                {
                    return sf;
                }
            }
            return null;
        }

        /// <summary>
        /// Raised for every double click when a host listens. The argument holds null when no field
        /// was hit, so the host also learns of misses.
        /// </summary>
        private void OnDoubleClick(object sender, MouseEventArgs e)
        {
            if (OnSigFieldClicked == null) return;
            var field = GetClickedField(e.Location);
            if (field != null)
            {
                OnSigFieldClicked(this, new EventArgs<SigFieldDetails>(field));
            }
            else
            {
                OnSigFieldClicked(this, new EventArgs<SigFieldDetails>(null));
            }
        }

        /// <summary>
        /// Duplicates are not checked. Nothing here repaints, so a new box only appears on the next
        /// paint.
        /// </summary>
        public void AddSignatureBox(SigFieldDetails details)
        {
            signaturesBox.Add(details);
        }

        public bool RemoveSignatureBox(SigFieldDetails sf)
        {
            // Removes the first matching entry and returns false when there is none. As with
            // adding, no repaint is requested.
            return signaturesBox.Remove(sf);
        }

        /// <summary>
        /// As with a double click, every press raises OnSelected when a host listens, with null when
        /// the point is outside all boxes.
        /// </summary>
        private void PDFPageControl_MouseDown(object sender, MouseEventArgs e)
        {
            // No hit test is done when nobody listens.
            if (OnSelected == null) return;
            var field = GetClickedField(e.Location);
            if (field != null)
            {

                OnSelected(this, new EventArgs<SigFieldDetails>(field));
            }
            else
            {
                OnSelected(this, new EventArgs<SigFieldDetails>(null));
            }
        }
    }
}
