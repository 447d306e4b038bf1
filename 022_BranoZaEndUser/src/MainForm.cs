using System.Drawing;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;

namespace BranoZa.EndUser
{
    /// <summary>
    /// The main window of the end-user edition; it watches the registered devices.
    /// </summary>
    public class MainForm : DeviceInfoApplicationForm
    {
        public MainForm()
        {
            this.BalloonTip = new EndUserBalloonTip();
            this.Text = Application.ProductName;
            this.Icon = Properties.Resources.BranoZaIcon;
            this.MinimumSize = new Size(640, 480);
        }
    }
}
