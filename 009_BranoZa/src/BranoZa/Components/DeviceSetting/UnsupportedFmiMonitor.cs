using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// Tells the user, by a balloon on the tray icon, of a device whose firmware description
    /// version the program does not know; once a device until it is supported again, or until the
    /// latest information is updated.
    /// </summary>
    public class UnsupportedFmiMonitor : UpdateLatestInfoManager.IInvokable
    {
        const int BALLOON_TIMEOUT = 10000;

        readonly HashSet<Guid> notified = new HashSet<Guid>();

        public ApplicationBalloonTip BalloonTip { get; set; }

        /// <summary>
        /// The balloon is shown on this control's thread (the UI thread): status changes come on
        /// the watcher's threads, where the balloon would never close. (Mono's InvokeRequired can
        /// answer false on those threads, so it is not asked.)
        /// </summary>
        public Control Owner { get; set; }

        public DeviceStatusWatcher StatusWatcher { get; set; }

        public Func<CultureInfo> GetCurrentCultureHandler { get; set; }

        public Func<CombinedDeviceInfoList> GetCombinedDeviceInfoListHandler { get; set; }

        public static string UnsupportedVersionString_GridView
        {
            get { return ResourceService.GetString("UnsupportedFirmwareVersion_BaloonTip"); }
        }

        /// <summary>
        /// Whether the firmware description version the device reports is one its description
        /// holds. A device without a status or description is not judged.
        /// </summary>
        public static bool IsFirmwareVersibranoZaed(CombinedDeviceInfo info)
        {
            Jaltavel.Device.DeviceStatus status = info.DeviceInfo.DeviceStatus;
            if (status == null || info.FirmwareInfo == null)
                return true;
            return info.FirmwareInfo.FirmwareVersionInfoList.Find(status.FmiVersion) != null;
        }

        public void DeviceStatusChanged(object sender, DeviceStatusWatcherEventArgs e)
        {
            Check(e.CombinedDeviceInfo);
        }

        void Check(CombinedDeviceInfo info)
        {
            bool show;
            lock (notified)
            {
                if (IsFirmwareVersibranoZaed(info))
                {
                    notified.Remove(info.Guid);
                    return;
                }
                show = notified.Add(info.Guid);
            }
            NotifyIcon notifyIcon = BalloonTip?.NotifyIcon;
            if (show && notifyIcon != null)
            {
                CultureInfo culture = GetCurrentCultureHandler == null ? CultureInfo.CurrentUICulture : GetCurrentCultureHandler();
                string text = string.Format(culture, "{0}\n{1}", info.NickName, UnsupportedVersionString_GridView);
                Action showTip = () => notifyIcon.ShowBalloonTip(BALLOON_TIMEOUT, Application.ProductName, text, ToolTipIcon.Warning);
                if (Owner != null && Owner.IsHandleCreated) Owner.BeginInvoke(showTip); else showTip();
            }
        }

        #region UpdateLatestInfoManager.IInvokable

        public UpdateLatestInfoManager.PermitType PermitType
        {
            get { return UpdateLatestInfoManager.PermitType.None; }
        }

        /// <summary>
        /// Every unsupported device is told of again.
        /// </summary>
        public void OnUpdateLatestInformation()
        {
            lock (notified)
                notified.Clear();
            CombinedDeviceInfoList list = GetCombinedDeviceInfoListHandler == null ? null : GetCombinedDeviceInfoListHandler();
            foreach (CombinedDeviceInfo info in (list ?? new CombinedDeviceInfoList()).ToArray())
                Check(info);
        }

        public void OnUpdateLatestInformationCanceling()
        {
        }

        public void OnUpdateLatestInformationCanceled()
        {
        }

        #endregion
    }
}
