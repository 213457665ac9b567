/*
 * Shows a PDF document as a vertical stack of page controls inside a scrolling panel, with
 * previous/next buttons and a page-number box docked below, and lets the user select, place and
 * drag signature fields on the pages. Setting FileName opens the document through FPDFView and
 * builds one PDFPageControl per page, scaled to the control's width; resizing lays the pages out
 * again and keeps the relative scroll position. A single RectTracker overlay marks the selected
 * field, and each tracker move converts its rectangle to PDF units on the page beneath it and
 * moves the field there, or puts the tracker back if the rectangle leaves the page. Field events
 * raised by the page controls are passed on as this control's own events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.quateza.WinForms;
using com.quateza.WinForms.Buttons;
using com.quateza.offlineclient.Utils;
using com.quateza.offlineclient.MultiLingualism;
using com.quateza.offlineclient.DataTypes;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using log4net;
using com.quateza.offlineclient.CustomControls;

namespace com.quateza.offlineclient.CustomControls
{
	public class PDFControl : UserControl
	{
        /// <summary>
        /// Used to log tracker removal and failed page lookups by position.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(PDFControl));

        /// <summary>
        /// Raised when a page reports a field selection; the argument carries null when a page
        /// reports that the selection was cleared.
        /// </summary>
        public event EventHandler<EventArgs<SigFieldDetails>> OnSignatureBoxSelected;

		private IContainer components;

		#region PDF Properties

        /// <summary>
        /// Zero means no document is open; SizeChanged and Dispose test for zero before touching
        /// the library.
        /// </summary>
        private int pdf_doc; // PDF "object" (handle)
        /// <summary>
        /// Pixel offset set by scrolling and by JumpToField; SizeChanged turns it into a fraction
        /// of maxScrollValue so the view keeps its place after a resize.
        /// </summary>
        private int currentScrollPosition;       // current offset of the client area (needed for resizing algo)
        /// <summary>
        /// Sum of all page heights in pixels at the current width, so it is the full scrollable
        /// height; zero until a document is laid out.
        /// </summary>
        private int maxScrollValue;             // the resulting vertical scrollbar maxvalue after a 'rearrange'

        #endregion

		#region PDF For .NET Control Members

        /// <summary>
        /// Zero-based index of the page last navigated to; the page buttons clamp it to
        /// 0..pageCount-1 before scrolling.
        /// </summary>
        private int currentPage;
        private int pageCount;

        /// <summary>
        /// Names passed to AddSignatureBox, checked by NewFieldName to avoid duplicates; Init
        /// empties it for each new document.
        /// </summary>
        private List<string> FieldNamesList;

		#endregion

		#region Protected Members
		/// <summary>
		/// The native document is closed after the base disposal, and only while the handle is
		/// non-zero, because ClosePDF sets it to zero once it has closed it.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null)
				components.Dispose ();
			base.Dispose (disposing);
			if (pdf_doc != 0)
				FPDFView.FPDF_CloseDocument (pdf_doc);
		}

		#endregion

		#region windowsgenerated controls

		private PDFPositioningPanel pdfPositioningPanel;
		private ShadedButton btnPageDown, btnPageUp;
		private TextBox txtCurrentPage;
		/// <summary>
		/// At most one tracker exists at a time: StartTracker creates it as a child of this
		/// control, KillTracker disposes it, and its Tag holds the SigFieldDetails being edited.
		/// </summary>
		private RectTracker rectTracker;
		private ToolTip statusBarToolTip;
		private Panel controlsPanel;
		private Panel panel1;
        private ShadedButton btnCustomAction;

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
            components = new System.ComponentModel.Container();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.btnCustomAction = new com.quateza.WinForms.Buttons.ShadedButton();
            this.btnPageDown = new com.quateza.WinForms.Buttons.ShadedButton();
            this.txtCurrentPage = new System.Windows.Forms.TextBox();
            this.btnPageUp = new com.quateza.WinForms.Buttons.ShadedButton();
            this.statusBarToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pdfPositioningPanel = new com.quateza.offlineclient.CustomControls.PDFPositioningPanel();
            this.controlsPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlsPanel
            // 
            this.controlsPanel.BackColor = System.Drawing.Color.White;
            this.controlsPanel.Controls.Add(this.btnCustomAction);
            this.controlsPanel.Controls.Add(this.btnPageDown);
            this.controlsPanel.Controls.Add(this.txtCurrentPage);
            this.controlsPanel.Controls.Add(this.btnPageUp);
            this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlsPanel.Location = new System.Drawing.Point(0, 394);
            this.controlsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(424, 35);
            this.controlsPanel.TabIndex = 1;
            // 
            // btnCustomAction
            // 
            this.btnCustomAction.AutoSize = true;
            this.btnCustomAction.FillBaseRectWithParentColor = true;
            this.btnCustomAction.ForeColor = System.Drawing.Color.White;
            this.btnCustomAction.Location = new System.Drawing.Point(136, 6);
            this.btnCustomAction.Margin = new System.Windows.Forms.Padding(3, 4, 3, 5);
            this.btnCustomAction.Name = "btnCustomAction";
            this.btnCustomAction.Size = new System.Drawing.Size(100, 23);
            this.btnCustomAction.TabIndex = 7;
            this.btnCustomAction.Text = "Custom Action";
            this.statusBarToolTip.SetToolTip(this.btnCustomAction, "Custom Action");
            // Hidden until a document loads; LoadPDF then applies the CustomButtonVisible setting.
            this.btnCustomAction.Visible = false;
            this.btnCustomAction.Click += new System.EventHandler(this.btnCustomAction_Click);
            // 
            // btnPageDown
            // 
            this.btnPageDown.Enabled = false;
            this.btnPageDown.FillBaseRectWithParentColor = true;
            this.btnPageDown.ForeColor = System.Drawing.Color.White;
            this.btnPageDown.Location = new System.Drawing.Point(3, 5);
            this.btnPageDown.Margin = new System.Windows.Forms.Padding(3, 4, 3, 5);
            this.btnPageDown.Name = "btnPageDown";
            this.btnPageDown.Size = new System.Drawing.Size(34, 23);
            this.btnPageDown.TabIndex = 0;
            this.btnPageDown.Text = "<<";
            this.statusBarToolTip.SetToolTip(this.btnPageDown, "Previous Page");
            this.btnPageDown.Click += new System.EventHandler(this.btnPageDown_Click);
            // 
            // txtCurrentPage
            // 
            this.txtCurrentPage.Enabled = false;
            this.txtCurrentPage.Location = new System.Drawing.Point(43, 7);
            this.txtCurrentPage.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.txtCurrentPage.Name = "txtCurrentPage";
            this.txtCurrentPage.Size = new System.Drawing.Size(37, 20);
            this.txtCurrentPage.TabIndex = 4;
            this.txtCurrentPage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtCurrentPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCurrentPage_KeyPress);
            // 
            // btnPageUp
            // 
            this.btnPageUp.Enabled = false;
            this.btnPageUp.FillBaseRectWithParentColor = true;
            this.btnPageUp.ForeColor = System.Drawing.Color.White;
            this.btnPageUp.Location = new System.Drawing.Point(86, 5);
            this.btnPageUp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 5);
            this.btnPageUp.Name = "btnPageUp";
            this.btnPageUp.Size = new System.Drawing.Size(34, 23);
            this.btnPageUp.TabIndex = 1;
            this.btnPageUp.Text = ">>";
            this.statusBarToolTip.SetToolTip(this.btnPageUp, "Next Page");
            this.btnPageUp.Click += new System.EventHandler(this.btnPageUp_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(244)))), ((int)(((byte)(239)))));
            this.panel1.Controls.Add(this.pdfPositioningPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.panel1.Size = new System.Drawing.Size(424, 394);
            this.panel1.TabIndex = 2;
            // 
            // pdfPositioningPanel
            // 
            this.pdfPositioningPanel.AllowScrollToView = false;
            this.pdfPositioningPanel.AutoScroll = true;
            this.pdfPositioningPanel.BackColor = System.Drawing.Color.White;
            this.pdfPositioningPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfPositioningPanel.Location = new System.Drawing.Point(0, 0);
            this.pdfPositioningPanel.Margin = new System.Windows.Forms.Padding(0);
            this.pdfPositioningPanel.Name = "pdfPositioningPanel";
            this.pdfPositioningPanel.Size = new System.Drawing.Size(424, 392);
            this.pdfPositioningPanel.TabIndex = 0;
            this.pdfPositioningPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pdfPositioningPanel_MouseDoubleClick);
            this.pdfPositioningPanel.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pdfPositioningPanel_Scroll);
            // 
            // PDFControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.controlsPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PDFControl";
            this.Size = new System.Drawing.Size(424, 429);
            this.SizeChanged += new System.EventHandler(this.PDFControl_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PDFControl_KeyDown);
            this.controlsPanel.ResumeLayout(false);
            this.controlsPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#region UserControl members

		/// <summary>
		/// Resets per-document state; LoadPDF calls it before opening a file so page numbers,
		/// scroll offset and field names from an earlier document do not carry over.
		/// </summary>
		private void Init ()
		{
			pdf_doc = 0;
			currentPage = 0;
			currentScrollPosition = 0;
			FieldNamesList.Clear();
			PageCount = 0;
		}

		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				borderColor = value;
			}
		}

		/// <summary>
		/// Filled by LoadPDF from the library's page count; the setter only stores the value.
		/// </summary>
		public int PageCount
		{
			get
			{
				return pageCount;
			}
			set
			{
				pageCount = value;
			}
		}

		public int CurrentPage
		{
			get
			{
				return currentPage;
			}
			set
			{
				currentPage = value;
			}
		}

		public string RuntimeFieldNamePrefix
		{
			get { return runtimeFieldNamePrefix; }
			set { runtimeFieldNamePrefix = value; }
		}

		/// <summary>
		/// Tries the numbers 1 to 10000 in order and returns the first prefix-plus-number name not
		/// yet in FieldNamesList. With the default prefix "Field " and the name "Field  1" already
		/// taken, the result is "Field  2", with two spaces because the prefix already ends in one.
		/// A GUID string is returned only when all 10000 names are taken.
		/// </summary>
		public string NewFieldName()
		{
		    for (int i = 1; i <= 10000; i++)
			{
		        string name = RuntimeFieldNamePrefix + " " + i.ToString();
				if (!FieldNamesList.Contains(name))
				{
					return name;
				}
			}

			// fallback
            return System.Guid.NewGuid().ToString();
		}

	    /// <summary>
	    /// The trailing space here is kept, and NewFieldName adds another between the prefix and
	    /// the number.
	    /// </summary>
	    private string runtimeFieldNamePrefix = "Field ";

        /// <summary>
        /// The field list must exist before any load, because LoadPDF calls Init, which clears it;
        /// the library is unlocked here, before any document is opened.
        /// </summary>
        public PDFControl()
		{
			InitializeComponent ();
			FieldNamesList = new List<string>();

            // Unlock the PDF SDK.
            FPDFView.FPDF_UnlockDLL("YOUR_SDK_LICENSE_ID", "YOUR_SDK_LICENSE_KEY");
			
            pdf_doc = 0;
			borderColor = Color.Black;
			CurrentPage = 0;
		}

		/// <summary>
		/// Returns the pixel height of a page scaled to the full client width with its aspect ratio
		/// kept. For a 612 x 792 page and a client width of 424: 424 * 792 / 612 = 548.7, truncated
		/// to 548.
		/// </summary>
		private int GetPageControlHeight (int pdf_page)
		{
			int iWidth = (int)FPDFView.FPDF_GetPageWidth (pdf_page);
			int iHeight = (int)FPDFView.FPDF_GetPageHeight (pdf_page);

            int clientWidth = ClientRectangle.Width;
			int clientHeight = ClientRectangle.Height;

		    return (int)(((double) clientWidth*(double) iHeight)/iWidth);
		}

		/// <summary>
		/// Returning the current display location leaves the scroll position where it is whenever a
		/// child control gets focus.
		/// </summary>
		protected override Point ScrollToControl (Control activeControl)
		{
            // This method cancels the default handling of scrolling to ensure the panel doesn't scroll
            // after the PDF is fully loaded.

            return DisplayRectangle.Location;
		}

		/// <summary>
		/// The children are copied out before the collection is cleared, so each page control can
		/// still be reached and disposed after it has been removed.
		/// </summary>
		public void RemoveAllPages ()
		{
            Control[] pages = new Control[pdfPositioningPanel.Controls.Count];
            pdfPositioningPanel.Controls.CopyTo (pages, 0);
            pdfPositioningPanel.Controls.Clear ();
            foreach (Control page in pages)
                page.Dispose ();
		}

		/// <summary>
		/// The tracker is removed first, because it belongs to a field on this document's pages;
		/// zeroing the handle afterwards stops Dispose from closing it a second time.
		/// </summary>
		public void ClosePDF ()
		{
			KillTracker ();
			FPDFView.FPDF_CloseDocument (pdf_doc);
			pdf_doc = 0;
		}

		public void FocusForScroll ()
		{
            pdfPositioningPanel.Focus ();
		}

		/// <summary>
		/// Returns false without touching any state when no file name is set, and false after Init
		/// when the library cannot open the file; otherwise it builds the page controls and enables
		/// navigation.
		/// </summary>
		private bool LoadPDF ()
		{
			if (FileName == null)
			{
				return false;
			}

			Init ();
			pdf_doc = FPDFView.FPDF_LoadDocument (FileName, null);

			if (pdf_doc == 0)
			{
				return false;
			}

			pageCount = FPDFView.FPDF_GetPageCount (pdf_doc);
		    int clientWidth = ClientRectangle.Width;
			maxScrollValue = 0;
            // AutoScroll is switched off while the pages are added, so the panel does not
            // recompute its scroll range for each page; it is switched back on once all pages are
            // placed.
            pdfPositioningPanel.AutoScroll = false;
			for (int i = 0; i < pageCount; i++)
			{
				// The native page is opened only to read its size for GetPageControlHeight and is
				// closed again right away; the page control itself gets the document handle and
				// the page index.
				int tempPage = FPDFView.FPDF_LoadPage (pdf_doc, i);

				int pageHeight = GetPageControlHeight(tempPage);
				maxScrollValue = maxScrollValue + pageHeight;

				PDFPageControl pdfPageControl = new PDFPageControl (pdf_doc, i);
				FPDFView.FPDF_ClosePage (tempPage);

				// PagePosition: below the pages before it, whose heights maxScrollValue sums up
				pdfPageControl.Location = new Point (0, maxScrollValue - pageHeight);

				// Page name
				pdfPageControl.Name = "page" + (i + 1).ToString ();

				// Page size
				pdfPageControl.Size = new Size (clientWidth-30,
												pageHeight - 1);
				// Tab order follows the page order, but TabStop is off, so the pages are never
				// reached by the Tab key.
				pdfPageControl.TabIndex = i;
				pdfPageControl.TabStop = false;
				// Both page events are routed through handlers here, so the pages' field events
				// come out as this control's own events.
				pdfPageControl.OnSigFieldClicked += page_OnSigFieldClicked;
				pdfPageControl.OnSelected += OnPageFieldSelected;

				pdfPositioningPanel.Controls.Add (pdfPageControl);
			}

            pdfPositioningPanel.Focus ();
			currentPage = 0;

			// The page box shows one-based numbers while currentPage stays zero-based.
			txtCurrentPage.Text = "1";
            pdfPositioningPanel.AutoScroll = true;

			btnPageDown.Enabled = btnPageUp.Enabled = true;
            btnCustomAction.Visible = m_allowSetCustomButtonVisible;
			txtCurrentPage.Enabled = true;
			return true;
		}

        /// <summary>
        /// Null from a page clears the tracker and passes null on. A field with RequireSave gets a
        /// tracker; any other field clears it. In both cases the selection is raised as
        /// OnSignatureBoxSelected, then the control repaints.
        /// </summary>
        private void OnPageFieldSelected(object sender, EventArgs<SigFieldDetails> e)
        {
            if (e.Value == null)
            {
                KillTracker();
                // notifies the mainwindow that a user clicked on a signature box inside the pdf document.                
                if (OnSignatureBoxSelected != null)
                    OnSignatureBoxSelected(this, new EventArgs<SigFieldDetails>(null));
                return;
            }

            if (e.Value.RequireSave)
            {
                StartTracker(e.Value);
            }
            else
            {
                KillTracker();
            }

            if (OnSignatureBoxSelected != null)
                OnSignatureBoxSelected(this, new EventArgs<SigFieldDetails>(e.Value));

            // refresh ctrl
            Refresh();
        }

        /// <summary>
        /// A null field only removes the tracker and raises nothing; otherwise the click is passed
        /// on as OnSigFieldClicked.
        /// </summary>
        private void page_OnSigFieldClicked(object sender, EventArgs<SigFieldDetails> e)
        {
            if (e.Value == null)
            {
                KillTracker();
                return;
            }
            
            if (OnSigFieldClicked != null)
            {
                OnSigFieldClicked(this, new EventArgs<SigFieldDetails>(e.Value));
            }
        }

		/// <summary>
		/// Setting the name loads the document at once and ignores whether the load succeeded.
		/// Setting null keeps the previous pages and state, because LoadPDF returns before Init.
		/// </summary>
		public string FileName
		{
			get
			{
				return pdfFileName;
			}
			set
			{
				pdfFileName = value;
				LoadPDF ();
			}
		}

        public event EventHandler<EventArgs<SigFieldDetails>> OnSigFieldClicked;

        /// <summary>
        /// Page child controls move when the panel scrolls, so the page containing panel point
        /// (1,1) is the one currently at the top of the view.
        /// </summary>
        private PDFPageControl GetFirstPageInView()
        {
            return GetPageByPosition(new Point(1,1));
        }

        /// <summary>
        /// Searches the pages in order and returns the first whose bounds, in panel client
        /// coordinates, contain the point. Each page is one pixel shorter than its slot, so a point
        /// in the one-pixel gap between pages finds nothing and is logged as an error.
        /// </summary>
        private PDFPageControl GetPageByPosition(Point location)
        {
            foreach (Control c in pdfPositioningPanel.Controls)
            {
                PDFPageControl page = c as PDFPageControl;
                if (page != null)
                {
                    if (page.Bounds.Contains(location))
                    {
                        return page;
                    }
                }
            }

            log.Error("Unable to get page by location " + location.Y);

            return null;
        }

        private void pdfPositioningPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // The tracker is a child of this control, not of the panel, so it would not scroll
            // with the page; it is removed on any scroll.
            KillTracker();

            currentScrollPosition = e.NewValue;
            
            // show current page
            PDFPageControl scrollPage = GetFirstPageInView();
            if (scrollPage != null)
            {
                // PageNumber is zero-based; the box shows it plus one.
                int pagenumber = scrollPage.PageNumber + 1;
                txtCurrentPage.Text = pagenumber.ToString();
            }
        }

        /// <summary>
        /// Clears the highlight on the tracker's field before the tracker is removed.
        /// </summary>
        private void rectTracker_LostFocus(object sender, System.EventArgs e)
		{
			RectTracker rt = sender as RectTracker;
            if (rt != null)
			{
                SigFieldDetails sigfield = rt.Tag as SigFieldDetails;

                if (sigfield != null)
                {
                    sigfield.HighLighted = false;
                }
			}

			KillTracker ();
		}

		/// <summary>
		/// Repaints the panel on each drag step so the field drawn on the page follows the tracker.
		/// </summary>
		private void rectTracker_TrackerMoving(object sender, System.EventArgs e)
		{
            pdfPositioningPanel.Invalidate();
		}

        /// <summary>
        /// A zero width marks a field without a stored rectangle; it gets the default 140 x 85 box
        /// at (67, 34) in this control's coordinates. Otherwise the page turns the field's PDF
        /// rectangle into client pixels with its scale factors, the location is mapped from panel
        /// to screen to this control's coordinates, and the page's vertical position is added.
        /// </summary>
        public void StartTracker(SigFieldDetails sf)
        {
            Rectangle rc = new Rectangle();
            if (sf.Rectangle.Width == 0)
            {
                // Newly added!! (possibly by preview or runtimeadd)
                // Draw in default size
                rc.Location = new Point(67, 34);
                rc.Size = new Size(140, 85);
                StartTracker(rc, sf);
            }
            else
            {
                // Get size from PDF
                PDFPageControl page = GetPageControl(sf.PageNumber -1);
                rc = page.GetSigboxClientRectangle(page.XFactor, page.YFactor, sf);
                rc.Location = this.PointToClient(pdfPositioningPanel.PointToScreen(rc.Location));
                rc.Y = rc.Y + page.Bounds.Y;

                StartTracker(rc, sf);
            }
        }

		/// <summary>
		/// Any existing tracker is removed, its field unhighlighted and disposed before the new one
		/// is made, so only one tracker exists at a time. The new tracker takes the current
		/// EnableFieldDesign setting.
		/// </summary>
		public void StartTracker (Rectangle rc, SigFieldDetails sf)
		{
			rc.Location.Offset (rc.Width / 2, rc.Height / 2);
            if (rectTracker != null)
            {
                this.Controls.Remove (rectTracker);
                ((SigFieldDetails)rectTracker.Tag).HighLighted = false;
                rectTracker.Dispose ();
                rectTracker = null;
            }

            rectTracker = new RectTracker(rc, m_enableFieldDesign);
			rectTracker.OnTrackerMove += rectTracker_OnTrackerMove;
			rectTracker.TrackerDoubleClick += rectTracker_TrackerDoubleClick;
			rectTracker.TrackerMoving += rectTracker_TrackerMoving;
			rectTracker.Tag = sf;
			Controls.Add (rectTracker);
			rectTracker.BringToFront ();
			rectTracker.Focus ();

            // The tooltip text is looked up in the multilingual strings for this control's type.
            statusBarToolTip.SetToolTip(rectTracker, MultiLingualism.MultiLingualism.GetString(GetType(), "INFO_clickToSign"));
            statusBarToolTip.Active = true;

			// Calling the move handler once right away snaps the field to the tracker's starting
			// rectangle. A field that does not fit its page keeps the tracker where it is.
			trackerStarting = true;
			rectTracker_OnTrackerMove (rectTracker, System.EventArgs.Empty);
			trackerStarting = false;
		}

        /// <summary>
        /// Signing starts through OnSigFieldClicked before the tracker is removed, so handlers
        /// still see the tracker while it is there.
        /// </summary>
        private void rectTracker_TrackerDoubleClick(object sender, System.EventArgs e)
        {
            RectTracker rt = sender as RectTracker;
            SigFieldDetails sf = rt.Tag as SigFieldDetails;
            
            // activate signing
            if (OnSigFieldClicked != null)
                OnSigFieldClicked(this, new EventArgs<SigFieldDetails>(sf));

            KillTracker();
        }

		/// <summary>
		/// Each move first moves the field to the tracker's position, then notifies OnTrackerMove
		/// listeners, then repaints the panel.
		/// </summary>
		private void rectTracker_OnTrackerMove(object sender, System.EventArgs e)
		{
			RectTracker rt = sender as RectTracker;
            SnapSignatureBoxToTracker(rt);
			if (OnTrackerMove != null)
				OnTrackerMove (sender, System.EventArgs.Empty);
            pdfPositioningPanel.Invalidate();
		}
        
        /// <summary>
        /// The field moves only if the tracker rectangle, converted to PDF units, lies fully inside
        /// the page under the tracker. Otherwise the tracker is rebuilt at the field's stored
        /// rectangle, which undoes the drag; a tracker just started there is left as it is.
        /// </summary>
        private void SnapSignatureBoxToTracker(RectTracker rt)
        {
            // -1 stays when no page lies under the tracker; the lookup below then asks for page
            // -2, finds none, and the move is undone.
            int pageNumber = -1;
            RectangleF rect = new RectangleF();
            GetRectTrackerPDFLocation(rt, ref rect, ref pageNumber);

            SigFieldDetails sigfield = rt.Tag as SigFieldDetails;
            PDFPageControl targetPage = GetPageControl(pageNumber - 1);

            if (targetPage != null && RectWithinPage(targetPage, rect))
            {
                // old page, if the field was on one
                PDFPageControl oldPage = GetPageControl(sigfield);
                if (oldPage != null)
                    oldPage.RemoveSignatureBox(sigfield);

                sigfield.Rectangle = rect;
                sigfield.Raw_Property.PAGENUMBER = pageNumber;
                
                // new page
                PDFPageControl pdfPage = GetPageControl(sigfield);
                pdfPage.AddSignatureBox(sigfield);
            }
            else if (!trackerStarting)
            {
                // The tracker is rebuilt at the field's stored rectangle. That new StartTracker
                // runs this method again with trackerStarting set, so an out-of-page result there
                // leaves the tracker in place instead of rebuilding it again.
                KillTracker();
                StartTracker(sigfield);
            }

            Refresh();
        }

        /// <summary>
        /// Area and page size are both in PDF units. On a page 612 wide, a box at X 500 with width
        /// 140 ends at 640 and is rejected; touching the edge exactly is allowed.
        /// </summary>
        private bool RectWithinPage(PDFPageControl page, RectangleF area)
        {
            if (area.X < 0 || area.Y < 0)
            {
                return false;
            }

            if (area.X + area.Width > page.PdfWidth || area.Y + area.Height > page.PdfHeight)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Raised after every tracker move, including the one StartTracker makes when it places a
        /// tracker.
        /// </summary>
        public event EventHandler OnTrackerMove;

		/// <summary>
		/// Does nothing when no tracker exists; otherwise the field loses its highlight and the
		/// tracker is hidden before it is disposed.
		/// </summary>
		public void KillTracker ()
		{

            log.Debug("Kill tracker");
			if (rectTracker != null)
			{
				SigFieldDetails sigfield = rectTracker.Tag as SigFieldDetails;
				sigfield.HighLighted = false;

				rectTracker.Hide ();
				rectTracker.Dispose ();
				rectTracker = null;
			}
		}

		/// <summary>
		/// Uses the page under the tracker's top-left corner. Returns false and leaves rect and
		/// pageNumber untouched when there is none; on success pageNumber is one-based.
		/// </summary>
		public bool GetRectTrackerPDFLocation (RectTracker rt, ref RectangleF rect, ref int pageNumber)
		{
            PDFPageControl page = GetPageByPosition(rt.Location);
			if (page != null)
			{
                rect = GetPDFFieldRectangleFromClientRect(rt, page);
			    pageNumber = page.PageNumber + 1;
				return true;
			}
		    return false;
		}

		/// <summary>
		/// The tracker's location, relative to this control, is mapped through screen coordinates
		/// into the page's client coordinates with the size kept; the page then converts that pixel
		/// rectangle to PDF units.
		/// </summary>
		private RectangleF GetPDFFieldRectangleFromClientRect (RectTracker rt, PDFPageControl page)
        {
            Point pdfPanelPoint = PointToScreen(rt.Location);
            Point pdfPageControlPoint = page.PointToClient(pdfPanelPoint);

            Rectangle screenRect = new Rectangle(pdfPageControlPoint, rt.Size);

            return page.GetSigBoxPDFRectangle(screenRect);
		}

        /// <summary>
        /// Lays the pages out again for the new width and keeps the same relative scroll position.
        /// Example: offset 1000 of 4000 is 0.25; if the pages now total 6000, the new offset is
        /// 1500.
        /// </summary>
        private void PDFControl_SizeChanged (object sender, System.EventArgs e)
		{
			// Do not execute before document is loaded
			if (pdf_doc == 0)
			{
				return;
			}

            // Also stops the division below from dividing by zero.
            if (maxScrollValue == 0)
            {
                return;
            }

            double percentageScrollValue = (double)currentScrollPosition/maxScrollValue;

			maxScrollValue = 0; // reset
            pdfPositioningPanel.AutoScroll = false;

            int clientWidth = ClientRectangle.Width;

            SuspendLayout();

			// i counts only page controls, so the nth PDFPageControl in the panel is sized from
			// native page n; this relies on the panel keeping the order in which LoadPDF added the
			// pages.
			int i  = 0;
            foreach (Control c in pdfPositioningPanel.Controls)
			{
                PDFPageControl page = c as PDFPageControl;

                
                if (page != null)
                {
                    int tempPage = FPDFView.FPDF_LoadPage(pdf_doc, i);
                    int pageHeight = GetPageControlHeight(tempPage);
                    maxScrollValue = maxScrollValue + pageHeight;

                    FPDFView.FPDF_ClosePage(tempPage);

                    // PagePosition: below the pages before it
                    page.Location = new Point(0, maxScrollValue - pageHeight);

                    // Page size
                    page.Size = new Size(clientWidth - 30, pageHeight - 1);
                    i++;
                }
			}

            pdfPositioningPanel.Focus();

            // update scroll bar
            pdfPositioningPanel.VerticalScroll.Enabled = true;
            pdfPositioningPanel.VerticalScroll.Visible = true;
		    pdfPositioningPanel.VerticalScroll.Minimum = 0;
            pdfPositioningPanel.VerticalScroll.Maximum = maxScrollValue;
            pdfPositioningPanel.VerticalScroll.LargeChange = this.ClientRectangle.Height;
            pdfPositioningPanel.VerticalScroll.SmallChange = 11;

            currentScrollPosition = (int)(percentageScrollValue * maxScrollValue);
            pdfPositioningPanel.VerticalScroll.Value = currentScrollPosition;
            pdfPositioningPanel.AutoScroll = true;
            
            ResumeLayout();
        }

        /// <summary>
        /// The name is recorded even when no page is found. PageNumber -1 marks a new field: it
        /// gets the default 140 x 85 box on the page under panel point (67, 34), is attached there,
        /// and a tracker is started on it; any other field is attached to its stated page without a
        /// tracker.
        /// </summary>
        public void AddSignatureBox(SigFieldDetails fieldDetails, bool repeated)
        {
            FieldNamesList.Add(fieldDetails.FieldName);

            if (fieldDetails.PageNumber == -1)
            {
                // must get page-location from scroll-position
                Rectangle rect = new Rectangle(67, 34, 140, 85);
                PDFPageControl page = GetPageByPosition(rect.Location);

                if (page != null)
                {
                    RectangleF r = page.GetSigBoxPDFRectangle(rect);
                    fieldDetails.Rectangle = r;
                    fieldDetails.Raw_Property.PAGENUMBER = page.PageNumber + 1;

                    page.AddSignatureBox(fieldDetails);
                    StartTracker(rect, fieldDetails);
                    // rectTracker is the tracker StartTracker just created, so the field moves at
                    // once to the tracker's position.
                    SnapSignatureBoxToTracker(rectTracker);
                }
            }
            else
            {
                // Looks the page up by its position among the panel's children, not by PageNumber.
                PDFPageControl page = GetPageCtrl(fieldDetails.PageNumber - 1);
                if (page != null)
                {
                    page.AddSignatureBox(fieldDetails);
                }
            }
        }
		
		/// <summary>
		/// Returns null only when the index is past the last child.
		/// </summary>
		private PDFPageControl GetPageCtrl(int page)
		{
            if (page >= pdfPositioningPanel.Controls.Count)
            {
                return null;
            }

            return (PDFPageControl)pdfPositioningPanel.Controls[page];
		}

        public event EventHandler<EventArgs<SigFieldDetails>> OnSignatureClicked;
        public event EventHandler<EventArgs<SigFieldDetails>> OnRunTimeSignatureSign;

		
        /// <summary>
        /// A double-click on the panel raises OnSignatureClicked with no field.
        /// </summary>
        private void pdfPositioningPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (OnSignatureClicked != null)
                OnSignatureClicked(this, new EventArgs<SigFieldDetails>(null));
        }

        /// <summary>
        /// Returns false, after resuming layout, when the field's page is not found. Otherwise it
        /// scrolls the page into view and then further down so the field's top lands about
        /// mid-view. AutoScrollPosition reads back negative, hence Math.Abs before adding. Example:
        /// field top 900, client height 429 adds 900 - 214 = 686 pixels.
        /// </summary>
        public bool JumpToField(SigFieldDetails fieldDetails)
        {
            SuspendLayout();

            PDFPageControl fieldpage = GetPageControl(fieldDetails.PageNumber - 1);
            if (fieldpage == null)
            {
                ResumeLayout();
                return false;
            }

            Rectangle rect = fieldpage.GetSigboxClientRectangle(fieldpage.XFactor, fieldpage.YFactor, fieldDetails);
            pdfPositioningPanel.AllowScrollToView = true;
            Point offsetPoint = new Point(0, Math.Max(0, rect.Top));
            pdfPositioningPanel.AutoScrollOffset = offsetPoint;

            pdfPositioningPanel.ScrollControlIntoView(fieldpage);

            Point scrollpos = pdfPositioningPanel.AutoScrollPosition;
            scrollpos.Y = Math.Abs(scrollpos.Y);
            scrollpos.Y += Math.Max(0, rect.Top - (ClientRectangle.Height / 2));
            pdfPositioningPanel.AutoScrollPosition = scrollpos;

            fieldpage.Refresh();
            pdfPositioningPanel.AllowScrollToView = false;

            // Kept in step so a later resize restores this position.
            currentScrollPosition = scrollpos.Y;
            ResumeLayout();

            // start track field
            if (fieldDetails.RequireSave)
            {
                StartTracker(fieldDetails);
            }

		    Refresh();

		    return true;
        }
        
        /// <summary>
        /// Draws a border inside each cell of the first row; shrinking by one pixel on each side
        /// and then reducing width and height by one keeps the right and bottom edges inside the
        /// cell.
        /// </summary>
        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
		{
			if (e.Row == 0)
			{
				Pen pen = new Pen (borderColor);
				Rectangle rc = e.CellBounds;
				rc.Inflate (-1, -1);
				--rc.Width;
				--rc.Height;
				e.Graphics.DrawRectangle (pen, rc);
			}
		}

        /// <summary>
        /// Clamped at the last page, so pressing it there scrolls the last page into view again.
        /// </summary>
        private void btnPageUp_Click (object sender, System.EventArgs e)
		{
			currentPage++;
			if (currentPage >= pageCount)
			{
				currentPage = pageCount - 1;
			}

			GoToPageNumber (currentPage);
		}

		private PDFPageControl GetPageControl (SigFieldDetails sf)
		{
			return GetPageControl (sf.PageNumber - 1);
		}

		/// <summary>
		/// Matches the zero-based PageNumber; returns null when there are no pages or none matches.
		/// </summary>
		public PDFPageControl GetPageControl (int pageNumber)
		{
            if (pdfPositioningPanel.Controls.Count == 0)
            {
                return null;
            }

            foreach (Control c in pdfPositioningPanel.Controls)
            {
                PDFPageControl page = c as PDFPageControl;
                if (page != null)
                {
                    if (page.PageNumber == pageNumber)
                    {
                        return page;
                    }
                }
            }

            return null;
		}

		/// <summary>
		/// Scrolls and updates both the page box and currentPage only when the page exists;
		/// otherwise nothing changes.
		/// </summary>
		private void GoToPageNumber(int pageNumber)
		{
			PDFPageControl page = this.GetPageControl(pageNumber);

			if (page != null)
			{
                pdfPositioningPanel.AllowScrollToView = true;
                pdfPositioningPanel.ScrollControlIntoView(page);
                pdfPositioningPanel.AllowScrollToView = false;

                txtCurrentPage.Text = Convert.ToString(page.PageNumber + 1);
				currentPage = page.PageNumber;
			}
		}

        private void btnPageDown_Click(object sender, System.EventArgs e)
		{
			currentPage--;

			if (currentPage < 0)
			{
				currentPage = 0;
			}

			GoToPageNumber (currentPage);
		}

		/// <summary>
		/// Only Escape is handled, and only while this control itself has focus.
		/// </summary>
		private void PDFControl_KeyDown (object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				KillTracker ();
			}
		}

	    public string CustomButtonCaption
	    {
            get { return btnCustomAction.Text; }
            set { btnCustomAction.Text = value; }
	    }

        /// <summary>
        /// Stored only; it is applied to the button at the next LoadPDF.
        /// </summary>
        public bool CustomButtonVisible
        {
            get { return m_allowSetCustomButtonVisible; }
            set { m_allowSetCustomButtonVisible = value; }
        }

	    /// <summary>
	    /// Read when a tracker is created, so a change only affects trackers started afterwards.
	    /// </summary>
	    public bool EnableFieldDesign
	    {
            get { return m_enableFieldDesign; }
            set { m_enableFieldDesign = value; }
	    }

	    public event EventHandler CustomActionClick;
        
        private void btnCustomAction_Click (object sender, System.EventArgs e)
		{
            if (CustomActionClick != null)
            {
                CustomActionClick(sender, e);
            }
		}

		/// <summary>
		/// Acts only on Enter. Text that does not parse, or a number outside 1..pageCount, ends in
		/// the catch, which puts the current one-based page back in the box.
		/// </summary>
		private void txtCurrentPage_KeyPress (object sender, KeyPressEventArgs e)
		{
		    if (e.KeyChar != '\r') return;
		    try
		    {
		        int pagenumber = Int32.Parse(txtCurrentPage.Text);
		        if (pagenumber <= 0)
		        {
		            throw new Exception();
		        }

		        if (pagenumber > pageCount)
		        {
		            throw new Exception();
		        }

		        GoToPageNumber(pagenumber - 1);
		    }
		    catch
		    {
		        txtCurrentPage.Text = Convert.ToString(currentPage + 1);
		    }
		}

		#endregion

		#region Members

		private string pdfFileName;
        private Color borderColor;

        /// <summary>
        /// Read by LoadPDF to show or hide the custom button.
        /// </summary>
        private bool m_allowSetCustomButtonVisible;
        private bool m_enableFieldDesign;
        /// <summary>
        /// True only during the first move call made inside StartTracker, so an out-of-page field
        /// does not cause the tracker to be rebuilt again.
        /// </summary>
        private bool trackerStarting;
		#endregion Members
    }
}
