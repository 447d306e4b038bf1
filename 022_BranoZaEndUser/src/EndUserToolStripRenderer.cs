/*
 * Gives tool strips and menus a professional renderer with a fixed color table. Each color is a
 * static field shared by all table instances and returned by the matching override. Some colors
 * are fixed RGB values and the rest come from SystemColors. Gradients whose begin, middle and end
 * colors are equal draw as a flat fill.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.EndUser
{
    public class EndUserToolStripRenderer : System.Windows.Forms.ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Uses EndUserColorTable by default; the second constructor lets a caller pass any other
        /// ProfessionalColorTable.
        /// </summary>
        public EndUserToolStripRenderer()
            : base(new EndUserColorTable()) { }
        public EndUserToolStripRenderer(System.Windows.Forms.ProfessionalColorTable colorTable)
            : base(colorTable) { }
    }

    public class EndUserColorTable : System.Windows.Forms.ProfessionalColorTable
    {
        /// <summary>
        /// All three image-margin colors are the same gray (241, 241, 241), so the margin beside
        /// menu item images is a flat fill.
        /// </summary>
        static Color imageMarginGradientBegin = Color.FromArgb(241, 241, 241);
        static Color imageMarginGradientEnd = Color.FromArgb(241, 241, 241);
        static Color imageMarginGradientMiddle = Color.FromArgb(241, 241, 241);

        /// <summary>
        /// Grip and menu border colors come from the system palette instead of fixed values.
        /// </summary>
        static Color gripDark = SystemColors.ControlDarkDark;
        static Color gripLight = SystemColors.ControlLightLight;

        static Color menuBorder = SystemColors.ControlDark;
        /// <summary>
        /// Border color the renderer uses for menu items.
        /// </summary>
        static Color menuItemBorder = Color.FromArgb(49, 106, 197);

        /// <summary>
        /// Pressed items get a light three-stop gradient whose middle (250, 249, 245) lies channel
        /// by channel between the begin (251, 251, 249) and end (248, 247, 240) colors.
        /// </summary>
        static Color menuItemPressedGradientBegin = Color.FromArgb(251, 251, 249);
        static Color menuItemPressedGradientEnd = Color.FromArgb(248, 247, 240);
        static Color menuItemPressedGradientMiddle = Color.FromArgb(250, 249, 245);

        /// <summary>
        /// Selected items use one color for the plain fill and both gradient ends, so selection
        /// draws as a flat (193, 210, 238) fill.
        /// </summary>
        static Color menuItemSelected = Color.FromArgb(193, 210, 238);
        static Color menuItemSelectedGradientBegin = Color.FromArgb(193, 210, 238);
        static Color menuItemSelectedGradientEnd = Color.FromArgb(193, 210, 238);

        static Color menuStripGradientBegin = SystemColors.ControlLight;
        static Color menuStripGradientEnd = SystemColors.ControlLightLight;

        /// <summary>
        /// The overflow button gradient runs from ControlLight to ControlDarkDark.
        /// </summary>
        static Color overflowButtonGradientBegin = SystemColors.ControlLight;
        static Color overflowButtonGradientEnd = SystemColors.ControlDarkDark;

        static Color separatorDark = SystemColors.ControlDark;
        static Color separatorLight = SystemColors.Control;

        /// <summary>
        /// The tool strip border is a fixed RGB value, while the strip gradient runs from
        /// ControlLight through Control to ControlDark. The drop-down background is a fixed
        /// near-white.
        /// </summary>
        static Color toolStripBorder = Color.FromArgb(163, 163, 124);
        static Color toolStripGradientBegin = SystemColors.ControlLight;
        static Color toolStripGradientEnd = SystemColors.ControlDark;
        static Color toolStripGradientMiddle = SystemColors.Control;
        static Color toolStripDropDownBackground = Color.FromArgb(252, 252, 249);

        static Color toolStripPanelGradientBegin = SystemColors.ControlLight;
        static Color toolStripPanelGradientEnd = SystemColors.ControlLightLight;

        /// <summary>
        /// Each override returns its static field, so changing a field changes the color for every
        /// instance of this table.
        /// </summary>
        public override Color ImageMarginGradientBegin { get { return imageMarginGradientBegin; } }
        public override Color ImageMarginGradientEnd { get { return imageMarginGradientEnd; } }
        public override Color ImageMarginGradientMiddle { get { return imageMarginGradientMiddle; } }

        public override Color GripDark { get { return gripDark; } }
        public override Color GripLight { get { return gripLight; } }

        public override Color MenuBorder { get { return menuBorder; } }
        public override Color MenuItemBorder { get { return menuItemBorder; } }

        public override Color MenuItemPressedGradientBegin { get { return menuItemPressedGradientBegin; } }
        public override Color MenuItemPressedGradientEnd { get { return menuItemPressedGradientEnd; } }
        public override Color MenuItemPressedGradientMiddle { get { return menuItemPressedGradientMiddle; } }

        public override Color MenuItemSelected { get { return menuItemSelected; } }
        public override Color MenuItemSelectedGradientBegin { get { return menuItemSelectedGradientBegin; } }
        public override Color MenuItemSelectedGradientEnd { get { return menuItemSelectedGradientEnd; } }

        public override Color MenuStripGradientBegin { get { return menuStripGradientBegin; } }
        public override Color MenuStripGradientEnd { get { return menuStripGradientEnd; } }

        public override Color OverflowButtonGradientBegin { get { return overflowButtonGradientBegin; } }
        public override Color OverflowButtonGradientEnd { get { return overflowButtonGradientEnd; } }

        public override Color SeparatorDark { get { return separatorDark; } }
        public override Color SeparatorLight { get { return separatorLight; } }

        public override Color ToolStripBorder { get { return toolStripBorder; } }
        public override Color ToolStripGradientBegin { get { return toolStripGradientBegin; } }
        public override Color ToolStripGradientEnd { get { return toolStripGradientEnd; } }
        public override Color ToolStripGradientMiddle { get { return toolStripGradientMiddle; } }
        public override Color ToolStripDropDownBackground { get { return toolStripDropDownBackground; } }

        public override Color ToolStripPanelGradientBegin { get { return toolStripPanelGradientBegin; } }
        public override Color ToolStripPanelGradientEnd { get { return toolStripPanelGradientEnd; } }
    }
}
