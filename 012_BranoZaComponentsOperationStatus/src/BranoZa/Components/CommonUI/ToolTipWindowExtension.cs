/*
 * Converts a point from one control's client coordinates to another control's client coordinates
 * by going through screen coordinates.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.Components.CommonUI {
    /// <summary>
    /// ToolTipClassの拡張メソッド
    /// </summary>
    public static class ToolTipWindowExtension {
        public static Point Transform(this Control control, Point pt, Control target) {
            Point pt1 = control.PointToScreen(pt);
            return target.PointToClient(pt1);
        }
    }
}
