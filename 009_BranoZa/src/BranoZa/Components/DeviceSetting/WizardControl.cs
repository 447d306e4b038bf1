/*
 * A TabControl whose WndProc, outside design mode, answers message 0x1328 with result 1 and skips
 * base handling. In the designer, every message goes through normally.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;

namespace BranoZa.Components.DeviceSetting
{
    public class WizardControl : TabControl
    {
        // ヘッダを非表示に
        protected override void WndProc(ref Message m)
        {
            if ((m.Msg == 0x1328) && !(DesignMode))
            {
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }
    }
}
