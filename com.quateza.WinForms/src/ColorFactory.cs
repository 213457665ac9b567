/*
 * Maps each named colour to a fixed RGB value. Orange has its own branch, and every other value,
 * Blue and any integer cast to the enum, gets the default colour.
 */
using System.Drawing;

namespace com.quateza.WinForms.Colors
{
    public enum QuatezaColors { Orange, Blue }

    /// <summary>
    /// The colours of the maker's look.
    /// </summary>
    public static class ColorFactory
    {
        public static Color Get(QuatezaColors color)
        {
            switch (color)
            {
                case QuatezaColors.Orange: return Color.FromArgb(255, 204, 128);
                default: return Color.FromArgb(157, 148, 180);
            }
        }
    }
}
