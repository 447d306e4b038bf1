using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.Extension
{
    /// <summary>
    /// The content panel of a browser extension: the extension's pages in a web browser.
    /// </summary>
    public class BrowserExtensionPanel : ContentPanel
    {
        public BrowserExtensionPanel()
        {
            WebBrowser = new WebBrowser { Dock = DockStyle.Fill };
            Controls.Add(WebBrowser);
        }

        public WebBrowser WebBrowser { get; private set; }
    }
}
