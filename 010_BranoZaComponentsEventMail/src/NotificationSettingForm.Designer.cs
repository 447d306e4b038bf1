namespace BranoZa.Components.EventMail
{
    partial class NotificationSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label_SettingName = new System.Windows.Forms.Label();
            this.textBox_SettingName = new System.Windows.Forms.TextBox();
            this.label_DestinationAddress = new System.Windows.Forms.Label();
            this.textBox_DestinationAddress = new System.Windows.Forms.TextBox();
            this.label_Line1 = new System.Windows.Forms.Label();
            this.label_EmergencyStopBody = new System.Windows.Forms.Label();
            this.label_JobFinishBody = new System.Windows.Forms.Label();
            this.label_JobStartBody = new System.Windows.Forms.Label();
            this.label_LowRemainingInkBody = new System.Windows.Forms.Label();
            this.label_LowRemainingInkTitle = new System.Windows.Forms.Label();
            this.label_EmergencyStopTitle = new System.Windows.Forms.Label();
            this.label_JobFinishTitle = new System.Windows.Forms.Label();
            this.label_JobStartTitle = new System.Windows.Forms.Label();
            this.checkBox_JobStart = new System.Windows.Forms.CheckBox();
            this.textBox_JobStartTitle = new System.Windows.Forms.TextBox();
            this.textBox_JobFinishTitle = new System.Windows.Forms.TextBox();
            this.textBox_EmergencyStopTitle = new System.Windows.Forms.TextBox();
            this.textBox_LowRemainingInkTitle = new System.Windows.Forms.TextBox();
            this.label_Caution = new System.Windows.Forms.Label();
            this.textBox_LowInkPercent = new System.Windows.Forms.TextBox();
            this.label_PercentSign = new System.Windows.Forms.Label();
            this.checkBox_JobFinish = new System.Windows.Forms.CheckBox();
            this.checkBox_LowRemainingInk = new System.Windows.Forms.CheckBox();
            this.checkBox_EmergencyStop = new System.Windows.Forms.CheckBox();
            this.textBox_JobFinishBody = new System.Windows.Forms.RichTextBox();
            this.textBox_JobStartBody = new System.Windows.Forms.RichTextBox();
            this.textBox_LowRemainingInkBody = new System.Windows.Forms.RichTextBox();
            this.textBox_EmergencyStopBody = new System.Windows.Forms.RichTextBox();
            this.label = new System.Windows.Forms.Label();
            this.messageLabel = new System.Windows.Forms.Label();
            this.deviceTypeLabel = new System.Windows.Forms.Label();
            this.colorRadioButton = new System.Windows.Forms.RadioButton();
            this.threeDRadioButton = new System.Windows.Forms.RadioButton();
            this.listBox_NoticeSettings = new BranoZa.Components.CommonUI.ListBox();
            this.button_Ok = new BranoZa.Components.CommonUI.Button();
            this.button_AddNew = new BranoZa.Components.CommonUI.Button();
            this.button_Delete = new BranoZa.Components.CommonUI.Button();
            this.button_Cancel = new BranoZa.Components.CommonUI.Button();
            this.button_InsertDefault = new BranoZa.Components.CommonUI.Button();
            this.SuspendLayout();
            // 
            // label_SettingName
            // 
            this.label_SettingName.AutoSize = true;
            this.label_SettingName.Location = new System.Drawing.Point(244, 24);
            this.label_SettingName.Name = "label_SettingName";
            this.label_SettingName.Size = new System.Drawing.Size(78, 12);
            this.label_SettingName.TabIndex = 0;
            this.label_SettingName.Text = "Setting name :";
            // 
            // textBox_SettingName
            // 
            this.textBox_SettingName.Location = new System.Drawing.Point(348, 21);
            this.textBox_SettingName.Name = "textBox_SettingName";
            this.textBox_SettingName.Size = new System.Drawing.Size(329, 19);
            this.textBox_SettingName.TabIndex = 1;
            this.textBox_SettingName.LostFocus += new System.EventHandler(this.textBox_SettingName_LostFocus);
            this.textBox_SettingName.TextChanged += new System.EventHandler(this.textBox_SettingName_TextChanged);
            // 
            // label_DestinationAddress
            // 
            this.label_DestinationAddress.AutoSize = true;
            this.label_DestinationAddress.Location = new System.Drawing.Point(244, 49);
            this.label_DestinationAddress.Name = "label_DestinationAddress";
            this.label_DestinationAddress.Size = new System.Drawing.Size(74, 12);
            this.label_DestinationAddress.TabIndex = 2;
            this.label_DestinationAddress.Text = "Mail Address:";
            // 
            // textBox_DestinationAddress
            // 
            this.textBox_DestinationAddress.ForeColor = System.Drawing.Color.Black;
            this.textBox_DestinationAddress.Location = new System.Drawing.Point(348, 46);
            this.textBox_DestinationAddress.Multiline = true;
            this.textBox_DestinationAddress.Name = "textBox_DestinationAddress";
            this.textBox_DestinationAddress.Size = new System.Drawing.Size(329, 70);
            this.textBox_DestinationAddress.TabIndex = 2;
            this.textBox_DestinationAddress.GotFocus += new System.EventHandler(this.textBox_DestinationAddress_GotFocus);
            // 
            // label_Line1
            // 
            this.label_Line1.AutoSize = true;
            this.label_Line1.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.label_Line1.Location = new System.Drawing.Point(-5, 170);
            this.label_Line1.Name = "label_Line1";
            this.label_Line1.Size = new System.Drawing.Size(705, 12);
            this.label_Line1.TabIndex = 21;
            this.label_Line1.Text = "_______________________________________________________________________________________________________________________________________________________________________________";
            // 
            // label_EmergencyStopBody
            // 
            this.label_EmergencyStopBody.AutoSize = true;
            this.label_EmergencyStopBody.Location = new System.Drawing.Point(49, 379);
            this.label_EmergencyStopBody.Name = "label_EmergencyStopBody";
            this.label_EmergencyStopBody.Size = new System.Drawing.Size(33, 12);
            this.label_EmergencyStopBody.TabIndex = 30;
            this.label_EmergencyStopBody.Text = "Body:";
            // 
            // label_JobFinishBody
            // 
            this.label_JobFinishBody.AutoSize = true;
            this.label_JobFinishBody.Location = new System.Drawing.Point(393, 263);
            this.label_JobFinishBody.Name = "label_JobFinishBody";
            this.label_JobFinishBody.Size = new System.Drawing.Size(33, 12);
            this.label_JobFinishBody.TabIndex = 28;
            this.label_JobFinishBody.Text = "Body:";
            // 
            // label_JobStartBody
            // 
            this.label_JobStartBody.AutoSize = true;
            this.label_JobStartBody.Location = new System.Drawing.Point(49, 263);
            this.label_JobStartBody.Name = "label_JobStartBody";
            this.label_JobStartBody.Size = new System.Drawing.Size(33, 12);
            this.label_JobStartBody.TabIndex = 26;
            this.label_JobStartBody.Text = "Body:";
            // 
            // label_LowRemainingInkBody
            // 
            this.label_LowRemainingInkBody.AutoSize = true;
            this.label_LowRemainingInkBody.Location = new System.Drawing.Point(393, 377);
            this.label_LowRemainingInkBody.Name = "label_LowRemainingInkBody";
            this.label_LowRemainingInkBody.Size = new System.Drawing.Size(33, 12);
            this.label_LowRemainingInkBody.TabIndex = 32;
            this.label_LowRemainingInkBody.Text = "Body:";
            // 
            // label_LowRemainingInkTitle
            // 
            this.label_LowRemainingInkTitle.AutoSize = true;
            this.label_LowRemainingInkTitle.Location = new System.Drawing.Point(393, 350);
            this.label_LowRemainingInkTitle.Name = "label_LowRemainingInkTitle";
            this.label_LowRemainingInkTitle.Size = new System.Drawing.Size(30, 12);
            this.label_LowRemainingInkTitle.TabIndex = 31;
            this.label_LowRemainingInkTitle.Text = "Title:";
            // 
            // label_EmergencyStopTitle
            // 
            this.label_EmergencyStopTitle.AutoSize = true;
            this.label_EmergencyStopTitle.Location = new System.Drawing.Point(49, 357);
            this.label_EmergencyStopTitle.Name = "label_EmergencyStopTitle";
            this.label_EmergencyStopTitle.Size = new System.Drawing.Size(30, 12);
            this.label_EmergencyStopTitle.TabIndex = 29;
            this.label_EmergencyStopTitle.Text = "Title:";
            // 
            // label_JobFinishTitle
            // 
            this.label_JobFinishTitle.AutoSize = true;
            this.label_JobFinishTitle.Location = new System.Drawing.Point(393, 238);
            this.label_JobFinishTitle.Name = "label_JobFinishTitle";
            this.label_JobFinishTitle.Size = new System.Drawing.Size(30, 12);
            this.label_JobFinishTitle.TabIndex = 27;
            this.label_JobFinishTitle.Text = "Title:";
            // 
            // label_JobStartTitle
            // 
            this.label_JobStartTitle.AutoSize = true;
            this.label_JobStartTitle.Location = new System.Drawing.Point(49, 238);
            this.label_JobStartTitle.Name = "label_JobStartTitle";
            this.label_JobStartTitle.Size = new System.Drawing.Size(30, 12);
            this.label_JobStartTitle.TabIndex = 25;
            this.label_JobStartTitle.Text = "Title:";
            // 
            // checkBox_JobStart
            // 
            this.checkBox_JobStart.Image = global::BranoZa.Components.EventMail.Properties.Resources.jobStart;
            this.checkBox_JobStart.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBox_JobStart.Location = new System.Drawing.Point(16, 207);
            this.checkBox_JobStart.Name = "checkBox_JobStart";
            this.checkBox_JobStart.Size = new System.Drawing.Size(117, 28);
            this.checkBox_JobStart.TabIndex = 3;
            this.checkBox_JobStart.Text = "Job Start";
            this.checkBox_JobStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox_JobStart.UseVisualStyleBackColor = true;
            this.checkBox_JobStart.CheckedChanged += new System.EventHandler(this.checkBox_JobStart_CheckedChanged);
            // 
            // textBox_JobStartTitle
            // 
            this.textBox_JobStartTitle.Location = new System.Drawing.Point(85, 235);
            this.textBox_JobStartTitle.Name = "textBox_JobStartTitle";
            this.textBox_JobStartTitle.Size = new System.Drawing.Size(248, 19);
            this.textBox_JobStartTitle.TabIndex = 4;
            // 
            // textBox_JobFinishTitle
            // 
            this.textBox_JobFinishTitle.Location = new System.Drawing.Point(429, 235);
            this.textBox_JobFinishTitle.Name = "textBox_JobFinishTitle";
            this.textBox_JobFinishTitle.Size = new System.Drawing.Size(248, 19);
            this.textBox_JobFinishTitle.TabIndex = 7;
            // 
            // textBox_EmergencyStopTitle
            // 
            this.textBox_EmergencyStopTitle.Location = new System.Drawing.Point(89, 353);
            this.textBox_EmergencyStopTitle.Name = "textBox_EmergencyStopTitle";
            this.textBox_EmergencyStopTitle.Size = new System.Drawing.Size(244, 19);
            this.textBox_EmergencyStopTitle.TabIndex = 10;
            // 
            // textBox_LowRemainingInkTitle
            // 
            this.textBox_LowRemainingInkTitle.Location = new System.Drawing.Point(429, 350);
            this.textBox_LowRemainingInkTitle.Name = "textBox_LowRemainingInkTitle";
            this.textBox_LowRemainingInkTitle.Size = new System.Drawing.Size(248, 19);
            this.textBox_LowRemainingInkTitle.TabIndex = 14;
            // 
            // label_Caution
            // 
            this.label_Caution.ForeColor = System.Drawing.Color.DimGray;
            this.label_Caution.Location = new System.Drawing.Point(89, 446);
            this.label_Caution.Name = "label_Caution";
            this.label_Caution.Size = new System.Drawing.Size(588, 41);
            this.label_Caution.TabIndex = 48;
            this.label_Caution.Text = "The following characters in the Title and Body will be replaced.\r\n#d :Date, #t :Time, #p :Printer's Name, #e :Event Type.";
            // 
            // textBox_LowInkPercent
            // 
            this.textBox_LowInkPercent.Location = new System.Drawing.Point(544, 327);
            this.textBox_LowInkPercent.Name = "textBox_LowInkPercent";
            this.textBox_LowInkPercent.Size = new System.Drawing.Size(36, 19);
            this.textBox_LowInkPercent.TabIndex = 13;
            // 
            // label_PercentSign
            // 
            this.label_PercentSign.AutoSize = true;
            this.label_PercentSign.Location = new System.Drawing.Point(586, 330);
            this.label_PercentSign.Name = "label_PercentSign";
            this.label_PercentSign.Size = new System.Drawing.Size(11, 12);
            this.label_PercentSign.TabIndex = 50;
            this.label_PercentSign.Text = "%";
            // 
            // checkBox_JobFinish
            // 
            this.checkBox_JobFinish.Image = global::BranoZa.Components.EventMail.Properties.Resources.jobEnd;
            this.checkBox_JobFinish.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBox_JobFinish.Location = new System.Drawing.Point(357, 207);
            this.checkBox_JobFinish.Name = "checkBox_JobFinish";
            this.checkBox_JobFinish.Size = new System.Drawing.Size(119, 27);
            this.checkBox_JobFinish.TabIndex = 6;
            this.checkBox_JobFinish.Text = "Job Finish";
            this.checkBox_JobFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox_JobFinish.UseVisualStyleBackColor = true;
            this.checkBox_JobFinish.CheckedChanged += new System.EventHandler(this.checkBox_JobFinish_CheckedChanged);
            // 
            // checkBox_LowRemainingInk
            // 
            this.checkBox_LowRemainingInk.Image = global::BranoZa.Components.EventMail.Properties.Resources.lowremainingInk;
            this.checkBox_LowRemainingInk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBox_LowRemainingInk.Location = new System.Drawing.Point(357, 321);
            this.checkBox_LowRemainingInk.Name = "checkBox_LowRemainingInk";
            this.checkBox_LowRemainingInk.Size = new System.Drawing.Size(136, 32);
            this.checkBox_LowRemainingInk.TabIndex = 12;
            this.checkBox_LowRemainingInk.Text = "Low Remaining Ink";
            this.checkBox_LowRemainingInk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox_LowRemainingInk.UseVisualStyleBackColor = true;
            this.checkBox_LowRemainingInk.CheckedChanged += new System.EventHandler(this.checkBox_LowRemainingInk_CheckedChanged);
            // 
            // checkBox_EmergencyStop
            // 
            this.checkBox_EmergencyStop.Image = global::BranoZa.Components.EventMail.Properties.Resources.emergencyStop;
            this.checkBox_EmergencyStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkBox_EmergencyStop.Location = new System.Drawing.Point(16, 321);
            this.checkBox_EmergencyStop.Name = "checkBox_EmergencyStop";
            this.checkBox_EmergencyStop.Size = new System.Drawing.Size(123, 32);
            this.checkBox_EmergencyStop.TabIndex = 9;
            this.checkBox_EmergencyStop.Text = "Emergency Stop";
            this.checkBox_EmergencyStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.checkBox_EmergencyStop.UseVisualStyleBackColor = true;
            this.checkBox_EmergencyStop.CheckedChanged += new System.EventHandler(this.checkBox_EmergencyStop_CheckedChanged);
            // 
            // textBox_JobFinishBody
            // 
            this.textBox_JobFinishBody.Location = new System.Drawing.Point(429, 260);
            this.textBox_JobFinishBody.Name = "textBox_JobFinishBody";
            this.textBox_JobFinishBody.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBox_JobFinishBody.Size = new System.Drawing.Size(248, 55);
            this.textBox_JobFinishBody.TabIndex = 8;
            this.textBox_JobFinishBody.Text = "";
            // 
            // textBox_JobStartBody
            // 
            this.textBox_JobStartBody.Location = new System.Drawing.Point(85, 260);
            this.textBox_JobStartBody.Name = "textBox_JobStartBody";
            this.textBox_JobStartBody.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBox_JobStartBody.Size = new System.Drawing.Size(248, 55);
            this.textBox_JobStartBody.TabIndex = 5;
            this.textBox_JobStartBody.Text = "";
            // 
            // textBox_LowRemainingInkBody
            // 
            this.textBox_LowRemainingInkBody.Location = new System.Drawing.Point(429, 374);
            this.textBox_LowRemainingInkBody.Name = "textBox_LowRemainingInkBody";
            this.textBox_LowRemainingInkBody.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBox_LowRemainingInkBody.Size = new System.Drawing.Size(248, 55);
            this.textBox_LowRemainingInkBody.TabIndex = 15;
            this.textBox_LowRemainingInkBody.Text = "";
            // 
            // textBox_EmergencyStopBody
            // 
            this.textBox_EmergencyStopBody.Location = new System.Drawing.Point(89, 376);
            this.textBox_EmergencyStopBody.Name = "textBox_EmergencyStopBody";
            this.textBox_EmergencyStopBody.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.textBox_EmergencyStopBody.Size = new System.Drawing.Size(244, 55);
            this.textBox_EmergencyStopBody.TabIndex = 11;
            this.textBox_EmergencyStopBody.Text = "";
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(16, 9);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(106, 12);
            this.label.TabIndex = 83;
            this.label.Text = "NotificationSettings";
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.ForeColor = System.Drawing.Color.Silver;
            this.messageLabel.Location = new System.Drawing.Point(346, 119);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(35, 12);
            this.messageLabel.TabIndex = 85;
            this.messageLabel.Text = "label1";
            // 
            // deviceTypeLabel
            // 
            this.deviceTypeLabel.AutoSize = true;
            this.deviceTypeLabel.Location = new System.Drawing.Point(244, 140);
            this.deviceTypeLabel.Name = "deviceTypeLabel";
            this.deviceTypeLabel.Size = new System.Drawing.Size(66, 12);
            this.deviceTypeLabel.TabIndex = 87;
            this.deviceTypeLabel.Text = "device type:";
            // 
            // colorRadioButton
            // 
            this.colorRadioButton.AutoSize = true;
            this.colorRadioButton.Location = new System.Drawing.Point(348, 138);
            this.colorRadioButton.Name = "colorRadioButton";
            this.colorRadioButton.Size = new System.Drawing.Size(88, 16);
            this.colorRadioButton.TabIndex = 88;
            this.colorRadioButton.TabStop = true;
            this.colorRadioButton.Text = "Color Printer";
            this.colorRadioButton.UseVisualStyleBackColor = true;
            this.colorRadioButton.CheckedChanged += new System.EventHandler(this.colorRadioButton_CheckedChanged);
            // 
            // threeDRadioButton
            // 
            this.threeDRadioButton.AutoSize = true;
            this.threeDRadioButton.Location = new System.Drawing.Point(470, 138);
            this.threeDRadioButton.Name = "threeDRadioButton";
            this.threeDRadioButton.Size = new System.Drawing.Size(75, 16);
            this.threeDRadioButton.TabIndex = 89;
            this.threeDRadioButton.TabStop = true;
            this.threeDRadioButton.Text = "3D Printer";
            this.threeDRadioButton.UseVisualStyleBackColor = true;
            this.threeDRadioButton.CheckedChanged += new System.EventHandler(this.threeDRadioButton_CheckedChanged);
            // 
            // listBox_NoticeSettings
            // 
            this.listBox_NoticeSettings.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox_NoticeSettings.EnableBranoZaBorder = false;
            this.listBox_NoticeSettings.FormattingEnabled = true;
            this.listBox_NoticeSettings.ItemHeight = 19;
            this.listBox_NoticeSettings.Location = new System.Drawing.Point(16, 24);
            this.listBox_NoticeSettings.Margin = new System.Windows.Forms.Padding(0);
            this.listBox_NoticeSettings.Name = "listBox_NoticeSettings";
            this.listBox_NoticeSettings.ScrollAlwaysVisible = true;
            this.listBox_NoticeSettings.Size = new System.Drawing.Size(194, 107);
            this.listBox_NoticeSettings.TabIndex = 78;
            this.listBox_NoticeSettings.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_NoticeSettings_DrawItem);
            this.listBox_NoticeSettings.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.listBox_NoticeSettings_MeasureItem);
            this.listBox_NoticeSettings.SelectedIndexChanged += new System.EventHandler(this.listBox_NoticeSettings_SelectedIndexChanged);
            this.listBox_NoticeSettings.GotFocus += new System.EventHandler(this.listBox_NoticeSettings_GotFocus);
            // 
            // button_Ok
            // 
            this.button_Ok.Location = new System.Drawing.Point(525, 490);
            this.button_Ok.Name = "button_Ok";
            this.button_Ok.Size = new System.Drawing.Size(74, 22);
            this.button_Ok.TabIndex = 17;
            this.button_Ok.Text = "OK";
            this.button_Ok.UseVisualStyleBackColor = true;
            this.button_Ok.Click += new System.EventHandler(this.OkClick);
            // 
            // button_AddNew
            // 
            this.button_AddNew.Location = new System.Drawing.Point(164, 135);
            this.button_AddNew.Margin = new System.Windows.Forms.Padding(4);
            this.button_AddNew.Name = "button_AddNew";
            this.button_AddNew.Size = new System.Drawing.Size(23, 24);
            this.button_AddNew.TabIndex = 79;
            this.button_AddNew.UseVisualStyleBackColor = true;
            this.button_AddNew.Click += new System.EventHandler(this.button_AddNew_Click);
            // 
            // button_Delete
            // 
            this.button_Delete.Location = new System.Drawing.Point(187, 135);
            this.button_Delete.Margin = new System.Windows.Forms.Padding(4);
            this.button_Delete.Name = "button_Delete";
            this.button_Delete.Size = new System.Drawing.Size(22, 24);
            this.button_Delete.TabIndex = 81;
            this.button_Delete.UseVisualStyleBackColor = true;
            this.button_Delete.Click += new System.EventHandler(this.ButtonDeleteNotifySettingClick);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(605, 490);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(72, 22);
            this.button_Cancel.TabIndex = 18;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.CancelClick);
            // 
            // button_InsertDefault
            // 
            this.button_InsertDefault.Location = new System.Drawing.Point(16, 490);
            this.button_InsertDefault.Name = "button_InsertDefault";
            this.button_InsertDefault.Size = new System.Drawing.Size(138, 22);
            this.button_InsertDefault.TabIndex = 16;
            this.button_InsertDefault.Text = "InsertDefault";
            this.button_InsertDefault.UseVisualStyleBackColor = true;
            this.button_InsertDefault.Click += new System.EventHandler(this.button_InsertDefault_Click);
            // 
            // NotificationSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 242, 242);
            this.ClientSize = new System.Drawing.Size(693, 527);
            this.Controls.Add(this.label);
            this.Controls.Add(this.deviceTypeLabel);
            this.Controls.Add(this.threeDRadioButton);
            this.Controls.Add(this.colorRadioButton);
            this.Controls.Add(this.textBox_JobStartTitle);
            this.Controls.Add(this.textBox_LowRemainingInkTitle);
            this.Controls.Add(this.textBox_JobFinishTitle);
            this.Controls.Add(this.listBox_NoticeSettings);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.label_EmergencyStopTitle);
            this.Controls.Add(this.checkBox_JobFinish);
            this.Controls.Add(this.label_JobFinishTitle);
            this.Controls.Add(this.button_Ok);
            this.Controls.Add(this.button_AddNew);
            this.Controls.Add(this.button_Delete);
            this.Controls.Add(this.label_LowRemainingInkTitle);
            this.Controls.Add(this.textBox_EmergencyStopTitle);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.label_PercentSign);
            this.Controls.Add(this.checkBox_EmergencyStop);
            this.Controls.Add(this.checkBox_LowRemainingInk);
            this.Controls.Add(this.button_InsertDefault);
            this.Controls.Add(this.textBox_JobFinishBody);
            this.Controls.Add(this.textBox_JobStartBody);
            this.Controls.Add(this.textBox_LowInkPercent);
            this.Controls.Add(this.label_JobStartBody);
            this.Controls.Add(this.label_JobFinishBody);
            this.Controls.Add(this.label_Caution);
            this.Controls.Add(this.label_EmergencyStopBody);
            this.Controls.Add(this.label_JobStartTitle);
            this.Controls.Add(this.textBox_EmergencyStopBody);
            this.Controls.Add(this.textBox_LowRemainingInkBody);
            this.Controls.Add(this.checkBox_JobStart);
            this.Controls.Add(this.label_LowRemainingInkBody);
            this.Controls.Add(this.label_Line1);
            this.Controls.Add(this.label_SettingName);
            this.Controls.Add(this.textBox_SettingName);
            this.Controls.Add(this.label_DestinationAddress);
            this.Controls.Add(this.textBox_DestinationAddress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Welsalio BranoZa";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_SettingName;
        private System.Windows.Forms.TextBox textBox_SettingName;
        private System.Windows.Forms.Label label_DestinationAddress;
        private System.Windows.Forms.TextBox textBox_DestinationAddress;
        private System.Windows.Forms.Label label_Line1;
        private System.Windows.Forms.Label label_EmergencyStopBody;
        private System.Windows.Forms.Label label_JobFinishBody;
        private System.Windows.Forms.Label label_JobStartBody;
        private System.Windows.Forms.Label label_LowRemainingInkBody;
        private System.Windows.Forms.Label label_LowRemainingInkTitle;
        private System.Windows.Forms.Label label_EmergencyStopTitle;
        private System.Windows.Forms.Label label_JobFinishTitle;
        private System.Windows.Forms.Label label_JobStartTitle;
        private System.Windows.Forms.CheckBox checkBox_JobStart;
        private System.Windows.Forms.TextBox textBox_JobStartTitle;
        private System.Windows.Forms.TextBox textBox_JobFinishTitle;
        private System.Windows.Forms.TextBox textBox_EmergencyStopTitle;
        private System.Windows.Forms.TextBox textBox_LowRemainingInkTitle;
        private System.Windows.Forms.RichTextBox textBox_JobStartBody;
        private System.Windows.Forms.RichTextBox textBox_JobFinishBody;
        private System.Windows.Forms.RichTextBox textBox_EmergencyStopBody;
        private System.Windows.Forms.RichTextBox textBox_LowRemainingInkBody;
        private BranoZa.Components.CommonUI.Button button_InsertDefault;
        private BranoZa.Components.CommonUI.Button button_Ok;
        private BranoZa.Components.CommonUI.Button button_Cancel;
        private System.Windows.Forms.Label label_Caution;
        private System.Windows.Forms.TextBox textBox_LowInkPercent;
        private System.Windows.Forms.Label label_PercentSign;
        private System.Windows.Forms.CheckBox checkBox_JobFinish;
        private System.Windows.Forms.CheckBox checkBox_LowRemainingInk;
        private System.Windows.Forms.CheckBox checkBox_EmergencyStop;
        private BranoZa.Components.CommonUI.Button button_Delete;
        private BranoZa.Components.CommonUI.Button button_AddNew;
        private BranoZa.Components.CommonUI.ListBox listBox_NoticeSettings;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Label deviceTypeLabel;
        private System.Windows.Forms.RadioButton colorRadioButton;
        private System.Windows.Forms.RadioButton threeDRadioButton;
    }
}
