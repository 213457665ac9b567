/*
 * Supplies menu renderers in two looks and a context menu strip that uses them.
 * StripRendererFactory.Get builds a professional renderer whose colour table is either the orange
 * variant or the default table. QuatezaContextMenuStrip asks the factory for a renderer when it is
 * created and again whenever Layout is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace com.quateza.WinForms.Menus
{
    /// <summary>
    /// Makes the renderers of the maker's menu looks.
    /// </summary>
    public class StripRendererFactory
    {
        public enum RenderType { Wacom, Office2003_Orange }

        public static ToolStripRenderer Get(RenderType type)
        {
            // Only Office2003_Orange gets the custom table; any other value gets the default
            // ProfessionalColorTable.
            ProfessionalColorTable colors = type == RenderType.Office2003_Orange ? (ProfessionalColorTable)new OrangeColors() : new ProfessionalColorTable();
            return new ToolStripProfessionalRenderer(colors);
        }

        private class OrangeColors : ProfessionalColorTable
        {
            /// <summary>
            /// The hover colour of a menu item comes from ColorFactory, so it always matches the
            /// orange used elsewhere.
            /// </summary>
            public override Color MenuItemSelected { get { return Colors.ColorFactory.Get(Colors.QuatezaColors.Orange); } }
            public override Color MenuItemBorder { get { return Color.DarkOrange; } }
        }
    }

    /// <summary>
    /// A context menu strip drawn in one of the maker's looks.
    /// </summary>
    public class QuatezaContextMenuStrip : ContextMenuStrip
    {
        private StripRendererFactory.RenderType layout;

        public QuatezaContextMenuStrip()
        {
            // At this point layout still holds the enum's first member, so a new strip starts with
            // the default colour table.
            Renderer = StripRendererFactory.Get(layout);
        }

        /// <summary>
        /// Hides an inherited member named Layout; setting it stores the value and swaps in a new
        /// renderer immediately.
        /// </summary>
        public new StripRendererFactory.RenderType Layout
        {
            get { return layout; }
            set { layout = value; Renderer = StripRendererFactory.Get(value); }
        }
    }
}
