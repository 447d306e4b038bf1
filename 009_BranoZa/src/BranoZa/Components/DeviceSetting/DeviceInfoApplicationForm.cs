using System;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// A main form that watches the registered devices: it owns the status watcher, starts it on
    /// the devices loaded at start, and passes on the device that a device panel makes current.
    /// </summary>
    public class DeviceInfoApplicationForm : ApplicationForm
    {
        bool monitoringStarted;

        public DeviceStatusWatcher StatusWatcher { get; } = new DeviceStatusWatcher();

        /// <summary>
        /// Shows on the tray icon; it takes the form's NotifyIcon when monitoring starts.
        /// </summary>
        public ApplicationBalloonTip BalloonTip { get; set; } = new ApplicationBalloonTip();

        public event DeviceContentPanelEventHandler CurrentDeviceInfoChanged;

        /// <summary>
        /// The handle is made once the program has set up its components, also for a start in the
        /// tray only.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!monitoringStarted && BranoZa != null)
            {
                monitoringStarted = true;
                StartMonitoring();
            }
        }

        protected override void LayoutComponents()
        {
            base.LayoutComponents();
            foreach (DevicePanelComponent component in BranoZa.Components.DevicePanelComponents)
            {
                if (component.Panel is DeviceContentPanel panel)
                    panel.CurrentDeviceInfoChanged += (sender, e) => CurrentDeviceInfoChanged?.Invoke(sender, e);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            StatusWatcher.Stop();
            base.OnClosed(e);
        }

        void StartMonitoring()
        {
            if (BalloonTip.NotifyIcon == null)
                BalloonTip.NotifyIcon = NotifyIcon;
            var component = BranoZa.Components.Find<CombinedDeviceInfoComponent>();
            if (component == null)
                return;
            StatusWatcher.DeviceHubUrl = string.Format("{0}/RemoteControlServer", BranoZa.ServerResource.Device.DefaultServer);
            foreach (CombinedDeviceInfo info in component.CombinedDeviceInfoList)
                StatusWatcher.Register(info, info.DeviceInfo.FmiVersion);
            // The first reading of each device blocks for up to a second; it runs beside the
            // window.
            System.Threading.ThreadPool.QueueUserWorkItem(state => StatusWatcher.Start());
        }
    }
}
