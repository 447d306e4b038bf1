using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;

using BranoZa.Components.Core;
using DeviceDataGridView = BranoZa.Components.CommonUI.DeviceDataGridView;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.EventMail.Properties;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// イベントメールパネル。登録したデバイスごとに監視状態と適用した通知設定を示し、監視の開始・停止と
    /// 通知設定の管理を行う。
    /// </summary>
    public class EventMailPanel : DeviceContentPanel
    {
        /// <summary>The device's status, where the "Management setting required" link stands for an unmanaged device.</summary>
        private const int StatusColumnIndex = 6;
        private DeviceDataGridView deviceView;
        private ComboBox settingComboBox;
        private Button startButton;
        private Button stopButton;
        private Button settingButton;
        private PictureBox warningBox;
        private LinkLabelToolTipWindow warningToolTip;
        private Panel contentsPanel;
        private ContentsLabel contentsLabel;

        /// <summary>
        /// メール設定が不完全であることを示す警告のリンクがクリックされた時に発生する。
        /// </summary>
        public event EventHandler WarningBoxToolTipClicked;

        public EventMailPanel(EventMailManager eventMailManager)
        {
            this.EventMailManager = eventMailManager;
            this.InitializeComponent();
        }

        public EventMailManager EventMailManager { get; private set; }

        public MailManager MailManager { get; set; }

        public EventMailInfoList EventMailInfoList { get; set; }

        public EventMailPanelSettings PanelSettings { get; set; }

        public EventMailPanelStatus PanelStatus { get; set; }

        public MailSettings MailSettings { get; set; }

        /// <summary>
        /// 登録デバイスが変わった時に、メール情報・送信管理・インク状態の対象を差し替える。
        /// </summary>
        public override ICombinedDeviceInfoList CombinedDeviceInfoList
        {
            get { return base.CombinedDeviceInfoList; }
            // Only an actual CombinedDeviceInfoList is taken up. Without it, or before
            // EventMailInfoList is set, MailManager and EventMailManager keep their old lists.
            set
            {
                base.CombinedDeviceInfoList = value;
                var list = value as CombinedDeviceInfoList;
                if (list == null || this.EventMailInfoList == null) return;

                // The known IDs are read before the list is swapped. Only devices new to the list
                // are loaded from the history folder, and devices already known keep their
                // in-memory watch state and queue.
                var known = this.EventMailInfoList.Keys.Select(k => k.ID).ToArray();
                this.EventMailInfoList.CombinedDeviceInfoList = list;
                foreach (var info in list)
                {
                    if (!known.Contains(info.ID))
                    {
                        this.EventMailInfoList.Load(this.EventMailManager.DeviceHistoryFolderPath, info);
                    }
                }
                // MailManager must already be set whenever EventMailInfoList is.
                this.MailManager.CombinedDeviceInfoList = list;
                this.EventMailManager.CombinedDeviceInfoList = list;
                this.RefreshView();
            }
        }

        public override void Localize()
        {
            this.Text = ResourceService.GetString("EventMailPanel_Title");
            // Column 1 holds the watch icon and gets no header.
            this.deviceView.Columns[0].HeaderText = ResourceService.GetString("EventMailPanel_Column_Device");
            this.deviceView.Columns[2].HeaderText = ResourceService.GetString("EventMailPanel_Column_Watch");
            this.deviceView.Columns[3].HeaderText = ResourceService.GetString("EventMailPanel_Column_Setting");
            this.deviceView.Columns[4].HeaderText = ResourceService.GetString("EventMailPanel_Column_Events");
            this.deviceView.Columns[5].HeaderText = ResourceService.GetString("EventMailPanel_Column_Unsent");
            this.deviceView.Columns[StatusColumnIndex].HeaderText = ResourceService.GetString("EventMailPanel_Column_Status");
            this.startButton.Text = ResourceService.GetString("EventMailPanel_StartWatch");
            this.stopButton.Text = ResourceService.GetString("EventMailPanel_StopWatch");
            this.settingButton.Text = ResourceService.GetString("EventMail_ManageNotificationSetting");
            this.warningToolTip.Text = ResourceService.GetString("EventMailPanel_MailSettingsInvalid");
            this.contentsLabel.Localize();
            this.RefreshView();
            base.Localize();
        }

        /// <summary>
        /// 一覧を現在の監視状態・通知設定・送信待ちメールで描き直す。
        /// </summary>
        public void RefreshView()
        {
            // Calls from other threads are posted. Before the handle exists they are dropped, and
            // the next refresh on the panel's thread redraws everything.
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated) this.BeginInvoke(new Action(this.RefreshView));
                return;
            }
            if (this.EventMailInfoList == null) return;

            // The selection is kept by the item itself. If that setting is gone it falls back to
            // the first setting, or to none when there are none.
            var selectedSetting = this.settingComboBox.SelectedItem;
            this.settingComboBox.Items.Clear();
            foreach (var setting in this.PanelSettings.NotificationSettings)
            {
                this.settingComboBox.Items.Add(setting);
            }
            this.settingComboBox.SelectedItem = selectedSetting != null && this.settingComboBox.Items.Contains(selectedSetting) ? selectedSetting : this.settingComboBox.Items.Cast<object>().FirstOrDefault();

            // Row 0 is remembered when nothing is current.
            int selectedRow = this.deviceView.CurrentRow != null ? this.deviceView.CurrentRow.Index : 0;
            this.deviceView.Rows.Clear();
            var list = base.CombinedDeviceInfoList as CombinedDeviceInfoList;
            if (list == null) return;
            foreach (var info in list)
            {
                EventMailInfo mailInfo;
                // Devices without mail info get no row.
                if (!this.EventMailInfoList.TryGetValue(info, out mailInfo)) continue;
                var setting = this.FindSetting(mailInfo.AppliedSettingName);
                bool watching = mailInfo.WatchStatus == WatchStatus.Watching;
                bool invalid = setting.IsInValidLowRemainingInk() && info.IsInvalidInkRemainDeviceType();
                Image image = watching ? (invalid ? Resources.EventMail_Invalid_Run : Resources.EventMail_Run) : (invalid ? Resources.EventMail_Invalid_Stop : Resources.EventMail_Stop);
                // JobEnd reads its text from the "JobFinish" key. For example, JobEnd becomes
                // "EventMailPanel_JobFinishIconText" and a type X becomes
                // "EventMailPanel_XIconText".
                string events = setting == null ? string.Empty : string.Join(", ",
                    Enum.GetValues(typeof(EventMailType)).Cast<EventMailType>().Where(t => setting.GetEventMailContent(t).IsValid).Select(t => ResourceService.GetString("EventMailPanel_" + (t == EventMailType.JobEnd ? "JobFinish" : t.ToString()) + "IconText")));
                // Values follow the column order. Cell 0 is left empty for Update_NickName, then
                // come the icon, watch text, setting name, events and unsent count, and cell 6 is
                // filled by SetDeviceStatusToCell.
                int row = this.deviceView.Rows.Add(null, image,
                    ResourceService.GetString(watching ? "EventMailPanel_Watching" : "EventMailPanel_Stopped"),
                    mailInfo.AppliedSettingName, events, mailInfo.SendMailQueue.Count);
                // SelectedDevice and DeviceStatusChanged find the device through this tag.
                this.deviceView.Rows[row].Tag = info;
                this.deviceView.Update_NickName(this.deviceView.Rows[row]);
                this.deviceView.Rows[row].SetDeviceStatusToCell(StatusColumnIndex, info);
            }
            if (this.deviceView.Rows.Count > 0)
            {
                // The old row index is clamped to the new list. For example, row 4 with only 3
                // rows left selects row 2.
                this.deviceView.CurrentCell = this.deviceView.Rows[Math.Min(selectedRow, this.deviceView.Rows.Count - 1)].Cells[0];
            }
            this.UpdateSelection();
            // The warning shows only when mail settings are set and invalid.
            this.warningBox.Visible = this.MailSettings != null && !this.MailSettings.IsValid();
        }

        /// <summary>
        /// A device's status changed (the main form's status watcher, or its management after Update
        /// Latest Information): its row's name icon and status cell follow, on the panel's thread.
        /// </summary>
        public override void DeviceStatusChanged(ICombinedDeviceInfo combinedDeviceInfo)
        {
            if (this.InvokeRequired)
            {
                if (this.IsHandleCreated) this.BeginInvoke(new Action<ICombinedDeviceInfo>(this.DeviceStatusChanged), combinedDeviceInfo);
                return;
            }
            foreach (DataGridViewRow row in this.deviceView.Rows)
            {
                // Rows are matched by reference to the device object, not by ID.
                if (row.Tag != combinedDeviceInfo) continue;
                this.deviceView.Update_NickName(row);
                row.SetDeviceStatusToCell(StatusColumnIndex, (CombinedDeviceInfo)combinedDeviceInfo);
            }
        }

        private NotificationSetting FindSetting(string settingName)
        {
            // A missing name gives null, and of duplicate names the first wins.
            return this.PanelSettings.NotificationSettings.FirstOrDefault(s => s.SettingName == settingName);
        }

        private CombinedDeviceInfo SelectedDevice
        {
            get { return this.deviceView.CurrentRow == null ? null : this.deviceView.CurrentRow.Tag as CombinedDeviceInfo; }
        }

        private void UpdateSelection()
        {
            var device = this.SelectedDevice;
            EventMailInfo mailInfo = null;
            if (device != null) this.EventMailInfoList.TryGetValue(device, out mailInfo);
            bool watching = mailInfo != null && mailInfo.WatchStatus == WatchStatus.Watching;
            // Start needs a device with mail info that is not watching and a selected setting.
            this.startButton.Enabled = mailInfo != null && !watching && this.settingComboBox.SelectedItem != null;
            this.stopButton.Enabled = watching;
            // The contents show the setting applied to the device, not the one picked in the combo
            // box.
            this.contentsLabel.Setting = mailInfo == null ? null : this.FindSetting(mailInfo.AppliedSettingName);
        }

        /// <summary>
        /// 選択したデバイスに選択した通知設定を適用して監視を始める、または監視を止める。
        /// </summary>
        private void SetWatchStatus(WatchStatus status)
        {
            var device = this.SelectedDevice;
            EventMailInfo mailInfo;
            if (device == null || !this.EventMailInfoList.TryGetValue(device, out mailInfo)) return;
            // Only starting applies the combo's setting. Stopping keeps the last applied name.
            if (status == WatchStatus.Watching)
            {
                var setting = this.settingComboBox.SelectedItem as NotificationSetting;
                if (setting == null) return;
                mailInfo.AppliedSettingName = setting.SettingName;
            }
            mailInfo.WatchStatus = status;
            // The state is saved before the redraw, so the row shows what was saved.
            this.EventMailInfoList.Save(device);
            this.RefreshView();
        }

        private void settingButton_Click(object sender, EventArgs e)
        {
            // The dialog opens on the setting chosen in the combo box, or on none.
            string selectedID = this.settingComboBox.SelectedItem is NotificationSetting s ? s.ID : null;
            using (var form = new NotificationSettingForm(this.PanelSettings, this.EventMailInfoList, selectedID))
            {
                // On cancel nothing changes and no refresh runs.
                if (form.ShowDialog(this) != DialogResult.OK) return;

                // 名前を変えた設定を適用しているデバイスは新しい名前に付け替える。
                foreach (var edited in form.EventMailPanelSettings.NotificationSettings)
                {
                    // Settings are matched by ID so a rename is seen. This loop must run before
                    // the clear below, which drops the old names.
                    var old = this.PanelSettings.NotificationSettings.FirstOrDefault(ns => ns.ID == edited.ID);
                    if (old != null && old.SettingName != edited.SettingName)
                    {
                        this.EventMailInfoList.RenameAppliedSettingName(old.SettingName, edited.SettingName);
                    }
                }
                // 送信管理と共有するリストそのものを入れ替える。
                this.PanelSettings.NotificationSettings.Clear();
                this.PanelSettings.AddRange(form.EventMailPanelSettings.NotificationSettings);
            }
            this.RefreshView();
        }

        /// <summary>
        /// The grid gets one image column and five text columns. Columns are indexed by position in
        /// Localize and RefreshView.
        /// </summary>
        private void InitializeComponent()
        {
            this.deviceView = new DeviceDataGridView();
            this.settingComboBox = new ComboBox();
            this.startButton = new Button();
            this.stopButton = new Button();
            this.settingButton = new Button();
            this.warningBox = new PictureBox();
            this.warningToolTip = new LinkLabelToolTipWindow();
            this.contentsPanel = new Panel();
            this.contentsLabel = new ContentsLabel();

            this.settingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.settingComboBox.Location = new Point(8, 8);
            this.settingComboBox.Size = new Size(160, 20);
            this.settingComboBox.SelectedIndexChanged += (s, e) => this.UpdateSelection();
            this.startButton.Location = new Point(176, 6);
            this.startButton.Size = new Size(100, 24);
            this.startButton.Click += (s, e) => this.SetWatchStatus(WatchStatus.Watching);
            this.stopButton.Location = new Point(284, 6);
            this.stopButton.Size = new Size(100, 24);
            this.stopButton.Click += (s, e) => this.SetWatchStatus(WatchStatus.Stop);
            this.settingButton.Location = new Point(392, 6);
            this.settingButton.Size = new Size(180, 24);
            this.settingButton.Click += this.settingButton_Click;
            this.warningBox.Image = Resources.WarningSmall16x16;
            this.warningBox.Location = new Point(580, 10);
            this.warningBox.Size = new Size(16, 16);
            this.warningBox.Visible = false;
            this.warningToolTip.AttachedControl = this.warningBox;
            this.warningToolTip.LinkClicked += (s, e) => { if (this.WarningBoxToolTipClicked != null) this.WarningBoxToolTipClicked(this, EventArgs.Empty); };

            this.deviceView.Location = new Point(8, 38);
            this.deviceView.Size = new Size(514, 300);
            this.deviceView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            this.deviceView.AllowUserToAddRows = false;
            this.deviceView.AllowUserToDeleteRows = false;
            this.deviceView.ReadOnly = true;
            this.deviceView.RowHeadersVisible = false;
            this.deviceView.MultiSelect = false;
            this.deviceView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.deviceView.Columns.Add(new DataGridViewImageColumn());
            for (int i = 0; i < 5; i++)
            {
                this.deviceView.Columns.Add(new DataGridViewTextBoxColumn());
            }
            this.deviceView.SelectionChanged += (s, e) => this.UpdateSelection();

            this.contentsPanel.Location = new Point(8, 346);
            this.contentsPanel.Size = new Size(514, 176);
            this.contentsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            this.contentsPanel.AutoScroll = true;
            this.contentsPanel.Controls.Add(this.contentsLabel);

            this.Controls.Add(this.settingComboBox);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.settingButton);
            this.Controls.Add(this.warningBox);
            this.Controls.Add(this.warningToolTip);
            this.Controls.Add(this.deviceView);
            this.Controls.Add(this.contentsPanel);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.NeedManagementLinkControl.TargetColumnIndex = StatusColumnIndex;
            this.NeedManagementLinkControl.Attach(this.deviceView);
            // Saved widths apply only up to the shorter of the saved array and the column list, so
            // a saved array of another length does no harm.
            var widths = this.PanelStatus == null ? null : this.PanelStatus.DeviceViewStatus.ColumnWidths;
            for (int i = 0; widths != null && i < widths.Length && i < this.deviceView.Columns.Count; i++)
            {
                this.deviceView.Columns[i].Width = widths[i];
            }
        }

        public override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (this.PanelStatus != null)
            {
                // Widths are stored before the base closes the panel.
                this.PanelStatus.DeviceViewStatus.ColumnWidths = this.deviceView.Columns.Cast<DataGridViewColumn>().Select(c => c.Width).ToArray();
            }
            base.OnClosing(e);
        }
    }
}
