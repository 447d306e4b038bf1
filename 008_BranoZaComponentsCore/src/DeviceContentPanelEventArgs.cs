/*
 * Declares the handler signature for events carrying DeviceContentPanelEventArgs.
 */
namespace BranoZa.Components.Core
{
    public delegate void DeviceContentPanelEventHandler(object sender, DeviceContentPanelEventArgs e);
}
