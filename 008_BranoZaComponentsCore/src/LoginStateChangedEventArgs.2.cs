/*
 * Declares handlers for login state changes and for latest-information update requests.
 */
namespace BranoZa.Components.Core
{
    public delegate void LoginStateChangedEventHandler(object sender, LoginStateChangedEventArgs e);
    public delegate void UpdateLatestInformationHandler();
}
