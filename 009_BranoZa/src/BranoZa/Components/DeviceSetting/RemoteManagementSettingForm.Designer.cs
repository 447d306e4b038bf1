namespace BranoZa.Components.DeviceSetting {
    partial class RemoteManagementSettingForm {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を無効にした場合は false です。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteManagementSettingForm));
            this.manage_ThisComputerRadioButton = new System.Windows.Forms.RadioButton();
            this.manage_NoneRadioButton = new System.Windows.Forms.RadioButton();
            this.manage_OtherComputerRadioButton = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.cautionMessageLabel = new System.Windows.Forms.Label();
            this.cautionImageLabel = new System.Windows.Forms.Label();
            this.selectLabel = new System.Windows.Forms.Label();
            this.resetManagementButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // manage_ThisComputerRadioButton
            // 
            this.manage_ThisComputerRadioButton.AutoSize = true;
            this.manage_ThisComputerRadioButton.Location = new System.Drawing.Point(22, 44);
            this.manage_ThisComputerRadioButton.Name = "manage_ThisComputerRadioButton";
            this.manage_ThisComputerRadioButton.Size = new System.Drawing.Size(236, 16);
            this.manage_ThisComputerRadioButton.TabIndex = 0;
            this.manage_ThisComputerRadioButton.TabStop = true;
            this.manage_ThisComputerRadioButton.Text = "このコンピューターでリモートサービスを管理する";
            this.manage_ThisComputerRadioButton.UseVisualStyleBackColor = true;
            this.manage_ThisComputerRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // manage_NoneRadioButton
            // 
            this.manage_NoneRadioButton.AutoSize = true;
            this.manage_NoneRadioButton.Location = new System.Drawing.Point(22, 88);
            this.manage_NoneRadioButton.Name = "manage_NoneRadioButton";
            this.manage_NoneRadioButton.Size = new System.Drawing.Size(156, 16);
            this.manage_NoneRadioButton.TabIndex = 0;
            this.manage_NoneRadioButton.TabStop = true;
            this.manage_NoneRadioButton.Text = "リモートサービスを使用しない";
            this.manage_NoneRadioButton.UseVisualStyleBackColor = true;
            this.manage_NoneRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // manage_OtherComputerRadioButton
            // 
            this.manage_OtherComputerRadioButton.AutoSize = true;
            this.manage_OtherComputerRadioButton.Location = new System.Drawing.Point(22, 66);
            this.manage_OtherComputerRadioButton.Name = "manage_OtherComputerRadioButton";
            this.manage_OtherComputerRadioButton.Size = new System.Drawing.Size(240, 16);
            this.manage_OtherComputerRadioButton.TabIndex = 0;
            this.manage_OtherComputerRadioButton.TabStop = true;
            this.manage_OtherComputerRadioButton.Text = "他のコンピューターでリモートサービスを管理する";
            this.manage_OtherComputerRadioButton.UseVisualStyleBackColor = true;
            this.manage_OtherComputerRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(198, 160);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(279, 160);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // cautionMessageLabel
            // 
            this.cautionMessageLabel.AutoEllipsis = true;
            this.cautionMessageLabel.Location = new System.Drawing.Point(43, 123);
            this.cautionMessageLabel.Name = "cautionMessageLabel";
            this.cautionMessageLabel.Size = new System.Drawing.Size(311, 29);
            this.cautionMessageLabel.TabIndex = 3;
            this.cautionMessageLabel.Text = "caution message Label";
            // 
            // cautionImageLabel
            // 
            this.cautionImageLabel.Image = ((System.Drawing.Image)(resources.GetObject("cautionImageLabel.Image")));
            this.cautionImageLabel.Location = new System.Drawing.Point(21, 120);
            this.cautionImageLabel.Name = "cautionImageLabel";
            this.cautionImageLabel.Size = new System.Drawing.Size(16, 16);
            this.cautionImageLabel.TabIndex = 4;
            // 
            // selectLabel
            // 
            this.selectLabel.AutoSize = true;
            this.selectLabel.Location = new System.Drawing.Point(21, 17);
            this.selectLabel.Name = "selectLabel";
            this.selectLabel.Size = new System.Drawing.Size(193, 12);
            this.selectLabel.TabIndex = 5;
            this.selectLabel.Text = "デバイスの管理方法を選択してください。";
            // 
            // resetManagementButton
            // 
            this.resetManagementButton.Location = new System.Drawing.Point(12, 160);
            this.resetManagementButton.Name = "resetManagementButton";
            this.resetManagementButton.Size = new System.Drawing.Size(75, 23);
            this.resetManagementButton.TabIndex = 6;
            this.resetManagementButton.Text = "リセット";
            this.resetManagementButton.UseVisualStyleBackColor = true;
            this.resetManagementButton.Click += new System.EventHandler(this.resetManagementButton_Click);
            // 
            // RemoteManagementSettingForm
            // 
            this.AcceptButton = this.okButton;
            this.Active = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(368, 195);
            this.Controls.Add(this.resetManagementButton);
            this.Controls.Add(this.selectLabel);
            this.Controls.Add(this.cautionImageLabel);
            this.Controls.Add(this.cautionMessageLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.manage_NoneRadioButton);
            this.Controls.Add(this.manage_OtherComputerRadioButton);
            this.Controls.Add(this.manage_ThisComputerRadioButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemoteManagementSettingForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "管理設定";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton manage_ThisComputerRadioButton;
        private System.Windows.Forms.RadioButton manage_NoneRadioButton;
        private System.Windows.Forms.RadioButton manage_OtherComputerRadioButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label cautionMessageLabel;
        private System.Windows.Forms.Label cautionImageLabel;
        private System.Windows.Forms.Label selectLabel;
        private System.Windows.Forms.Button resetManagementButton;
    }
}
