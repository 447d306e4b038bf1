/*
 * Holds the application's colors as public static, writable Color fields, grouped by the screens
 * and controls that read them, with nested classes for border and splitter states.
 */
namespace BranoZa.Components.CommonUI
{
    using System.Drawing;

    public class ColorPalette
    {
        public static Color ThemeBlue = Color.FromArgb(0, 97, 174);
        public static Color ThemeGray = Color.FromArgb(102, 102, 102);
        public static Color BorderLine = Color.FromArgb(204, 204, 204);
        public static Color Separator = Color.FromArgb(229, 229, 229);

        /// <summary>
        /// Color is a struct, so these aliases copy the value once at type initialization;
        /// assigning ThemeBlue later leaves LinkColor unchanged, and the same holds for every alias
        /// below.
        /// </summary>
        public static Color LinkColor = ThemeBlue;
        public static Color VisitedLinkColor = ThemeGray;

        public static Color HotNewsListItemLine = Color.FromArgb(229, 229, 229);
        /// <summary>
        /// The four-argument FromArgb takes alpha first, so this color has alpha 0 and is fully
        /// transparent; PluginHorizonalLine copies it.
        /// </summary>
        public static Color HotNewsHorizonalLine = Color.FromArgb(0, 131, 177, 214);
        public static Color MachineListFont = Color.FromArgb(102, 102, 102);
        public static Color DetailHighlightFont = Color.FromArgb(0, 146, 191);
        public static Color ListViewFirstSubItemBackground = Color.FromArgb(242, 242, 242);

        public static Color DeviceListViewBorder = BorderLine;

        public static Color PLuginListItemLine = HotNewsListItemLine;
        public static Color PluginHorizonalLine = HotNewsHorizonalLine;
        public static Color PLuginListFont = MachineListFont;
        public static Color PLuginListHeaderFont = Color.FromArgb(48, 48, 48);
        public static Color PLuginListHeaderGrayoutFont = Color.FromArgb(154, 154, 154);
        /// <summary>
        /// Enabled and Disabled repeat the values of BorderLine and Separator but are separate
        /// fields, so changing one set does not change the other.
        /// </summary>
        public class Border
        {
            public static Color Enabled = Color.FromArgb(204, 204, 204);
            public static Color Disabled = Color.FromArgb(229, 229, 229);
        }
        public class Spliter
        {
            public static Color TopGrad = Color.FromArgb(247, 247, 247);
            public static Color BottomGrad = Color.FromArgb(237, 237, 237);
            public static Color Pushed = Color.FromArgb(221, 221, 221);
        }
    }
}
