/*
 * Draws a control entirely from images instead of standard button chrome. Mouse enter and leave
 * set a highlight flag, and changes to the flag, the enabled state or any image call Invalidate.
 * OnPaint then draws whichever image CurrentImage picks, stretched over the client area.
 * Optionally it first clears the background to the parent's colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace com.quateza.WinForms.Buttons
{
    /// <summary>
    /// A button drawn as an image: NormalImage, HighlightImage while the mouse is over it, and
    /// DisabledImage when it is disabled.
    /// </summary>
    public class IconButton : Control
    {
        private Image normalImage, highlightImage, disabledImage;
        /// <summary>
        /// True between mouse enter and leave; it only selects the image, and click handling is
        /// left to Control.
        /// </summary>
        private bool highlighted;

        public IconButton()
        {
            // UserPaint and AllPaintingInWmPaint let OnPaint do all the drawing, double buffering
            // avoids flicker on repaint, and a transparent BackColor becomes allowed.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            Cursor = Cursors.Hand;
        }

        public Image NormalImage
        {
            get { return normalImage; }
            // Each image setter calls Invalidate, so a new image appears on the next paint.
            set { normalImage = value; Invalidate(); }
        }

        public Image HighlightImage
        {
            get { return highlightImage; }
            set { highlightImage = value; Invalidate(); }
        }

        public Image DisabledImage
        {
            get { return disabledImage; }
            set { disabledImage = value; Invalidate(); }
        }

        /// <summary>
        /// Fills the area around the image with the parent's back colour.
        /// </summary>
        public bool FillBaseRectWithParentColor { get; set; }

        /// <summary>The image the button shows now.</summary>
        private Image CurrentImage
        {
            // Disabled wins: a disabled button shows disabledImage even when it is null, and then
            // draws nothing. Otherwise the highlight image is used only while hovered and only if
            // it is set, falling back to normalImage.
            get { return !Enabled ? disabledImage : (highlighted && highlightImage != null ? highlightImage : normalImage); }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The flag changes the image CurrentImage returns, so the control is repainted at
            // once.
            highlighted = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            highlighted = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Repaints so the switch between the disabled image and the others is shown.
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without a parent there is no colour to take, so the clear is skipped.
            if (FillBaseRectWithParentColor && Parent != null)
                e.Graphics.Clear(Parent.BackColor);
            if (CurrentImage != null)
                e.Graphics.DrawImage(CurrentImage, ClientRectangle);
            base.OnPaint(e);
        }
    }
}
