using System;
using System.IO;
using System.Net.Mail;

using Jaltavel.Device;
using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// Device panel component that also offers the mail settings page in preferences.
    /// </summary>
    public class EventMailComponent : DevicePanelComponent, IPreference
    {
        private EventMailPanel panel;
        private MailManager mailManager;
        private MailSettingsPanel settingPanel;
        private MailSettings setting;
        private EventMailInfoList eventMailInfoList;
        private int preferenceOrder;

        /// <summary>
        /// Order of the content panel among device panel components; DEFAULT_PREFERENCE_ORDER
        /// places the settings page.
        /// </summary>
        private const int DEFAULT_ORDER = 300;
        private const int DEFAULT_PREFERENCE_ORDER = 3400;

        public EventMailComponent()
        {
            this.order = DEFAULT_ORDER;
            this.preferenceOrder = DEFAULT_PREFERENCE_ORDER;
            this.setting = new MailSettings();
            this.ContentPanelSettings = new EventMailPanelSettings();
            this.ContentPanelStatus = new EventMailPanelStatus();
        }

        public override void Terminate()
        {
            // The mail manager is stopped before saving so the saved list reflects its final
            // state.
            base.Terminate();
            if (this.mailManager != null)
            {
                this.mailManager.Stop();
            }
            // eventMailInfoList is never assigned in the code here, so this call needs it set
            // beforehand or it throws.
            this.eventMailInfoList.SaveAll();
        }

        public string DeviceHistoryFolderPath
        {
            get
            {
                return Path.Combine(this.owner.ApplicationDataPath, "DeviceHistory");
            }
        }

        #region 基本機能(Panel,Settings,Status)
        public override ControlPanel Panel
        {
            get { return this.panel; }
        }
        public override void Localize()
        {
            base.Localize();
            this.settingPanel.Localize();
        }
        #endregion

        #region 環境設定
        public Setting Setting
        {
            get { return this.setting; }
        }
        public PreferencePanel PreferencePanel
        {
            get
            {
                return this.settingPanel;
            }
        }
        public int CompareTo(IPreference other)
        {
            // Subtraction is safe from overflow at the small order values used here, such as 3400.
            return this.preferenceOrder - other.PreferenceOrder;
        }
        public int PreferenceOrder
        {
            get
            {
                return this.preferenceOrder;
            }
        }
        #endregion
        #region Event Handler
        private void panel_WarningBoxToolTipClicked(object sender, EventArgs e)
        {
            this.owner.Components.Find<PreferenceComponent>().ShowDialog(typeof(MailSettingsPanel));
        }

        private void SaveInitialDeviceStatus(BranoZa.Components.DeviceSetting.CombinedDeviceInfo info)
        {
            this.panel.EventMailManager.SaveInitialStatus(info);
        }

        #endregion
    }
}
