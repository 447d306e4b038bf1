/*
 * Gives the EndUser tool strips and menus a fixed colour scheme. EndUserToolStripRenderer is a
 * ToolStripProfessionalRenderer that uses EndUserColorTable unless another table is passed to its
 * second constructor. The table overrides the professional colour properties with static values.
 * Each value is either a fixed RGB colour or a SystemColors entry, so some parts follow the
 * Windows system colours while others stay the same under any theme.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.EndUser
{
    public class EndUserToolStripRenderer : ToolStripProfessionalRenderer
    {
        #region パブリック メソッド

        /// <summary>
        /// EndUserToolStripRenderer クラスの新しいインスタンスを初期化します。
        /// </summary>
        public EndUserToolStripRenderer()
            : base(new EndUserColorTable())
        { }

        /// <summary>
        /// カラー テーブルを指定して EndUserToolStripRenderer クラスの新しいインスタンスを初期化します。
        /// </summary>
        public EndUserToolStripRenderer(ProfessionalColorTable colorTable)
            : base(colorTable)
        { }

        #endregion
    }

    /// <summary>
    /// Each override returns the static field of the same name. These fields are shared by all
    /// instances and never reassigned here, so every table gives the same colours.
    /// </summary>
    public class EndUserColorTable : ProfessionalColorTable
    {
        #region 配色

        // ツールバーの配色
        private static Color imageMarginGradientBegin = Color.FromArgb(241, 241, 241);
        /// <summary>
        /// The three image-margin stops all use the grey (241,241,241), so the margin beside menu
        /// item images is drawn as one flat colour.
        /// </summary>
        private static Color imageMarginGradientEnd = Color.FromArgb(241, 241, 241);
        private static Color imageMarginGradientMiddle = Color.FromArgb(241, 241, 241);
        private static Color menuBorder = SystemColors.ControlDark;
        /// <summary>
        /// A fixed blue (49,106,197) border around a highlighted menu item, drawn around the light
        /// blue (193,210,238) selection fill.
        /// </summary>
        private static Color menuItemBorder = Color.FromArgb(49, 106, 197);
        /// <summary>
        /// The pressed-item gradient runs from (251,251,249) through the middle stop (250,249,245)
        /// to (248,247,240), a barely visible darkening.
        /// </summary>
        private static Color menuItemPressedGradientBegin = Color.FromArgb(251, 251, 249);
        private static Color menuItemPressedGradientEnd = Color.FromArgb(248, 247, 240);
        private static Color menuItemPressedGradientMiddle = Color.FromArgb(250, 249, 245);
        /// <summary>
        /// MenuItemSelected and both selected gradient stops share (193,210,238), so a hovered item
        /// is filled in one flat colour.
        /// </summary>
        private static Color menuItemSelected = Color.FromArgb(193, 210, 238);
        private static Color menuItemSelectedGradientBegin = Color.FromArgb(193, 210, 238);
        private static Color menuItemSelectedGradientEnd = Color.FromArgb(193, 210, 238);
        /// <summary>
        /// The menu strip gradient goes from ControlLight to ControlLightLight, following the
        /// system palette.
        /// </summary>
        private static Color menuStripGradientBegin = SystemColors.ControlLight;
        private static Color menuStripGradientEnd = SystemColors.ControlLightLight;
        private static Color overflowButtonGradientBegin = SystemColors.ControlLight;
        /// <summary>
        /// The overflow button gradient spans ControlLight to ControlDarkDark, a much stronger
        /// contrast than the other gradients.
        /// </summary>
        private static Color overflowButtonGradientEnd = SystemColors.ControlDarkDark;
        private static Color separatorDark = SystemColors.ControlDark;
        private static Color separatorLight = SystemColors.Control;
        /// <summary>
        /// The border is a fixed RGB value (163,163,124), while the gradient stops below come from
        /// SystemColors.
        /// </summary>
        private static Color toolStripBorder = Color.FromArgb(163, 163, 124);
        /// <summary>
        /// The tool strip gradient runs ControlLight, then Control in the middle, then ControlDark,
        /// from light to dark.
        /// </summary>
        private static Color toolStripGradientBegin = SystemColors.ControlLight;
        private static Color toolStripGradientEnd = SystemColors.ControlDark;
        private static Color toolStripGradientMiddle = SystemColors.Control;

        /// <summary>
        /// The drop-down background is a fixed near-white, (252,252,249), that does not follow the
        /// system colours.
        /// </summary>
        private static Color toolStripDropDownBackground = Color.FromArgb(252, 252, 249);

        /// <summary>
        /// The grip uses the darkest and lightest system control colours for its contrast.
        /// </summary>
        private static Color gripDark = SystemColors.ControlDarkDark;
        private static Color gripLight = SystemColors.ControlLightLight;
        private static Color toolStripPanelGradientBegin = SystemColors.ControlLight;
        private static Color toolStripPanelGradientEnd = SystemColors.ControlLightLight;

        #endregion

        public override Color ImageMarginGradientBegin
        {
            get { return imageMarginGradientBegin; }
        }

        public override Color ImageMarginGradientEnd
        {
            get { return imageMarginGradientEnd; }
        }

        public override Color ImageMarginGradientMiddle
        {
            get { return imageMarginGradientMiddle; }
        }

        public override Color GripDark
        {
            get
            {
                return gripDark;
            }
        }

        public override Color GripLight
        {
            get
            {
                return gripLight;
            }
        }

        public override Color MenuBorder
        {
            get { return menuBorder; }
        }

        public override Color MenuItemBorder
        {
            get { return menuItemBorder; }
        }

        public override Color MenuItemPressedGradientBegin
        {
            get { return menuItemPressedGradientBegin; }
        }

        public override Color MenuItemPressedGradientEnd
        {
            get { return menuItemPressedGradientEnd; }
        }

        public override Color MenuItemPressedGradientMiddle
        {
            get { return menuItemPressedGradientMiddle; }
        }

        public override Color MenuItemSelected
        {
            get { return menuItemSelected; }
        }

        public override Color MenuItemSelectedGradientBegin
        {
            get { return menuItemSelectedGradientBegin; }
        }

        public override Color MenuItemSelectedGradientEnd
        {
            get { return menuItemSelectedGradientEnd; }
        }

        public override Color MenuStripGradientBegin
        {
            get { return menuStripGradientBegin; }
        }

        public override Color MenuStripGradientEnd
        {
            get { return menuStripGradientEnd; }
        }

        public override Color OverflowButtonGradientBegin
        {
            get { return overflowButtonGradientBegin; }
        }

        public override Color OverflowButtonGradientEnd
        {
            get { return overflowButtonGradientEnd; }
        }

        public override Color SeparatorDark
        {
            get { return separatorDark; }
        }

        /// <summary>
        /// SeparatorDark (ControlDark) and SeparatorLight (Control) give the shadow and highlight
        /// lines of a separator.
        /// </summary>
        public override Color SeparatorLight
        {
            get { return separatorLight; }
        }

        public override Color ToolStripBorder
        {
            get { return toolStripBorder; }
        }

        public override Color ToolStripGradientBegin
        {
            get { return toolStripGradientBegin; }
        }

        public override Color ToolStripGradientEnd
        {
            get { return toolStripGradientEnd; }
        }

        public override Color ToolStripGradientMiddle
        {
            get { return toolStripGradientMiddle; }
        }

        // ツールバー項目の背景色
        public override Color ToolStripDropDownBackground
        {
            get { return toolStripDropDownBackground; }
        }

        /// <summary>
        /// ToolStripPanel のグラジエント (勾配) の始点の色を取得します。
        /// </summary>
        public override System.Drawing.Color ToolStripPanelGradientBegin
        {
            get
            {
                return toolStripPanelGradientBegin;
            }
        }

        /// <summary>
        /// ToolStripPanel のグラジエント (勾配) の終点の色を取得します。
        /// </summary>
        public override System.Drawing.Color ToolStripPanelGradientEnd
        {
            get
            {
                return toolStripPanelGradientEnd;
            }
        }
    }
}
