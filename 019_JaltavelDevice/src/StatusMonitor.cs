/*
 * Declares the status-notification handler signature and a start/stop/notify target interface.
 */
namespace Jaltavel.Device {
    public delegate void StatusNotifyerEventHandler(object sender, StatusNotifyerEventArgs e);


    public interface ITargetNotifyer {
        void Notify(object status);
        void Start();
        void Stop();
    }
}
