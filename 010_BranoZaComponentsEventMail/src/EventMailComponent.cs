/*
 * Sets up event mail for a device panel. At initialization it loads each device's stored mail
 * state from the device history folder. It builds an EventMailManager that turns device history
 * and status readings into pre-mail entries, a MailManager that queues and sends them, and the
 * panel that shows both, then wires their events together and starts sending. Entries reach
 * MailManager.PreMailEntryPublished from two sources: DeviceSetting's published entries and this
 * class's status-change handler. The mail settings are also served as a preference page, and
 * Terminate stops the mail manager before saving the stored state.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Reflection;

using Jaltavel.Device;
using BranoZa.Common;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.Components.EventMail.Properties;

namespace BranoZa.Components.EventMail
{
    public class EventMailComponent : DevicePanelComponent, IPreference
    {
        private EventMailPanel panel;
        private MailManager mailManager;
        private MailSettingsPanel settingPanel;
        /// <summary>
        /// The one MailSettings instance shared by the mail manager, the event mail manager, the
        /// panel and the preference page; it is created in the constructor, so Setting is not null
        /// before Initialize runs.
        /// </summary>
        private MailSettings setting;
        private EventMailInfoList eventMailInfoList;
        /// <summary>
        /// Sort key read by CompareTo and PreferenceOrder; it starts at DEFAULT_PREFERENCE_ORDER
        /// and nothing shown changes it.
        /// </summary>
        private int preferenceOrder;

        /// <summary>
        /// Display order of the panel, stored in the inherited order field.
        /// </summary>
        private const int DEFAULT_ORDER = 300;
        private const int DEFAULT_PREFERENCE_ORDER = 3400;

        /// <summary>
        /// ContentPanelSettings and ContentPanelStatus are created here as the concrete event mail
        /// types, because Initialize casts them back to these types and those casts would throw for
        /// any other type.
        /// </summary>
        public EventMailComponent()
        {
            this.order = DEFAULT_ORDER;
            this.preferenceOrder = DEFAULT_PREFERENCE_ORDER;
            this.setting = new MailSettings();
            this.ContentPanelSettings = new EventMailPanelSettings();
            this.ContentPanelStatus = new EventMailPanelStatus();
        }

        public override void Initialize(Assembly assembly, BranoZaContext owner, AbstractCombinedDeviceInfoComponent abstractDeviceInfoComponent)
        {
            base.Initialize(assembly, owner, abstractDeviceInfoComponent);
            // The cast throws InvalidCastException unless the device info component is a
            // CombinedDeviceInfoComponent; this one list is then handed to the info list, both
            // managers and the panel.
            CombinedDeviceInfoList list = ((CombinedDeviceInfoComponent)abstractDeviceInfoComponent).CombinedDeviceInfoList;
            var panelSettings = (EventMailPanelSettings)this.ContentPanelSettings;

            // Each device's queued mails and watch state, read before the mail manager takes up
            // the queued mails.
            this.eventMailInfoList = new EventMailInfoList(this.DeviceHistoryFolderPath);
            this.eventMailInfoList.CombinedDeviceInfoList = list;
            this.eventMailInfoList.LoadAll();

            // Builds the detection side on the same history folder, device list and loaded info
            // list, with the shared settings and the notification settings taken from the panel
            // settings.
            var eventMailManager = new EventMailManager();
            eventMailManager.DeviceHistoryFolderPath = this.DeviceHistoryFolderPath;
            eventMailManager.CombinedDeviceInfoList = list;
            eventMailManager.Setup(this.setting, this.eventMailInfoList, panelSettings.NotificationSettings);

            this.mailManager = new MailManager();
            // The sending side gets the same settings, info list and notification settings, so
            // both managers work on one set of queued mails.
            this.mailManager.Initialize(this.setting, this.eventMailInfoList, panelSettings.NotificationSettings);
            this.mailManager.CombinedDeviceInfoList = list;
            // The lambda reads this.panel only when it fires; the panel is assigned further down,
            // and the manager is started only at the end of this method.
            this.mailManager.SendMailQueueChanged += (sender, e) => this.panel.RefreshView();

            this.settingPanel = new MailSettingsPanel();
            this.panel = new EventMailPanel(eventMailManager);
            this.panel.Image = Resources.ContentMenu_EventMail;
            this.panel.MailManager = this.mailManager;
            this.panel.EventMailInfoList = this.eventMailInfoList;
            this.panel.PanelSettings = panelSettings;
            this.panel.PanelStatus = (EventMailPanelStatus)this.ContentPanelStatus;
            this.panel.MailSettings = this.setting;
            this.panel.CombinedDeviceInfoList = list;
            this.panel.WarningBoxToolTipClicked += this.panel_WarningBoxToolTipClicked;
            // The PreferenceComponent lookup is used without a null check, so Initialize needs
            // that component registered; the RemoteComponent lookup below is checked and may be
            // absent.
            owner.Components.Find<PreferenceComponent>().PreferenceSettingChanged += (sender, e) => this.panel.RefreshView();

            // Job start, job end and emergency stop come from the device history; low ink from
            // each status reading of the device.
            var deviceSetting = owner.Components.Find<DeviceSetting.DeviceSetting>();
            // History-derived entries go straight to the mail manager's handler, the same method
            // StatusWatcher_StatusChanged calls.
            deviceSetting.PreMailEntryPublished += this.mailManager.PreMailEntryPublished;
            deviceSetting.SaveInitialDeviceStatus = this.SaveInitialDeviceStatus;
            var mainForm = owner.MainForm as DeviceInfoApplicationForm;
            // Only a DeviceInfoApplicationForm main form has its StatusWatcher wired; with any
            // other main form, status changes never reach StatusWatcher_StatusChanged.
            if (mainForm != null)
            {
                mainForm.StatusWatcher.StatusChanged += this.StatusWatcher_StatusChanged;
            }
            // A device's management comes with the server's remote information (Update Latest Information).
            var remote = owner.Components.Find<RemoteComponent>();
            if (remote != null) remote.AddUpdateLatestInfoCompletedHandler(this.panel.DeviceStatusChanged);

            this.ApplyStatusPanelComponentHandler(this.panel);
            this.mailManager.Localize();
            // Start comes last, after every handler and the panel are in place and after Localize.
            this.mailManager.Start();
        }

        public override void Terminate()
        {
            base.Terminate();
            // mailManager is null when Initialize never ran; when it is set, it is stopped before
            // the info list is written back to the history folder.
            if (this.mailManager != null)
            {
                this.mailManager.Stop();
            }
            this.eventMailInfoList.SaveAll();
        }

        public string DeviceHistoryFolderPath
        {
            get
            {
                // Rebuilt from the owner's application data path on every read, so a data path of
                // <data> gives <data>\DeviceHistory; both the info list and the event mail manager
                // receive this value.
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
            // Besides the base panel, the preference page and the mail manager's texts follow the
            // language change as well.
            this.settingPanel.Localize();
            this.mailManager.Localize();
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
            // The subtraction gives the sort sign: this page's 3400 against a page with order 3500
            // yields -100, so this page sorts first.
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
            // Opens the preference dialog directly on the mail settings page.
            this.owner.Components.Find<PreferenceComponent>().ShowDialog(typeof(MailSettingsPanel));
        }

        private void StatusWatcher_StatusChanged(object sender, DeviceStatusWatcherEventArgs e)
        {
            // Each status reading updates the panel first, then the detection state, and only then
            // asks for the entries that reading produced.
            this.panel.DeviceStatusChanged(e.CombinedDeviceInfo);
            EventMailManager eventMailManager = this.panel.EventMailManager;
            eventMailManager.UpdateDeviceStatus(e.CombinedDeviceInfo);
            var entries = eventMailManager.GetPreMailEntryList(e.CombinedDeviceInfo);
            // Nothing is published when the reading produced no entries; otherwise they go through
            // the same handler DeviceSetting uses, with this component as the sender.
            if (entries.Count > 0)
            {
                this.mailManager.PreMailEntryPublished(this, new PreMailEntryPublishedEventArgs(e.CombinedDeviceInfo, entries.ToArray()));
            }
        }

        private void SaveInitialDeviceStatus(BranoZa.Components.DeviceSetting.CombinedDeviceInfo info)
        {
            // DeviceSetting calls this through the delegate set in Initialize; the call goes
            // through the panel's EventMailManager, not through a field of this class.
            this.panel.EventMailManager.SaveInitialStatus(info);
        }

        #endregion
    }
}
