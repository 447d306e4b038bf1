/*
 * Supplies a flat silver-gray palette to the professional tool strip renderer. It overrides the
 * tool strip background gradient and the colors for selected, pressed and checked buttons. Each
 * property returns a fixed color held in a static field; every other color comes unchanged from
 * ProfessionalColorTable.
 */
using System.Drawing;
using System.Windows.Forms;


namespace BranoZa.Components.CommonUI
{
	public class SilverToolStripColorTable : ProfessionalColorTable
	{
        /// <summary>
        /// The tool strip background runs from light gray through a lighter gray to white.
        /// </summary>
        static readonly Color toolStripGradientBegin = Color.FromArgb(235, 235, 235);
        static readonly Color toolStripGradientMiddle = Color.FromArgb(245, 245, 245);
        static readonly Color toolStripGradientEnd = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Selected buttons get three near-white stops, giving an almost flat fill inside a light
        /// gray border.
        /// </summary>
        static Color buttonSelectedBorder = Color.FromArgb(214, 214, 214);
        static Color buttonSelectedGradientBegin = Color.FromArgb(254, 254, 254);
        static Color buttonSelectedGradientMiddle = Color.FromArgb(254, 254, 254);
        static Color buttonSelectedGradientEnd = Color.FromArgb(254, 254, 254);

        /// <summary>
        /// Pressed buttons get a flat mid gray fill with a darker gray border.
        /// </summary>
        static Color buttonPressedBorder = Color.FromArgb(169, 169, 169);
        static Color buttonPressedGradientBegin = Color.FromArgb(223, 223, 223);
        static Color buttonPressedGradientMiddle = Color.FromArgb(223, 223, 223);
        static Color buttonPressedGradientEnd = Color.FromArgb(223, 223, 223);

        /// <summary>
        /// Checked buttons reuse the pressed fill and border values.
        /// </summary>
        static Color buttonCheckedGradientBegin = Color.FromArgb(223, 223, 223);
        static Color buttonCheckedGradientMiddle = Color.FromArgb(223, 223, 223);
        static Color buttonCheckedGradientEnd = Color.FromArgb(223, 223, 223);
        static Color buttonCheckedHighlightBorder = Color.FromArgb(169, 169, 169);

        #region override properities
        public override System.Drawing.Color ToolStripGradientBegin
        {
            get { return toolStripGradientBegin; }
        }
        public override System.Drawing.Color ToolStripGradientMiddle
        {
            get { return toolStripGradientMiddle; }
        }
        public override System.Drawing.Color ToolStripGradientEnd
        {
            get { return toolStripGradientEnd; }
        }

        public override System.Drawing.Color ButtonSelectedBorder
        {
            get { return buttonSelectedBorder; }
        }
        public override System.Drawing.Color ButtonSelectedGradientBegin
        {
            get { return buttonSelectedGradientBegin; }
        }
        public override System.Drawing.Color ButtonSelectedGradientMiddle
        {
            get { return buttonSelectedGradientMiddle; }
        }
        public override System.Drawing.Color ButtonSelectedGradientEnd
        {
            get { return buttonSelectedGradientEnd; }
        }
        /// <summary>
        /// The selected highlight reuses the gradient begin color, and the highlight border reuses
        /// the selected border, so highlighting looks the same as the selected fill.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedHighlight
        {
            get { return buttonSelectedGradientBegin; }
        }
        public override System.Drawing.Color ButtonSelectedHighlightBorder
        {
            get { return buttonSelectedBorder; }
        }

        public override System.Drawing.Color ButtonPressedBorder
        {
            get { return buttonPressedBorder; }
        }
        public override System.Drawing.Color ButtonPressedGradientBegin
        {
            get { return buttonPressedGradientBegin; }
        }
        public override System.Drawing.Color ButtonPressedGradientMiddle
        {
            get { return buttonPressedGradientMiddle; }
        }
        public override System.Drawing.Color ButtonPressedGradientEnd
        {
            get { return buttonPressedGradientEnd; }
        }
        /// <summary>
        /// The pressed highlight and its border likewise reuse the pressed begin color and border.
        /// </summary>
        public override System.Drawing.Color ButtonPressedHighlight
        {
            get { return buttonPressedGradientBegin; }
        }
        public override System.Drawing.Color ButtonPressedHighlightBorder
        {
            get { return buttonPressedBorder; }
        }
        public override System.Drawing.Color ButtonCheckedGradientBegin
        {
            get { return buttonCheckedGradientBegin; }
        }
        /// <summary>
        /// Middle and End both return the Begin color, so the checked fill is flat.
        /// </summary>
        public override System.Drawing.Color ButtonCheckedGradientMiddle
        {
            get { return buttonCheckedGradientBegin; }
        }
        public override System.Drawing.Color ButtonCheckedGradientEnd
        {
            get { return buttonCheckedGradientBegin; }
        }
        public override System.Drawing.Color ButtonCheckedHighlight
        {
            get { return buttonCheckedGradientBegin;}
        }
        public override System.Drawing.Color ButtonCheckedHighlightBorder
        {
            get { return buttonCheckedHighlightBorder; }
        }
        #endregion
	}
}
