namespace BranoZa.Components.DeviceSetting
{
    partial class DeviceSettingForm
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
            this.deviceListLabel = new System.Windows.Forms.Label();
            this.deviceListListView = new System.Windows.Forms.ListView();
            this.dummaryColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.nicknameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.modelNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.portColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.welsalioIdColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.connSettingTabPage = new System.Windows.Forms.TabPage();
            this.remoteTabPage = new System.Windows.Forms.TabPage();
            this.licenseTabPage = new System.Windows.Forms.TabPage();
            this.downButton = new DeviceSettingForm.ButtonEx();
            this.upButton = new DeviceSettingForm.ButtonEx();
            this.addButton = new DeviceSettingForm.ButtonEx();
            this.delButton = new DeviceSettingForm.ButtonEx();
            this.dhfUploadButton = new DeviceSettingForm.ButtonEx();
            this.licenseUpdateButton = new DeviceSettingForm.ButtonEx();
            this.deviceExportButton = new DeviceSettingForm.ButtonEx();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // deviceListLabel
            // 
            this.deviceListLabel.AutoSize = true;
            this.deviceListLabel.Location = new System.Drawing.Point(14, 20);
            this.deviceListLabel.Name = "deviceListLabel";
            this.deviceListLabel.Size = new System.Drawing.Size(61, 12);
            this.deviceListLabel.TabIndex = 7;
            this.deviceListLabel.Text = "device List";
            // 
            // deviceListListView
            // 
            this.deviceListListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.dummaryColumnHeader,
            this.nicknameColumnHeader,
            this.modelNameColumnHeader,
            this.portColumnHeader,
            this.welsalioIdColumnHeader});
            this.deviceListListView.FullRowSelect = true;
            this.deviceListListView.HideSelection = false;
            this.deviceListListView.Location = new System.Drawing.Point(14, 35);
            this.deviceListListView.MultiSelect = false;
            this.deviceListListView.Name = "deviceListListView";
            this.deviceListListView.Size = new System.Drawing.Size(408, 118);
            this.deviceListListView.TabIndex = 8;
            this.deviceListListView.UseCompatibleStateImageBehavior = false;
            this.deviceListListView.View = System.Windows.Forms.View.Details;
            this.deviceListListView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.deviceListListView_ColumnWidthChanged);
            this.deviceListListView.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.deviceListListView_ColumnWidthChanging);
            this.deviceListListView.SelectedIndexChanged += new System.EventHandler(this.deviceListListView_SelectedIndexChanged);
            // 
            // dummaryColumnHeader
            // 
            this.dummaryColumnHeader.Text = "";
            this.dummaryColumnHeader.Width = 0;
            // 
            // nicknameColumnHeader
            // 
            this.nicknameColumnHeader.Text = "nick name";
            this.nicknameColumnHeader.Width = 83;
            // 
            // modelNameColumnHeader
            // 
            this.modelNameColumnHeader.Text = "Model Name";
            this.modelNameColumnHeader.Width = 88;
            // 
            // portColumnHeader
            // 
            this.portColumnHeader.Text = "port";
            this.portColumnHeader.Width = 85;
            // 
            // welsalioIdColumnHeader
            // 
            this.welsalioIdColumnHeader.Text = "welsalio id";
            this.welsalioIdColumnHeader.Width = 144;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(337, 554);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(85, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(246, 554);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(85, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "ok";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.connSettingTabPage);
            this.tabControl1.Controls.Add(this.remoteTabPage);
            this.tabControl1.Controls.Add(this.licenseTabPage);
            this.tabControl1.Location = new System.Drawing.Point(16, 163);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(406, 385);
            this.tabControl1.TabIndex = 9;
            // 
            // connSettingTabPage
            // 
            this.connSettingTabPage.Location = new System.Drawing.Point(4, 22);
            this.connSettingTabPage.Name = "connSettingTabPage";
            this.connSettingTabPage.Size = new System.Drawing.Size(398, 359);
            this.connSettingTabPage.TabIndex = 0;
            this.connSettingTabPage.Text = "connection setting";
            this.connSettingTabPage.UseVisualStyleBackColor = true;
            // 
            // remoteTabPage
            // 
            this.remoteTabPage.Location = new System.Drawing.Point(4, 22);
            this.remoteTabPage.Name = "remoteTabPage";
            this.remoteTabPage.Size = new System.Drawing.Size(398, 359);
            this.remoteTabPage.TabIndex = 1;
            this.remoteTabPage.Text = "remoto";
            this.remoteTabPage.UseVisualStyleBackColor = true;
            // 
            // licenseTabPage
            // 
            this.licenseTabPage.Location = new System.Drawing.Point(4, 22);
            this.licenseTabPage.Name = "licenseTabPage";
            this.licenseTabPage.Size = new System.Drawing.Size(398, 359);
            this.licenseTabPage.TabIndex = 2;
            this.licenseTabPage.Text = "license setting";
            this.licenseTabPage.UseVisualStyleBackColor = true;
            // 
            // downButton
            // 
            this.downButton.DiabledImage = null;
            this.downButton.EnabledImage = null;
            this.downButton.FlatAppearance.BorderSize = 0;
            this.downButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.downButton.Image = null;
            this.downButton.Location = new System.Drawing.Point(399, 13);
            this.downButton.Margin = new System.Windows.Forms.Padding(0);
            this.downButton.Name = "downButton";
            this.downButton.PressedImage = null;
            this.downButton.SelectedImage = null;
            this.downButton.Size = new System.Drawing.Size(23, 23);
            this.downButton.TabIndex = 3;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // upButton
            // 
            this.upButton.DiabledImage = null;
            this.upButton.EnabledImage = null;
            this.upButton.FlatAppearance.BorderSize = 0;
            this.upButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.upButton.Image = null;
            this.upButton.Location = new System.Drawing.Point(378, 13);
            this.upButton.Margin = new System.Windows.Forms.Padding(0);
            this.upButton.Name = "upButton";
            this.upButton.PressedImage = null;
            this.upButton.SelectedImage = null;
            this.upButton.Size = new System.Drawing.Size(23, 23);
            this.upButton.TabIndex = 4;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // addButton
            // 
            this.addButton.DiabledImage = null;
            this.addButton.EnabledImage = null;
            this.addButton.FlatAppearance.BorderSize = 0;
            this.addButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.addButton.Image = null;
            this.addButton.Location = new System.Drawing.Point(335, 13);
            this.addButton.Margin = new System.Windows.Forms.Padding(0);
            this.addButton.Name = "addButton";
            this.addButton.PressedImage = null;
            this.addButton.SelectedImage = null;
            this.addButton.Size = new System.Drawing.Size(23, 23);
            this.addButton.TabIndex = 5;
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // delButton
            // 
            this.delButton.DiabledImage = null;
            this.delButton.EnabledImage = null;
            this.delButton.FlatAppearance.BorderSize = 0;
            this.delButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.delButton.Image = null;
            this.delButton.Location = new System.Drawing.Point(357, 13);
            this.delButton.Margin = new System.Windows.Forms.Padding(0);
            this.delButton.Name = "delButton";
            this.delButton.PressedImage = null;
            this.delButton.SelectedImage = null;
            this.delButton.Size = new System.Drawing.Size(23, 23);
            this.delButton.TabIndex = 6;
            this.delButton.UseVisualStyleBackColor = true;
            this.delButton.Click += new System.EventHandler(this.delButton_Click);
            // 
            // dhfUploadButton
            // 
            this.dhfUploadButton.DiabledImage = null;
            this.dhfUploadButton.EnabledImage = null;
            this.dhfUploadButton.FlatAppearance.BorderSize = 0;
            this.dhfUploadButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dhfUploadButton.Image = null;
            this.dhfUploadButton.Location = new System.Drawing.Point(312, 13);
            this.dhfUploadButton.Margin = new System.Windows.Forms.Padding(0);
            this.dhfUploadButton.Name = "dhfUploadButton";
            this.dhfUploadButton.PressedImage = null;
            this.dhfUploadButton.SelectedImage = null;
            this.dhfUploadButton.Size = new System.Drawing.Size(23, 23);
            this.dhfUploadButton.TabIndex = 5;
            this.dhfUploadButton.UseVisualStyleBackColor = true;
            this.dhfUploadButton.Click += new System.EventHandler(this.dhfUploadButton_Click);
            // 
            // licenseUpdateButton
            // 
            this.licenseUpdateButton.DiabledImage = null;
            this.licenseUpdateButton.EnabledImage = null;
            this.licenseUpdateButton.FlatAppearance.BorderSize = 0;
            this.licenseUpdateButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.licenseUpdateButton.Image = null;
            this.licenseUpdateButton.Location = new System.Drawing.Point(334, 13);
            this.licenseUpdateButton.Margin = new System.Windows.Forms.Padding(0);
            this.licenseUpdateButton.Name = "licenseUpdateButton";
            this.licenseUpdateButton.PressedImage = null;
            this.licenseUpdateButton.SelectedImage = null;
            this.licenseUpdateButton.Size = new System.Drawing.Size(23, 23);
            this.licenseUpdateButton.TabIndex = 5;
            this.licenseUpdateButton.UseVisualStyleBackColor = true;
            this.licenseUpdateButton.Click += new System.EventHandler(this.licenseUpdateButton_Click);
            // 
            // deviceExportButton
            // 
            this.deviceExportButton.DiabledImage = null;
            this.deviceExportButton.EnabledImage = null;
            this.deviceExportButton.FlatAppearance.BorderSize = 0;
            this.deviceExportButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deviceExportButton.Image = null;
            this.deviceExportButton.Location = new System.Drawing.Point(311, 13);
            this.deviceExportButton.Margin = new System.Windows.Forms.Padding(0);
            this.deviceExportButton.Name = "deviceExportButton";
            this.deviceExportButton.PressedImage = null;
            this.deviceExportButton.SelectedImage = null;
            this.deviceExportButton.Size = new System.Drawing.Size(23, 23);
            this.deviceExportButton.TabIndex = 5;
            this.deviceExportButton.UseVisualStyleBackColor = true;
            this.deviceExportButton.Click += new System.EventHandler(this.deviceExportButton_Click);
            // 
            // DeviceSettingForm
            // 
            this.Active = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 584);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.deviceListListView);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.dhfUploadButton);
            this.Controls.Add(this.licenseUpdateButton);
            this.Controls.Add(this.deviceExportButton);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.delButton);
            this.Controls.Add(this.deviceListLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceSettingForm";
            this.Padding = new System.Windows.Forms.Padding(11, 10, 11, 7);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DeviceSettingForm";
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label deviceListLabel;
        private DeviceSettingForm.ButtonEx delButton;
        private DeviceSettingForm.ButtonEx addButton;
        private System.Windows.Forms.ListView deviceListListView;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ColumnHeader nicknameColumnHeader;
        private System.Windows.Forms.ColumnHeader modelNameColumnHeader;
        private System.Windows.Forms.ColumnHeader portColumnHeader;
        private System.Windows.Forms.TabControl tabControl1;
        private DeviceSettingForm.ButtonEx downButton;
        private DeviceSettingForm.ButtonEx upButton;
        private System.Windows.Forms.TabPage connSettingTabPage;
        private System.Windows.Forms.TabPage remoteTabPage;
        private System.Windows.Forms.TabPage licenseTabPage;
        private System.Windows.Forms.ColumnHeader dummaryColumnHeader;
        private System.Windows.Forms.ColumnHeader welsalioIdColumnHeader;
        private DeviceSettingForm.ButtonEx dhfUploadButton;
        private DeviceSettingForm.ButtonEx licenseUpdateButton;
        private DeviceSettingForm.ButtonEx deviceExportButton;
    }
}
