/*
 * A user control shows a rectangle with a dotted border and three black handles that can be moved
 * and resized with the mouse. Each paint lays out the handles from the current client size.
 * Hovering runs Hit_Test, which picks a cursor and stores in CurrBorder the border the next
 * left-button drag will use. MouseMove then either moves the control or grows it, and MouseUp
 * raises OnTrackerMove once the gesture ends. A context menu's Delete item raises the static
 * DeleteTracker event, which is shared by all instances.
 */
using System;
using System.Collections.Generic;
using PenPDFLib;
using com.quateza.offlineclient.Utils;
using System.Windows.Forms;
using System.Drawing;
using log4net;

namespace com.quateza.offlineclient.CustomControls
{
    public class RectTracker : UserControl
    {
        /// <summary>
        /// Signature of the static DeleteTracker event; the tracker being deleted is passed as the
        /// argument, since the event has no sender.
        /// </summary>
        public delegate void RectTrackerNotification(RectTracker tracker);
        /// <summary>
        /// Handle rectangles in client coordinates: [0] bottom-right, [1] bottom-centre, [2]
        /// right-centre. They stay empty until the first paint, so hovering earlier matches no
        /// handle.
        /// </summary>
        Rectangle[] smallRect = new Rectangle[3];
        Size square = new Size(6, 6);
        /// <summary>
        /// Static, so each subscriber hears deletions from every RectTracker and must use the
        /// argument to know which one.
        /// </summary>
        public static event RectTrackerNotification DeleteTracker;

        private static readonly ILog log = log4net.LogManager.GetLogger(typeof(RectTracker));

        private static void FireDeleteTracker(RectTracker tracker)
        {
            if (DeleteTracker != null)
                RectTracker.DeleteTracker(tracker);
        }

        public event EventHandler OnTrackerMove;
        public event EventHandler TrackerMoving;
        private Rectangle draggingRectangle;
        private Point lastMousePos;
        private bool bTracking;
        private bool bResizing;
        /// <summary>
        /// True while no left-button drag is in progress, so the first move of a drag only
        /// initializes state.
        /// </summary>
        bool isFirst = true;
        private Point prevLeftClick;

        /// <summary>
        /// Hit_Test only ever sets RB_NONE, RB_RIGHT, RB_BOTTOM and RB_BOTTOMRIGHT.
        /// </summary>
        private enum RESIZE_BORDER
        {
            RB_NONE = 0,
            RB_TOP,
            RB_RIGHT,
            RB_BOTTOM,
            RB_LEFT,
            RB_TOPLEFT,
            RB_TOPRIGHT,
            RB_BOTTOMLEFT,
            RB_BOTTOMRIGHT
        };
        /// <summary>
        /// The handles sit in the corner areas left by a 6-pixel inset. For a 100x50 client the
        /// inset gives (6,6,88,38), putting handle 0 at (94,44), handle 1 at (47,44) and handle 2
        /// at (94,22).
        /// </summary>
        private void SetRectangles(Rectangle clipRectangle)
        {
            Rectangle r = clipRectangle;
            r.Inflate(-6, -6);
           
            smallRect[0] = new Rectangle(new Point(r.X + r.Width, r.Y + r.Height), square);
            smallRect[1] = new Rectangle(new Point(r.X + r.Width / 2 - square.Width / 2, r.Y + r.Height), square);
            smallRect[2] = new Rectangle(new Point(r.X + r.Width, r.Y + r.Height / 2 - square.Height / 2), square);
        }
        /// <summary>
        /// The bottom-right handle is checked first, so it wins where handles overlap on small
        /// trackers. Any other point selects RB_NONE, which means move.
        /// </summary>
        private bool Hit_Test(Point point)
        {
            if (smallRect[0].Contains(point))
            {
                Cursor.Current = Cursors.SizeNWSE;
                CurrBorder = RESIZE_BORDER.RB_BOTTOMRIGHT;
                return true;
            }
            else if (smallRect[1].Contains(point))
            {
                Cursor.Current = Cursors.SizeNS;
                CurrBorder = RESIZE_BORDER.RB_BOTTOM;
                return true;
            }
            else if (smallRect[2].Contains(point))
            {
                Cursor.Current = Cursors.SizeWE;
                CurrBorder = RESIZE_BORDER.RB_RIGHT;
                return true;
            }
            else
            {
                Cursor.Current = Cursors.Hand;
                CurrBorder = RESIZE_BORDER.RB_NONE;
                return true;
            }

        }

        public bool Hit_Test(int x, int y)
        {
            return Hit_Test(new Point(x, y));
        }
 
        protected override void  OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Pen dottedPen = new Pen(Color.Black, 2f);
            dottedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            // Border and handles are laid out from the whole control, also when only a part of it
            // is repainted.
            e.Graphics.DrawRectangle(dottedPen, ClientRectangle);
            dottedPen.Dispose();

            // Recomputed on each paint so the handles follow the size set by ResizeBorder.
            SetRectangles(ClientRectangle);
            e.Graphics.FillRectangles(Brushes.Black, smallRect);
            e.Graphics.DrawRectangles(Pens.Black, smallRect);
        }

        private RESIZE_BORDER CurrBorder;
        public event EventHandler TrackerDoubleClick;

        private void RectTracker_DoubleClick(object sender, EventArgs e)
        {

            log.Debug("Tracker doubleclick");
            // Cursor position is mapped into the parent's coordinates because Bounds is expressed
            // there.
            Point pt = this.Parent.PointToClient(Cursor.Position);
            if (this.Bounds.Contains(pt))
            {
                if (TrackerDoubleClick != null)
                    TrackerDoubleClick(this, e);
            }
        
        }

        /// <summary>
        /// Grows the control by the mouse travel since prevLeftClick. Only width and height change,
        /// so the top-left stays fixed and e stays in the same coordinate frame. Example:
        /// prevLeftClick.X 90 and e.X 95 make Width grow by 5.
        /// </summary>
        public void ResizeBorder(MouseEventArgs e)
        {
            bResizing = true;
            switch (CurrBorder)
            {
                case RESIZE_BORDER.RB_RIGHT:
                    this.Width += e.X - prevLeftClick.X;
                    break;
                case RESIZE_BORDER.RB_BOTTOM:
                    this.Height += e.Y - prevLeftClick.Y;
                    break;
                case RESIZE_BORDER.RB_BOTTOMRIGHT:
                    this.Height += e.Y - prevLeftClick.Y;
                    this.Width += e.X - prevLeftClick.X;
                    break;

            }

            prevLeftClick.X = e.X;
            prevLeftClick.Y = e.Y;
        }
        /// <summary>
        /// Resets both gesture flags; prevLeftClick and lastMousePos become the reference points
        /// for resize and drag deltas.
        /// </summary>
        private void RectTracker_MouseDown(object sender, MouseEventArgs e)
        {
            bTracking = false;
            bResizing = false;
            log.Debug("Tracker mousedown");
            lastMousePos.X = e.X;
            lastMousePos.Y = e.Y;
            prevLeftClick = lastMousePos;
        }
        private void RectTracker_MouseMove(object sender, MouseEventArgs e)
        {
            // With design disabled, moves do nothing and the cursor and border stay unchanged.
            if (!m_enableDesign)
            {
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (CurrBorder == RESIZE_BORDER.RB_NONE)
                {
                    DragTracker(e);

                }
                else
                {
                    ResizeBorder(e);
                }
            }
            else
            {
                // CurrBorder is refreshed only while no button is pressed, so the border chosen on
                // hover holds for the whole drag.
                isFirst = true;
                Hit_Test(e.X, e.Y);
            }
        }
        /// <summary>
        /// The new offset is draggingRectangle's location plus the mouse travel since lastMousePos.
        /// It is turned into parent coordinates through screen space and assigned to Location. For
        /// example, from offset (0,0), a move from (10,10) to (15,10) shifts the control 5 pixels
        /// right.
        /// </summary>
        private void DragTracker(MouseEventArgs e)
        {
            if (isFirst)
            {
                // The first move only captures the client rectangle, whose location is (0,0), and
                // marks tracking; the control does not move yet.
                prevLeftClick = new Point(e.X, e.Y);
                draggingRectangle = this.ClientRectangle;
                isFirst = false;
                bTracking = true;
            }
            else
            {
                Point p= new Point(draggingRectangle.Location.X + e.X - lastMousePos.X,
                          draggingRectangle.Location.Y + e.Y - lastMousePos.Y);
                Rectangle r=draggingRectangle;
                r.Location=p;

                lastMousePos = new Point(e.X, e.Y);
                draggingRectangle = r;
                log.Debug("Dragging the signature field: " + draggingRectangle.X.ToString() + "," + draggingRectangle.Y.ToString());

                this.Location = this.Parent.PointToClient(this.PointToScreen(draggingRectangle.Location));
                if (TrackerMoving != null)
                    TrackerMoving(this, EventArgs.Empty);
            }
        }
        private void RectTracker_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                log.Debug("Tracker mouseup");
            
                // The resize branch is skipped after a drag because CurrBorder is RB_NONE. Either
                // gesture raises OnTrackerMove just once, at release.
                if (bTracking && CurrBorder == RESIZE_BORDER.RB_NONE)
                {
                    this.Location = this.Parent.PointToClient(this.PointToScreen(draggingRectangle.Location));
                    OnTrackerMove(this, EventArgs.Empty);
                    bTracking = false;
                }
                else if (bResizing)
                {
                    OnTrackerMove(this, EventArgs.Empty);
                    bResizing = false;
                }
                // Refreshes the cursor and CurrBorder for the release position.
                Hit_Test(e.X, e.Y);
            }
            catch (Exception ex)
            {
                // Errors during release are logged and not rethrown.
                log.Error(" Exception while mouseUp in RectTracker", ex);
            }
        }
        
        

        public RectTracker(Rectangle rect, bool enableDesign)
        {
            m_enableDesign = enableDesign;
            // This value is replaced by the client rectangle when a drag starts.
            draggingRectangle = rect;
            InitializeComponent(rect);
            this.Bounds = rect;
            this.Name = "RectTracker";
            this.ResumeLayout(false);
            this.DoubleBuffered = true;
            
            MouseMove += new MouseEventHandler(RectTracker_MouseMove);
            MouseUp += new MouseEventHandler(RectTracker_MouseUp);
            MouseDown += new MouseEventHandler(RectTracker_MouseDown);
            // Only a double-click inside Bounds reaches TrackerDoubleClick.
            MouseDoubleClick += new MouseEventHandler(this.RectTracker_DoubleClick);
            bTracking = false;
            bResizing = false;
        }


        bool m_enableDesign;

        private System.Windows.Forms.ToolStripMenuItem deleteItem;
        com.quateza.WinForms.Menus.QuatezaContextMenuStrip contextMenuStrip;

        /// <summary>
        /// Builds the context menu whose Delete item raises DeleteTracker, and sets a stretched
        /// background image.
        /// </summary>
        private void InitializeComponent(Rectangle r)
        {
            this.SuspendLayout();
            
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteItem.Name = "deleteItem";
            this.deleteItem.Size = new System.Drawing.Size(152, 22);
            this.deleteItem.Text = "Delete";
            this.deleteItem.Click += new System.EventHandler(this.deleteItem_Click);
            this.contextMenuStrip = new com.quateza.WinForms.Menus.QuatezaContextMenuStrip();
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                                                                                          this.deleteItem});
            this.contextMenuStrip.Layout = com.quateza.WinForms.Menus.StripRendererFactory.RenderType.Office2003_Orange;
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStrip_Closing);
            this.ContextMenuStrip = contextMenuStrip;
            BackgroundImage = com.quateza.offlineclient.CustomControls.Properties.Resources.Signature_Box;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Name = "RectTracker";
            
            this.ResumeLayout(false);
        }

  
        private void deleteItem_Click(object sender, System.EventArgs e)
        {
            FireDeleteTracker(this);
        }
        private void contextMenuStrip_Closing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
        {
        }
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
