/*
 * Declares the handler signature for events that carry ApplicationBalloonTipEventArgs.
 */
namespace BranoZa.Components.Core
{
    public delegate void ApplicationBalloonTipEventHandler(object sender, ApplicationBalloonTipEventArgs e);
}
