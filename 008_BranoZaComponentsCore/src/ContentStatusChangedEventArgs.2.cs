/*
 * Declares handlers for content status change events and for plain status updates.
 */
namespace BranoZa.Components.Core
{
    public delegate void ContentStatusChangedEventHandler(object sender, ContentStatusChangedEventArgs e);
    public delegate void UpdateStatusHandler(ContentStatus status);
}
