using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.quateza.WinForms.Panels
{
    /// <summary>
    /// The banner at the top of a window: a shaded band with its background image.
    /// </summary>
    public class QuatezaBanner : Panel
    {
        /// <summary>
        /// Stretches the background image over the banner instead of showing it at its size.
        /// </summary>
        public bool ScaleImage { get; set; }

        public QuatezaBanner()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0) return;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, Colors.ColorFactory.Get(Colors.QuatezaColors.Blue), Color.White, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, ClientRectangle);
            if (BackgroundImage != null)
            {
                if (ScaleImage)
                    e.Graphics.DrawImage(BackgroundImage, ClientRectangle);
                else
                    e.Graphics.DrawImage(BackgroundImage, 0, 0, BackgroundImage.Width, BackgroundImage.Height);
            }
        }
    }
}
