using System.Windows.Forms;
using System.Drawing;

namespace com.quateza.offlineclient.CustomControls
{
    class PDFPositioningPanel : Panel
    {
        private bool allowScrollToControl=false;

        public bool AllowScrollToView
        {
            get { return this.allowScrollToControl; }
            set { this.allowScrollToControl = value; }
        }
        /// <summary>
        /// When disabled, returns the current scroll origin so focus changes never scroll the view.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current location prevents the panel from
            // scrolling to the active control when the panel loses and regains focus
            if (allowScrollToControl == true)
            {
                return base.ScrollToControl(activeControl);
            }
            else
            {
                return DisplayRectangle.Location;
            }
        }
        private void InitializeComponent()
        {
            this.allowScrollToControl = false;
        }
        /// <summary>
        /// Maps a point from the parent's client coordinates into this panel's; needs a non-null
        /// Parent.
        /// </summary>
        public Point LocalPoint(Point pt)
       {
        return this.PointToClient(this.Parent.PointToScreen(pt));
       }
    }
}
