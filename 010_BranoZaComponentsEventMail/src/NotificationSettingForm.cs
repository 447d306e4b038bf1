/*
 * Lets the user edit a list of mail notification settings. Each setting has a name, a destination
 * address, a color or 3D device kind, a low-ink percentage, and four event mails, each with an
 * enabled flag, a title and a body. The constructor works on a copy of the panel settings and
 * records which settings are applied to devices. Picking a list item loads it into the editors
 * through SelectSetting. SaveEditingSetting writes the editors back when the list gets focus,
 * before a new setting is added, and on OK. OK checks every setting before closing with
 * DialogResult.OK, and the caller then reads EventMailPanelSettings.
 */
using BranoZa.Components.Core;
using BranoZa.Components.EventMail.Properties;
using BranoZa.Components.DeviceSetting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BranoZa.Components.EventMail
{
    partial class NotificationSettingForm : Form
    {
        /// <summary>
        /// Low-ink threshold used by fillDefault, and returned by ValidateLowInkPercent whenever
        /// the percent text does not parse.
        /// </summary>
        const int defaultLowInLimit = 25;
        /// <summary>
        /// Working object returned by Copy() in the constructor; every edit, add and delete in this
        /// form goes to it, and EventMailPanelSettings returns it.
        /// </summary>
        EventMailPanelSettings editingEventMailPanelSettings;
        /// <summary>
        /// Device-to-mail-info map; only the constructor reads it, to build usedSettings.
        /// </summary>
        EventMailInfoList eventMailInfoList;
        /// <summary>
        /// Device and setting-ID pairs for settings currently applied to a device, built once in
        /// the constructor; they block deletion and limit switching between color and 3D.
        /// </summary>
        IEnumerable<MailSettingInfo> usedSettings;

        /// <summary>
        /// Written into the destination address box by fillDefault.
        /// </summary>
        internal string CurrentUser { get; set; }

        /// <summary>
        /// InitializeComponent must run before Localize, because Localize writes into the controls
        /// it creates. If selectedSettingID matches no setting, SelectSetting(null) clears and
        /// disables the editors.
        /// </summary>
        public NotificationSettingForm(EventMailPanelSettings eventMailPanelSettings, EventMailInfoList eventMailInfoList_, String selectedSettingID)
        {
            InitializeComponent();
            Localize();
            eventMailInfoList = eventMailInfoList_;
            editingEventMailPanelSettings = eventMailPanelSettings.Copy();
            List<MailSettingInfo> usedSet = new List<MailSettingInfo>();
            // The cast requires the list to be, or convert to, a Dictionary keyed by device.
            foreach (var device in ((Dictionary<CombinedDeviceInfo, EventMailInfo>)eventMailInfoList).Keys)
            {
                EventMailInfo emi = ((Dictionary<CombinedDeviceInfo, EventMailInfo>)eventMailInfoList)[device];
                if (!String.IsNullOrEmpty(emi.AppliedSettingName))
                {
                    // Applied settings are matched by name, not ID; with duplicate names the first
                    // match wins, and a device whose name matches no setting adds no entry, so
                    // that setting is not protected.
                    var selectedEventMailSetting = editingEventMailPanelSettings.NotificationSettings.FirstOrDefault(ns => ns.SettingName == emi.AppliedSettingName);
                    if (selectedEventMailSetting != null)
                    {
                        usedSet.Add(new MailSettingInfo() { Device = device, ID = selectedEventMailSetting.ID });
                    }
                }
            }
            usedSettings = usedSet;
            foreach (NotificationSetting setting in editingEventMailPanelSettings.NotificationSettings)
            {
                // The items are the setting objects themselves, so SelectedSetting returns the
                // live object inside the working copy, and DrawItem shows each item's ToString().
                listBox_NoticeSettings.Items.Add(setting);
            }
            listBox_NoticeSettings.Focus();
            NotificationSetting eventMailSetting = editingEventMailPanelSettings.NotificationSettings.FirstOrDefault(s => s.ID == selectedSettingID);
            if(eventMailSetting != null) {
                // Assigning SelectedItem raises SelectedIndexChanged, which loads this setting
                // into the editors.
                listBox_NoticeSettings.SelectedItem = eventMailSetting;
            }else {
                SelectSetting(null);
            }

            // Both handlers rewrite the percent box with the clamped value from
            // ValidateLowInkPercent.
            textBox_LowInkPercent.LostFocus += new System.EventHandler(textBox_LowInkPercent_LostFocus);
            textBox_LowInkPercent.KeyDown += new System.Windows.Forms.KeyEventHandler(textBox_LowInkPercent_KeyDown);
            button_AddNew.Image = Resources.plus;
            button_Delete.Image = Resources.minus;
        }
        /// <summary>
        /// Live view over the list items; CreateName searches it for name clashes.
        /// </summary>
        IEnumerable<NotificationSetting> Settings { get { return this.listBox_NoticeSettings.Items.OfType<NotificationSetting>(); } }
        NotificationSetting SelectedSetting { get { return this.listBox_NoticeSettings.SelectedItem as NotificationSetting; } }

        /// <summary>
        /// Replaces the designer's placeholder texts with localized strings looked up by key.
        /// </summary>
        void Localize()
        {
            this.Text = ResourceService.GetString("EventMail_ManageNotificationSetting");

            this.label.Text = ResourceService.GetString("EventMailPanel_NotificationSettingList");

            this.label_SettingName.Text = ResourceService.GetString("EventMailPanel_SettingName");
            this.label_DestinationAddress.Text = ResourceService.GetString("EventMailPanel_MailAddressWithColon");
            this.label_EmergencyStopBody.Text = ResourceService.GetString("EventMailPanel_EmergencyStopBody");
            this.label_EmergencyStopTitle.Text = ResourceService.GetString("EventMailPanel_EmergencyStopTitle");
            this.label_LowRemainingInkTitle.Text = ResourceService.GetString("EventMailPanel_ILowRemainingInkTitle");
            this.label_JobFinishBody.Text = ResourceService.GetString("EventMailPanel_JobFinishBody");
            this.label_JobFinishTitle.Text = ResourceService.GetString("EventMailPanel_JobFinishTitle");
            this.label_JobStartBody.Text = ResourceService.GetString("EventMailPanel_JobStartBody");
            this.label_JobStartTitle.Text = ResourceService.GetString("EventMailPanel_JobStartTitle");
            this.label_LowRemainingInkBody.Text = ResourceService.GetString("EventMailPanel_LowRemainingInkBody");
            this.label_Caution.Text = ResourceService.GetString("EventMailPanel_Caution");
            this.checkBox_JobFinish.Text = ResourceService.GetString("EventMailPanel_JobFinishIconText");
            this.checkBox_JobStart.Text = ResourceService.GetString("EventMailPanel_JobStartIconText");
            this.checkBox_LowRemainingInk.Text = ResourceService.GetString("EventMailPanel_LowRemainingInkIconText");
            this.checkBox_EmergencyStop.Text = ResourceService.GetString("EventMailPanel_EmergencyStopIconText");
            this.button_InsertDefault.Text = ResourceService.GetString("EventMailPanel_ButtonInsertDefault");
            this.button_Cancel.Text = ResourceService.GetString("EventMailPanel_ButtonCancel");
            this.messageLabel.Text = ResourceService.GetString("EventMailPanel_DestinationAddressText");
            this.deviceTypeLabel.Text = ResourceService.GetString("EventMailPanel_DeviceType");
            this.colorRadioButton.Text = ResourceService.GetString("EventMailPanel_ColorPrinter");
            this.threeDRadioButton.Text = ResourceService.GetString("EventMailPanel_3DPrinter");
        }
        #region Default Content
        /// <summary>
        /// Overwrites every editor with default content but leaves the setting name alone; nothing
        /// reaches a setting object until SaveEditingSetting runs. Checking the boxes raises their
        /// CheckedChanged handlers, which enable the matching title and body controls.
        /// </summary>
        public void fillDefault(bool iscolor)
        {
            textBox_DestinationAddress.Text = CurrentUser;

            checkBox_JobStart.Enabled = true;
            checkBox_JobStart.Checked = true;
            checkBox_JobFinish.Enabled = true;
            checkBox_JobFinish.Checked = true;
            checkBox_EmergencyStop.Enabled = true;
            checkBox_EmergencyStop.Checked = true;

            textBox_JobStartTitle.Text = ResourceService.GetString("EventMailPanel_JobStartTitleText");
            textBox_JobStartBody.Text = ResourceService.GetString("EventMailPanel_JobStartBodyText");

            textBox_JobFinishTitle.Text = ResourceService.GetString("EventMailPanel_JobFinishTitleText");
            textBox_JobFinishBody.Text = ResourceService.GetString("EventMailPanel_JobFinishBodyText");

            textBox_EmergencyStopTitle.Text = ResourceService.GetString("EventMailPanel_EmergencyStopTitleText");
            textBox_EmergencyStopBody.Text = ResourceService.GetString("EventMailPanel_EmergencyStopBodyText");

            textBox_LowRemainingInkTitle.Text = ResourceService.GetString("EventMailPanel_LowRemainingInkTitleText");
            textBox_LowRemainingInkBody.Text = ResourceService.GetString("EventMailPanel_LowRemainingInkBodyText");
            textBox_LowInkPercent.Text = defaultLowInLimit.ToString();
            // Runs after the defaults are filled, so with iscolor false the color default bodies
            // become the 3D placeholders and the low-ink body is cleared.
            TrimBodyText(iscolor);

            // This assignment can raise colorRadioButton_CheckedChanged, which for a selected
            // setting runs the device check and TrimBodyText again.
            this.colorRadioButton.Checked = iscolor;

            // Low-ink controls are only usable for color devices.
            checkBox_LowRemainingInk.Enabled = iscolor;
            checkBox_LowRemainingInk.Checked = iscolor;
            textBox_LowInkPercent.Enabled = iscolor;
            label_PercentSign.Enabled = iscolor;
            label_LowRemainingInkBody.Enabled = iscolor;
            label_LowRemainingInkTitle.Enabled = iscolor;
            textBox_LowRemainingInkBody.Enabled = iscolor;
            textBox_LowRemainingInkTitle.Enabled = iscolor;
        }
        #endregion

        /// <summary>
        /// Switches all editors, the event checkboxes and InsertDefault at once; the labels and the
        /// device-kind radio buttons are not included.
        /// </summary>
        void SetEnabled(bool enable)
        {
            this.textBox_SettingName.Enabled = enable;
            this.textBox_DestinationAddress.Enabled = enable;
            this.textBox_JobStartTitle.Enabled = enable;
            this.textBox_JobStartBody.Enabled = enable;
            this.textBox_JobFinishTitle.Enabled = enable;
            this.textBox_JobFinishBody.Enabled = enable;
            this.textBox_EmergencyStopTitle.Enabled = enable;
            this.textBox_EmergencyStopBody.Enabled = enable;
            this.textBox_LowRemainingInkTitle.Enabled = enable;
            this.textBox_LowRemainingInkBody.Enabled = enable;
            this.textBox_LowInkPercent.Enabled = enable;

            this.checkBox_JobStart.Enabled = enable;       
            this.checkBox_JobFinish.Enabled = enable;       
            this.checkBox_EmergencyStop.Enabled = enable;       
            this.checkBox_LowRemainingInk.Enabled = enable;   
            this.button_InsertDefault.Enabled = enable;
        }
        /// <summary>
        /// Parses as double with the given styles in the current culture and returns only whether
        /// it succeeded.
        /// </summary>
        public bool isNumeric(string val, NumberStyles NumberStyle)
        {
            double result;
            return double.TryParse(val, NumberStyle, CultureInfo.CurrentCulture, out result);
        }
        /// <summary>
        /// Returns 1 for empty or non-numeric text, otherwise the clamped value. isNumeric accepts
        /// NumberStyles.Any, such as a currency symbol, but ValidateLowInkPercent parses with the
        /// default styles, so such text ends up as 25.
        /// </summary>
        public int getLowRemainingInkPercentage()
        {
            int value = 1;
            if (textBox_LowInkPercent.Text != "" && isNumeric(textBox_LowInkPercent.Text, NumberStyles.Any))
            {
                value = ValidateLowInkPercent();
            }
            return value;
        }
        /// <summary>
        /// The empty-name check covers every setting, but the event and address checks read the
        /// current editors, so they apply only to the setting being edited. The first failure shows
        /// a message and returns false.
        /// </summary>
        bool ValidateSetting()
        {
            if (this.EventMailPanelSettings.NotificationSettings.FirstOrDefault(ns => ns.SettingName.IsNullOrWhiteSpace()) != null)
            {
                MessageBox.Show(ResourceService.GetString("EventMailPanel_SettingEmptyNameError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!checkBox_JobStart.Checked && !checkBox_JobFinish.Checked && !checkBox_EmergencyStop.Checked && !checkBox_LowRemainingInk.Checked)
            {
                MessageBox.Show(textBox_SettingName.Text + ": " + ResourceService.GetString("EventMailPanel_SettingNoEventError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Only checks that an '@' appears somewhere; the box is multiline, so several
            // addresses in one text pass as long as one of them has it.
            if (!textBox_DestinationAddress.Text.Contains('@'))
            {
                MessageBox.Show(textBox_SettingName.Text + ": " + ResourceService.GetString("EventMailPanel_NoEmailError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies every editor into the given setting, whether it is the selected item or a new
        /// setting that is not yet in the list.
        /// </summary>
        void SaveEditingSetting(NotificationSetting setting)
        {
            setting.SettingName = textBox_SettingName.Text;
            setting.DestinationAddress = textBox_DestinationAddress.Text;
            setting.IsColor = this.colorRadioButton.Checked;

            var jobStartContent = setting.GetEventMailContent(EventMailType.JobStart);
            jobStartContent.IsValid = checkBox_JobStart.Checked;
            jobStartContent.Title = textBox_JobStartTitle.Text;
            jobStartContent.Body = textBox_JobStartBody.Text;

            var jobEndContent = setting.GetEventMailContent(EventMailType.JobEnd);
            jobEndContent.IsValid = checkBox_JobFinish.Checked;
            jobEndContent.Title = textBox_JobFinishTitle.Text;
            jobEndContent.Body = textBox_JobFinishBody.Text;

            var emergencyStopContent = setting.GetEventMailContent(EventMailType.EmergencyStop);
            emergencyStopContent.IsValid = checkBox_EmergencyStop.Checked;
            emergencyStopContent.Title = textBox_EmergencyStopTitle.Text;
            emergencyStopContent.Body = textBox_EmergencyStopBody.Text;

            var lowRemainingInkContent = setting.GetEventMailContent(EventMailType.LowRemainingInk);

            lowRemainingInkContent.IsValid = checkBox_LowRemainingInk.Checked;
            lowRemainingInkContent.Title = textBox_LowRemainingInkTitle.Text;
            lowRemainingInkContent.Body = textBox_LowRemainingInkBody.Text;
            // Stored through ValidateLowInkPercent, so the setting always holds 1 to 99, or 25
            // when the text does not parse.
            setting.LowInkPercent = ValidateLowInkPercent();

            // The name may have changed, so the owner-drawn list is repainted.
            this.listBox_NoticeSettings.Invalidate();
        }

        /// <summary>
        /// Rounds half up by adding 0.5 and truncating, then clamps to 1..99. For example, "12.5"
        /// gives 13, "0.3" gives 0 and then 1, "-7" gives -6 and then 1, "150" gives 99, and "" or
        /// "abc" gives 25.
        /// </summary>
        int ValidateLowInkPercent()
        {
            double number = 0.0;
            if (Double.TryParse(textBox_LowInkPercent.Text, out number))
            {

                int value = (int)(number + 0.5);
                if (value <= 0)
                {
                    value = 1;
                }
                if (value >= 100)
                {
                    value = 99;
                }
                return value;
            }
            else
            {
                return defaultLowInLimit;
            }
        }
        void listBox_NoticeSettings_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SelectSetting(SelectedSetting);
        }
        /// <summary>
        /// A non-null setting fills and enables the editors; null empties and disables them.
        /// Setting Checked on the checkboxes raises their CheckedChanged handlers, and the explicit
        /// Enabled lines after them set the text boxes again from the stored flags.
        /// </summary>
        void SelectSetting(NotificationSetting setting)
        {
            if (setting != null)
            {
                this.textBox_SettingName.Text = setting.SettingName;
                this.textBox_SettingName.Enabled = true;
                this.textBox_DestinationAddress.Text = setting.DestinationAddress;
                this.textBox_DestinationAddress.Enabled = true;

                var jobStartContent = setting.GetEventMailContent(EventMailType.JobStart);
                checkBox_JobStart.Checked = jobStartContent.IsValid;
                checkBox_JobStart.Enabled = true;
                textBox_JobStartTitle.Text = jobStartContent.Title;
                textBox_JobStartBody.Text = jobStartContent.Body;
                textBox_JobStartTitle.Enabled = jobStartContent.IsValid;
                textBox_JobStartBody.Enabled = jobStartContent.IsValid;

                var jobEndContent = setting.GetEventMailContent(EventMailType.JobEnd);
                checkBox_JobFinish.Checked = jobEndContent.IsValid;
                checkBox_JobFinish.Enabled = true;
                textBox_JobFinishTitle.Text = jobEndContent.Title;
                textBox_JobFinishBody.Text = jobEndContent.Body;
                textBox_JobFinishTitle.Enabled = jobEndContent.IsValid;
                textBox_JobFinishBody.Enabled = jobEndContent.IsValid;

                var emergencyStopContent = setting.GetEventMailContent(EventMailType.EmergencyStop);
                checkBox_EmergencyStop.Checked = emergencyStopContent.IsValid;
                checkBox_EmergencyStop.Enabled = true;
                textBox_EmergencyStopTitle.Text = emergencyStopContent.Title;
                textBox_EmergencyStopBody.Text = emergencyStopContent.Body;
                textBox_EmergencyStopTitle.Enabled = emergencyStopContent.IsValid;
                textBox_EmergencyStopBody.Enabled = emergencyStopContent.IsValid;

                var lowRemainingInkContent = setting.GetEventMailContent(EventMailType.LowRemainingInk);
                checkBox_LowRemainingInk.Checked = lowRemainingInkContent.IsValid;
                // The low-ink checkbox is usable only for color settings, although its stored flag
                // is shown either way.
                checkBox_LowRemainingInk.Enabled = setting.IsColor;
                textBox_LowRemainingInkTitle.Text = lowRemainingInkContent.Title;
                textBox_LowRemainingInkBody.Text = lowRemainingInkContent.Body;
                textBox_LowInkPercent.Text = setting.LowInkPercent.ToString();
                textBox_LowRemainingInkTitle.Enabled = lowRemainingInkContent.IsValid;
                textBox_LowRemainingInkBody.Enabled = lowRemainingInkContent.IsValid;
                textBox_LowInkPercent.Enabled = lowRemainingInkContent.IsValid;
                // Checking a radio button raises its CheckedChanged handler with this setting
                // selected. For color, that handler may fill an empty low-ink body through
                // TrimBodyText, which changes the editors but not the setting until it is saved.
                if (setting.IsColor)
                    this.colorRadioButton.Checked = true;
                else
                    this.threeDRadioButton.Checked = true;
                this.colorRadioButton.Enabled = true;
                this.threeDRadioButton.Enabled = true;
            }
            else
            {
                this.textBox_SettingName.Text = string.Empty;
                this.textBox_SettingName.Enabled = false;
                this.textBox_DestinationAddress.Text = string.Empty;
                this.textBox_DestinationAddress.Enabled = false;

                checkBox_JobStart.Checked = false;
                checkBox_JobStart.Enabled = false;
                textBox_JobStartTitle.Text = string.Empty;
                textBox_JobStartBody.Text = string.Empty;
                textBox_JobStartTitle.Enabled = false;
                textBox_JobStartBody.Enabled = false;

                checkBox_JobFinish.Checked = false;
                checkBox_JobFinish.Enabled = false;
                textBox_JobFinishTitle.Text = string.Empty;
                textBox_JobFinishBody.Text = string.Empty;
                textBox_JobFinishTitle.Enabled = false;
                textBox_JobFinishBody.Enabled = false;

                checkBox_EmergencyStop.Checked = false;
                checkBox_EmergencyStop.Enabled = false;
                textBox_EmergencyStopTitle.Text = string.Empty;
                textBox_EmergencyStopBody.Text = string.Empty;
                textBox_EmergencyStopTitle.Enabled = false;
                textBox_EmergencyStopBody.Enabled = false;

                checkBox_LowRemainingInk.Checked = false;
                checkBox_LowRemainingInk.Enabled = false;
                textBox_LowRemainingInkTitle.Text = string.Empty;
                textBox_LowRemainingInkBody.Text = string.Empty;
                textBox_LowInkPercent.Text = string.Empty;
                textBox_LowRemainingInkTitle.Enabled = false;
                textBox_LowRemainingInkBody.Enabled = false;
                textBox_LowInkPercent.Enabled = false;
                // Both radio buttons are cleared, so no device kind is shown while nothing is
                // selected.
                this.colorRadioButton.Checked = false;
                this.threeDRadioButton.Checked = false;
                this.colorRadioButton.Enabled = false;
                this.threeDRadioButton.Enabled = false;
            }
        }

        /// <summary>
        /// The list gains focus before the user can pick another item, so the edits are saved here
        /// before SelectedIndexChanged reloads the editors from the new item.
        /// </summary>
        void listBox_NoticeSettings_GotFocus(object sender, System.EventArgs e)
        {
            // Save last selected setting.
            if (SelectedSetting != null)
            {
                SaveEditingSetting(SelectedSetting);
            }
        }

        /// <summary>
        /// Saves the current editors, then checks each setting in order. The first failure shows a
        /// message and returns, leaving the dialog open.
        /// </summary>
        private void OkClick(object sender, EventArgs e)
        {
            // Save last selected setting.
            if (SelectedSetting != null)
            {
                // After the save, the stored settings match the editors, so the loop below can
                // check stored data only.
                SaveEditingSetting(SelectedSetting);
            }

            // Validate all settings.
            foreach (NotificationSetting setting in this.EventMailPanelSettings.NotificationSettings)
            {
                // Empty setting name.
                if (this.EventMailPanelSettings.NotificationSettings.FirstOrDefault(ns => ns.SettingName.IsNullOrWhiteSpace()) != null)
                {
                    MessageBox.Show(ResourceService.GetString("EventMailPanel_SettingEmptyNameError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Repeated setting name.
                if (this.EventMailPanelSettings.NotificationSettings.FirstOrDefault(ns => ns != setting && ns.SettingName == setting.SettingName) != null)
                {
                    MessageBox.Show(ResourceService.GetString("EventMailPanel_SettingExistsError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // No event.
                if (!setting.aEventMailContents[(int)EventMailType.JobStart].IsValid &&
                    !setting.aEventMailContents[(int)EventMailType.JobEnd].IsValid &&
                    !setting.aEventMailContents[(int)EventMailType.EmergencyStop].IsValid &&
                    !setting.aEventMailContents[(int)EventMailType.LowRemainingInk].IsValid)
                {
                    MessageBox.Show(setting.SettingName + ": " + ResourceService.GetString("EventMailPanel_SettingNoEventError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Uses LINQ Contains on the string's characters; only the presence of '@' is
                // tested.
                if (!setting.DestinationAddress.Contains('@'))
                {
                    MessageBox.Show(setting.SettingName + ": " + ResourceService.GetString("EventMailPanel_NoEmailError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // No low remaining ink preference, if this is 3D.
                var lowRemainingInkContent = setting.GetEventMailContent(EventMailType.LowRemainingInk);
                // This flag is cleared as the loop goes, so if a later setting fails, the earlier
                // 3D settings have already lost their low-ink flag in the working copy.
                if (!setting.IsColor)
                {
                    lowRemainingInkContent.IsValid = false;
                }
            }

            // DialogResult is set before Close so the caller of ShowDialog sees OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        private void label_JobStartTitle_TabIndexChanged(object sender, EventArgs e)
        {
            label_JobStartTitle.BorderStyle = BorderStyle.FixedSingle;
        }
        /// <summary>
        /// Return replaces the text with the normalized percentage, for example "abc" becomes "1"
        /// and "42.6" becomes "43".
        /// </summary>
        private void textBox_LowInkPercent_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                textBox_LowInkPercent.Text = getLowRemainingInkPercentage().ToString();
            }
        }
        private void textBox_LowInkPercent_MouseLeave(object sender, EventArgs e)
        {
            textBox_LowInkPercent.Text = getLowRemainingInkPercentage().ToString();
        }

        /// <summary>
        /// Empties the box when it still holds the localized hint or the sample address, so the
        /// user starts typing into an empty field.
        /// </summary>
        private void textBox_DestinationAddress_GotFocus(object sender, EventArgs e)
        {
            if (textBox_DestinationAddress.Text == ResourceService.GetString("EventMailPanel_DestinationAddressText") ||
                textBox_DestinationAddress.Text == smapleMaleAddress)
            {
                textBox_DestinationAddress.Text = "";
            }
        }
        const string smapleMaleAddress = "sample@sample.com";
        /// <summary>
        /// Rewrites the box with the stored form of the value, for example "7.6" becomes "8".
        /// </summary>
        private void textBox_LowInkPercent_LostFocus(object sender, EventArgs e)
        {
            int value = ValidateLowInkPercent();
            textBox_LowInkPercent.Text = value.ToString();
        }
        private void CancelClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Uses color defaults when nothing is selected or the selection is a color setting; the
        /// defaults stay in the editors until the next save.
        /// </summary>
        void button_InsertDefault_Click(object sender, EventArgs e)
        {
            fillDefault(SelectedSetting == null || SelectedSetting.IsColor);
        }

        /// <summary>
        /// Each event checkbox enables or disables its own title and body group through the
        /// matching Enabled property.
        /// </summary>
        private void checkBox_JobStart_CheckedChanged(object sender, EventArgs e)
        {
            this.EnabledJobStart = this.checkBox_JobStart.Checked;
        }

        private void checkBox_JobFinish_CheckedChanged(object sender, EventArgs e)
        {
            this.EnabledJobFinish = this.checkBox_JobFinish.Checked;
        }

        private void checkBox_LowRemainingInk_CheckedChanged(object sender, EventArgs e)
        {
            this.EnabledLowRemainingInk = this.checkBox_LowRemainingInk.Checked;
        }

        private void checkBox_EmergencyStop_CheckedChanged(object sender, EventArgs e)
        {
            this.EnabledEmergencyStop = this.checkBox_EmergencyStop.Checked;
        }

        /// <summary>
        /// Validates and saves the current selection before adding, and the new setting takes over
        /// its device kind (color when nothing is selected). Clearing the selection first reloads
        /// the editors as empty; SetEnabled and fillDefault then refill them, and
        /// SaveEditingSetting writes them into the new setting before it joins the list. The name
        /// is assigned last, and the text box TextChanged handler copies it into the now-selected
        /// setting.
        /// </summary>
        private void button_AddNew_Click(object sender, EventArgs e)
        {
            bool isColor = true;
            if (SelectedSetting != null)
            {
                if (!ValidateSetting())
                    return;
                SaveEditingSetting(SelectedSetting);
                isColor = SelectedSetting.IsColor;
            }

            this.listBox_NoticeSettings.SelectedItem = null;

            var setting = new NotificationSetting();
            var name = CreateName(ResourceService.GetString("EventMailPanel_NoTitle"), setting);
            setting.IsColor = isColor;
            // Four fresh contents, one for each EventMailType slot that GetEventMailContent and
            // OkClick index.
            setting.aEventMailContents = new EventMailContent[] { new EventMailContent(), new EventMailContent(), new EventMailContent(), new EventMailContent() };
            editingEventMailPanelSettings.Add(setting);
            this.textBox_DestinationAddress.Text = "";
            SetEnabled(true);
            fillDefault(isColor);
            // The name box is still empty here, because clearing the selection emptied it, so the
            // setting gets its real name only at the last line.
            SaveEditingSetting(setting);
            this.listBox_NoticeSettings.Items.Add(setting);
            // Selecting the item raises SelectedIndexChanged, which loads the just-saved values
            // back into the editors.
            this.listBox_NoticeSettings.SelectedItem = setting;
            this.textBox_SettingName.Text = name;
        }
        /// <summary>
        /// Returns the name unchanged if no other setting uses it exactly. Otherwise it strips
        /// trailing digits and returns the base with one more than the highest number found on
        /// names that end in the base plus digits, compared without regard to case. A plain base
        /// counts as 0 and gives at least 1. For example, with "NoTitle" and "NoTitle2" present,
        /// the first gives 1 and the second gives 3, so the result is "NoTitle3". The pattern is
        /// anchored only at the end, so "XNoTitle5" would also count.
        /// </summary>
        string CreateName(string name, NotificationSetting except)
        {
            if (Settings.FirstOrDefault(s => s != except && s.SettingName == name) == null)
                return name;
            var num = 0;
            var noNumberName = numRegex.Replace(name, String.Empty);
            var check = String.Format(@"{0}(?<num>\d*)$", noNumberName);
            foreach (var setting in Settings)
            {
                if (except != setting)
                {
                    var m = Regex.Match(setting.SettingName, check, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    if (m.Success)
                    {
                        int val;
                        if (Int32.TryParse(m.Groups["num"].Value, out val))
                        {
                            num = Math.Max(num, val + 1);
                        }
                        else
                        {
                            num = Math.Max(num, 1);
                        }
                    }
                }
            }
            return noNumberName + num.ToString();
        }
        /// <summary>
        /// Matches the run of digits at the end of a name.
        /// </summary>
        static Regex numRegex = new Regex(@"\d+$");

        /// <summary>
        /// Links a device to the ID of the setting applied to it.
        /// </summary>
        class MailSettingInfo
        {
            internal string ID { get; set; }
            internal CombinedDeviceInfo Device { get; set; }
        }
        /// <summary>
        /// Does nothing without a selection, refuses with a warning when any device uses the
        /// setting, and otherwise asks for confirmation. It disables the editors once the list is
        /// empty.
        /// </summary>
        private void ButtonDeleteNotifySettingClick(object sender, EventArgs e)
        {
            if (SelectedSetting == null)
                return;

            if (usedSettings.FirstOrDefault(us => us.ID == SelectedSetting.ID) != null)
            {
                MessageBox.Show(ResourceService.GetString("EventMailPanel_NoticeSettings_Delete_Disabled"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (MessageBox.Show(ResourceService.GetString("EventMailPanel_NoticeSettings_ItemDeleteQuestion"), Application.ProductName, MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            // SelectedSetting reads the list box selection, so the setting is removed from the
            // working copy before its item leaves the list.
            editingEventMailPanelSettings.NotificationSettings.Remove(SelectedSetting);
            listBox_NoticeSettings.Items.Remove(SelectedSetting);
            if (listBox_NoticeSettings.Items.Count == 0)
            {
                SetEnabled(false);
            }
        }
        /// <summary>
        /// A fixed 19-pixel row, matching ItemHeight set in the designer.
        /// </summary>
        private void listBox_NoticeSettings_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 19;
            e.ItemWidth += 2;
        }

        /// <summary>
        /// Owner-draws each row. A focused selected row uses the system highlight. A selected row
        /// drawn while the list is not focused gets a light blue fill with black text. Other rows
        /// get the normal background. Text is drawn on one line, centered vertically, inset by 1
        /// pixel, and cut with an ellipsis. Index -1 draws an empty string.
        /// </summary>
        private void listBox_NoticeSettings_DrawItem(object sender, DrawItemEventArgs e)
        {
            var listBox = (ListBox)sender;
            object listBoxItem = "";
            if (e.Index != -1)
            {
                listBoxItem = listBox.Items[e.Index];
            }

            var foreColor = e.ForeColor;
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
                {
                    e.DrawBackground();
                    e.DrawFocusRectangle();
                }
                else if (!listBox.Focused)
                {
                    foreColor = Color.Black;
                    using (Brush selectedBrush = new SolidBrush(Color.FromArgb(194, 206, 219)))
                    {
                        e.Graphics.FillRectangle(selectedBrush, e.Bounds);
                    }
                    e.DrawFocusRectangle();
                }
            }
            else
            {
                using (Brush backBrush = new SolidBrush(e.BackColor))
                {
                    e.Graphics.FillRectangle(backBrush, e.Bounds);
                }
            }
            using (Brush textBrush = new SolidBrush(foreColor))
            {
                using (StringFormat sf = new StringFormat())
                {
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                    var rect = e.Bounds;
                    rect.Inflate(-1, 0);
                    e.Graphics.DrawString(listBoxItem.ToString(), e.Font, textBrush, rect, sf);
                }
            }
        }

        /// <summary>
        /// Return normalizes the percent text through ValidateLowInkPercent, so the box shows the
        /// same value that SaveEditingSetting will store.
        /// </summary>
        private void textBox_LowInkPercent_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                int value = ValidateLowInkPercent();
                textBox_LowInkPercent.Text = value.ToString();
            }
        }

        /// <summary>
        /// Each Enabled property groups one event's labels and editors; the getter is true only
        /// when all of them are enabled.
        /// </summary>
        bool EnabledJobFinish
        {
            get { return label_JobFinishTitle.Enabled && textBox_JobFinishTitle.Enabled && label_JobFinishBody.Enabled && textBox_JobFinishBody.Enabled; }
            set
            {
                label_JobFinishTitle.Enabled = value;
                textBox_JobFinishTitle.Enabled = value;
                label_JobFinishBody.Enabled = value;
                textBox_JobFinishBody.Enabled = value;
            }
        }
        /// <summary>
        /// The low-ink group also includes the percent box.
        /// </summary>
        bool EnabledLowRemainingInk
        {
            get { return textBox_LowInkPercent.Enabled && label_LowRemainingInkTitle.Enabled && textBox_LowRemainingInkTitle.Enabled && label_LowRemainingInkBody.Enabled && textBox_LowRemainingInkBody.Enabled; }
            set
            {
                textBox_LowInkPercent.Enabled = value;
                label_LowRemainingInkTitle.Enabled = value;
                textBox_LowRemainingInkTitle.Enabled = value;
                label_LowRemainingInkBody.Enabled = value;
                textBox_LowRemainingInkBody.Enabled = value;
            }
        }
        bool EnabledJobStart
        {
            get { return label_JobStartTitle.Enabled && textBox_JobStartTitle.Enabled && label_JobStartBody.Enabled && textBox_JobStartBody.Enabled; }
            set
            {
                label_JobStartTitle.Enabled = value;
                textBox_JobStartTitle.Enabled = value;
                label_JobStartBody.Enabled = value;
                textBox_JobStartBody.Enabled = value;
            }
        }
        bool EnabledEmergencyStop
        {
            get { return label_EmergencyStopTitle.Enabled && textBox_EmergencyStopTitle.Enabled && label_EmergencyStopBody.Enabled && textBox_EmergencyStopBody.Enabled; }
            set
            {
                label_EmergencyStopTitle.Enabled = value;
                textBox_EmergencyStopTitle.Enabled = value;
                label_EmergencyStopBody.Enabled = value;
                textBox_EmergencyStopBody.Enabled = value;
            }
        }

        /// <summary>
        /// The same object the form edits in place, so it also holds edits made before Cancel.
        /// </summary>
        public EventMailPanelSettings EventMailPanelSettings { get { return editingEventMailPanelSettings; } }

        /// <summary>
        /// Runs on both check and uncheck but acts only when checked. If a device using the setting
        /// (the first one found) has a firmware type other than Raster or Summit, it warns and
        /// checks the 3D button, which runs the 3D handler.
        /// </summary>
        private void colorRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var se = SelectedSetting;
            if (se == null)
                return;

            if (colorRadioButton.Checked)
            {
                var usedSetting = usedSettings.FirstOrDefault(us => us.ID == se.ID);
                if (usedSetting != null)
                {
                    var device = usedSetting.Device;
                    if (device.FirmwareInfo.DeviceType != Jaltavel.Device.DeviceType.Raster && device.FirmwareInfo.DeviceType != Jaltavel.Device.DeviceType.Summit)
                    {
                        MessageBox.Show(ResourceService.GetString("EventMailPanel_NoticeSettings_Change_Disabled"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.threeDRadioButton.Checked = true;
                        return;
                    }
                }
                se.IsColor = true;
                // The low-ink checkbox is restored from the IsValid flag of the content at index 2
                // of aEventMailContents.
                var eventMailContent = se.aEventMailContents[2];
                checkBox_LowRemainingInk.Enabled = true;
                checkBox_LowRemainingInk.Checked = eventMailContent.IsValid;
                TrimBodyText(true);
            }
            this.listBox_NoticeSettings.Invalidate();
        }

        /// <summary>
        /// Mirror of the color handler. For a setting used by a device, only the Gocco, Mera and
        /// Stella types allow 3D; any other type warns and switches back to color. For example, a
        /// setting used by a Raster device, when clicked to 3D, is rejected here and accepted again
        /// by the color handler.
        /// </summary>
        private void threeDRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var se = SelectedSetting;
            if (se == null)
                return;

            if (this.threeDRadioButton.Checked)
            {
                var usedSetting = usedSettings.FirstOrDefault(us => us.ID == se.ID);
                if (usedSetting != null)
                {
                    var device = usedSetting.Device;
                    if (device.FirmwareInfo.DeviceType != Jaltavel.Device.DeviceType.Gocco && device.FirmwareInfo.DeviceType != Jaltavel.Device.DeviceType.Mera && device.FirmwareInfo.DeviceType != Jaltavel.Device.DeviceType.Stella)
                    {
                        MessageBox.Show(ResourceService.GetString("EventMailPanel_NoticeSettings_Change_Disabled"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        this.colorRadioButton.Checked = true;
                        return;
                    }
                }
                // 3D settings cannot send low-ink mail, so the checkbox is turned off and
                // disabled.
                se.IsColor = false;
                checkBox_LowRemainingInk.Enabled = false;
                checkBox_LowRemainingInk.Checked = false;
                TrimBodyText(false);
            }
            this.listBox_NoticeSettings.Invalidate();
        }

        /// <summary>
        /// Swaps body texts between the color defaults and the 3D placeholders, changing only
        /// bodies that still equal one of them, so custom text is kept. The one exception is the
        /// low-ink body, which is always emptied for 3D. For color, a body that is just "#Device"
        /// becomes the localized default, and an empty or blank low-ink body gets its default.
        /// </summary>
        void TrimBodyText(bool iscolor)
        {
            if (iscolor)
            {
                if (!string.IsNullOrEmpty(textBox_JobStartBody.Text) && textBox_JobStartBody.Text.Trim() == "#Device")
                {
                    textBox_JobStartBody.Text = ResourceService.GetString("EventMailPanel_JobStartBodyText");
                }
                if (!string.IsNullOrEmpty(textBox_JobFinishBody.Text) && textBox_JobFinishBody.Text.Trim() == "#Device")
                {
                    textBox_JobFinishBody.Text = ResourceService.GetString("EventMailPanel_JobFinishBodyText");
                }
                // Low Remaining Ink is used only for color printer.
                if (string.IsNullOrEmpty(textBox_LowRemainingInkBody.Text) || string.IsNullOrEmpty(textBox_LowRemainingInkBody.Text.Trim()))
                {
                    textBox_LowRemainingInkBody.Text = ResourceService.GetString("EventMailPanel_LowRemainingInkBodyText");
                }
                // Built with Environment.NewLine, but the comparison ignores line breaks, so a
                // body typed with either CR LF or LF alone still matches.
                string emergencyStopDefaultText = string.Format("#Event{0}#Device", Environment.NewLine);
                if (!string.IsNullOrEmpty(textBox_EmergencyStopBody.Text) && ComparerOnIgnoreNewLine(textBox_EmergencyStopBody.Text.Trim(), emergencyStopDefaultText) == 0)
                {
                    textBox_EmergencyStopBody.Text = ResourceService.GetString("EventMailPanel_EmergencyStopBodyText");
                }
            }
            else
            {
                // Bodies that equal the color defaults, apart from surrounding whitespace and line
                // breaks, are replaced with the 3D placeholders.
                if (ComparerOnIgnoreNewLine(textBox_JobStartBody.Text.Trim(), ResourceService.GetString("EventMailPanel_JobStartBodyText")) == 0)
                {
                    textBox_JobStartBody.Text = "#Device";
                }
                if (ComparerOnIgnoreNewLine(textBox_JobFinishBody.Text.Trim(), ResourceService.GetString("EventMailPanel_JobFinishBodyText")) == 0)
                {
                    textBox_JobFinishBody.Text = "#Device";
                }
                // Low Remaining Ink is not used by 3D printer.
                textBox_LowRemainingInkBody.Text = string.Empty;
                if (ComparerOnIgnoreNewLine(textBox_EmergencyStopBody.Text.Trim(), ResourceService.GetString("EventMailPanel_EmergencyStopBodyText")) == 0)
                {
                    textBox_EmergencyStopBody.Text = string.Format("#Event{0}#Device", Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Keeps the selected setting's name and the list text in step with the box even when focus
        /// leaves without a save.
        /// </summary>
        private void textBox_SettingName_LostFocus(object sender, EventArgs e)
        {
            if (SelectedSetting != null)
            {
                SelectedSetting.SettingName = textBox_SettingName.Text;
                this.listBox_NoticeSettings.Invalidate();
            }
        }
        /// <summary>
        /// This event is necessary for "Add new setting", to store setting name to the selected setting.
        /// </summary>
        private void textBox_SettingName_TextChanged(object sender, EventArgs e)
        {
            if (SelectedSetting != null)
            {
                SelectedSetting.SettingName = textBox_SettingName.Text;
                this.listBox_NoticeSettings.Invalidate();
            }
        }

        /// <summary>
        /// Returns 0 when the strings are equal after every CR and LF is removed, with null treated
        /// as empty. For example, "#Event\r\n#Device" and "#Event\n#Device" both become
        /// "#Event#Device". string.Compare uses the current culture.
        /// </summary>
        private int ComparerOnIgnoreNewLine(string s1, string s2)
        {
            var ss1 = s1 == null ? string.Empty : s1.Replace("\r", string.Empty).Replace("\n", string.Empty);
            var ss2 = s2 == null ? string.Empty : s2.Replace("\r", string.Empty).Replace("\n", string.Empty);
            return string.Compare(ss1, ss2);
        }
    }
}
