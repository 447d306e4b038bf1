using System.Drawing;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.EndUser
{
    /// <summary>
    /// The main window of the end-user edition.
    /// </summary>
    public class MainForm : ApplicationForm
    {
        public MainForm()
        {
            this.Text = Application.ProductName;
            this.Icon = Properties.Resources.BranoZaIcon;
            this.MinimumSize = new Size(640, 480);
        }
    }
}
