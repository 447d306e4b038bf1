using System.Collections.Generic;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.CommonUI;

/// <summary>
/// Bar with a NavigateToolStrip holding one button for each NavigateEvent; the buttons work on
/// the associated WebBrowser through a WebBrowserNavigator, which also enables back and forward.
/// </summary>
public class NavigateBar : UserControl, ILocalizable
{
    public NavigateToolStrip NavigateToolStrip { get; private set; }

    public Dictionary<NavigateEvent, ToolStripItem> NavigateItems { get; private set; }

    private WebBrowser browser;
    private WebBrowserNavigator navigator;

    public NavigateBar()
    {
        NavigateToolStrip = new NavigateToolStrip();
        NavigateToolStrip.Dock = DockStyle.Fill;
        NavigateToolStrip.GripStyle = ToolStripGripStyle.Hidden;
        NavigateItems = new Dictionary<NavigateEvent, ToolStripItem>();
        // Each button shows the enum name until Localize runs. Its Tag carries the event that
        // NavigateItem_Click switches on.
        foreach (NavigateEvent navigateEvent in new[] { NavigateEvent.GoBack, NavigateEvent.GoForward, NavigateEvent.GoHome, NavigateEvent.Refresh })
        {
            ToolStripButton button = new ToolStripButton(navigateEvent.ToString());
            button.Tag = navigateEvent;
            button.Click += NavigateItem_Click;
            NavigateItems.Add(navigateEvent, button);
            NavigateToolStrip.Items.Add(button);
        }
        // The height is read after the buttons are added, so the bar fits the filled tool strip.
        Height = NavigateToolStrip.Height;
        Controls.Add(NavigateToolStrip);
    }

    public void AssociateWebBrowser(WebBrowser webBrowser)
    {
        // Back and forward stay enabled until the navigator raises its change events.
        browser = webBrowser;
        navigator = new WebBrowserNavigator(webBrowser);
        navigator.CanGoBackChanged += (sender, e) => NavigateItems[NavigateEvent.GoBack].Enabled = navigator.CanGoBack;
        navigator.CanGoForwardChanged += (sender, e) => NavigateItems[NavigateEvent.GoForward].Enabled = navigator.CanGoForward;
    }

    /// <summary>
    /// Button texts from the language resources, as NavigateBar_GoBack and so on.
    /// </summary>
    public void Localize()
    {
        foreach (KeyValuePair<NavigateEvent, ToolStripItem> item in NavigateItems)
        {
            item.Value.Text = ResourceService.GetString("NavigateBar_" + item.Key);
        }
    }

    private void NavigateItem_Click(object sender, System.EventArgs e)
    {
        // Before AssociateWebBrowser there is no navigator, so a click does nothing.
        if (navigator == null)
        {
            return;
        }

        switch ((NavigateEvent)((ToolStripItem)sender).Tag)
        {
            case NavigateEvent.GoBack:
                navigator.GoBack();
                break;
            case NavigateEvent.GoForward:
                navigator.GoForward();
                break;
            case NavigateEvent.GoHome:
                navigator.GoHome();
                break;
            case NavigateEvent.Refresh:
                // Refresh goes to the browser itself, not through the navigator.
                browser.Refresh();
                break;
        }
    }
}
