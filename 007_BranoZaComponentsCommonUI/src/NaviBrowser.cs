/*
 * Hosts a WebBrowser filling the control under a NavigateBar docked at the top, links the bar to
 * that browser at construction, and disposes the browser with the control.
 */
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI;

public class NaviBrowser : UserControl
{
    public WebBrowser Browser { get; set; }

    public NavigateBar NavigateBar { get; set; }

    public NaviBrowser()
    {
        InitializeComponent();

        NavigateBar.AssociateWebBrowser(Browser);
    }

    private void InitializeComponent()
    {
        Browser = new WebBrowser();
        NavigateBar = new NavigateBar();

        Browser.Dock = DockStyle.Fill;

        NavigateBar.Dock = DockStyle.Top;

        Controls.Add(Browser);
        Controls.Add(NavigateBar);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Browser.Dispose();
        }

        base.Dispose(disposing);
    }

    public void GoHome()
    {
        Browser.GoHome();
    }
}
