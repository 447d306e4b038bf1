/*
 * Three notification states for a message: not yet notified, notify again, never notify.
 */
namespace BranoZa.Components.Core
{
    public enum MessageNotification
    {
        HaveNotNotificated,
        NotifyAgain,
        DoNotNotify,
    }
}
