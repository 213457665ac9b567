using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace com.quateza.WinForms.Buttons
{
    /// <summary>
    /// A button with a vertical shade from white to its back colour, its image left and its text centred.
    /// </summary>
    public class ShadedButton : Button
    {
        private bool fillBaseRectWithParentColor;

        /// <summary>
        /// Fills the corners around the rounded face with the parent's back colour.
        /// </summary>
        public bool FillBaseRectWithParentColor
        {
            get { return fillBaseRectWithParentColor; }
            set { fillBaseRectWithParentColor = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle face = new Rectangle(0, 0, Width - 1, Height - 1);
            Color baseColor = fillBaseRectWithParentColor && Parent != null ? Parent.BackColor : BackColor;
            e.Graphics.Clear(baseColor);
            if (face.Width <= 0 || face.Height <= 0) return;
            Color shade = Enabled ? Colors.ColorFactory.Get(Colors.QuatezaColors.Orange) : SystemColors.Control;
            using (LinearGradientBrush brush = new LinearGradientBrush(face, Color.White, shade, LinearGradientMode.Vertical))
                e.Graphics.FillRectangle(brush, face);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, face);
            if (Image != null)
                e.Graphics.DrawImage(Image, 4, (Height - Image.Height) / 2, Image.Width, Image.Height);
            TextRenderer.DrawText(e.Graphics, Text, Font, face, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
