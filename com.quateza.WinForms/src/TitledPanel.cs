/*
 * Draws a caption bar in a fixed colour across the top of a panel, with the caption text on it.
 * The constructor reserves that strip through the top padding, and OnPaint fills it and writes the
 * text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.quateza.WinForms.Panels
{
    /// <summary>
    /// A panel with a caption line at its top.
    /// </summary>
    public class TitledPanel : Panel
    {
        private const int CAPTION_HEIGHT = 20;
        private string captionText = "";

        public TitledPanel()
        {
            // The top padding keeps docked child controls below the 20-pixel caption.
            Padding = new Padding(0, CAPTION_HEIGHT, 0, 0);
            // Repaints on every resize, so the caption always spans the full width.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public string CaptionText
        {
            get { return captionText; }
            set { captionText = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CAPTION_HEIGHT);
            using (Brush brush = new SolidBrush(Colors.ColorFactory.Get(Colors.QuatezaColors.Blue)))
                e.Graphics.FillRectangle(brush, caption);
            // The text is left-aligned and vertically centred in the caption rectangle, in white
            // on the blue bar.
            TextRenderer.DrawText(e.Graphics, captionText, Font, caption, Color.White, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        }
    }
}
