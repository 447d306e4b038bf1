namespace BranoZa.Components.DeviceSetting
{
    partial class RemoteSettingPage
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new BranoZa.Components.DeviceSetting.ConnectionSettingPage.PanelEx();
            this.managementComputerLabel = new System.Windows.Forms.Label();
            this.managementAccountLabel = new System.Windows.Forms.Label();
            this.managementStatusLabel = new System.Windows.Forms.Label();
            this.managementAccountSettingButton = new System.Windows.Forms.Button();
            this.loginStatusLabel = new System.Windows.Forms.Label();
            this.loginIDLabel = new System.Windows.Forms.Label();
            this.loginStatusValueLabel = new System.Windows.Forms.Label();
            this.loginIDValueLabel = new System.Windows.Forms.Label();
            this.loginLinkLabel = new System.Windows.Forms.LinkLabel();
            this.warningBox = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(113)))), ((int)(((byte)(158)))), ((int)(((byte)(188)))));
            this.panel1.Controls.Add(this.managementComputerLabel);
            this.panel1.Controls.Add(this.managementAccountLabel);
            this.panel1.Controls.Add(this.managementStatusLabel);
            this.panel1.Location = new System.Drawing.Point(17, 17);
            this.panel1.Margin = new System.Windows.Forms.Padding(17, 17, 17, 6);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(8, 6, 8, 6);
            this.panel1.Size = new System.Drawing.Size(364, 89);
            this.panel1.TabIndex = 0;
            // 
            // managementComputerLabel
            // 
            this.managementComputerLabel.AutoSize = true;
            this.managementComputerLabel.Location = new System.Drawing.Point(11, 68);
            this.managementComputerLabel.Name = "managementComputerLabel";
            this.managementComputerLabel.Size = new System.Drawing.Size(210, 12);
            this.managementComputerLabel.TabIndex = 0;
            this.managementComputerLabel.Text = "Management Computer : ComputerName";
            // 
            // managementAccountLabel
            // 
            this.managementAccountLabel.AutoSize = true;
            this.managementAccountLabel.Location = new System.Drawing.Point(11, 52);
            this.managementAccountLabel.Name = "managementAccountLabel";
            this.managementAccountLabel.Size = new System.Drawing.Size(171, 12);
            this.managementAccountLabel.TabIndex = 0;
            this.managementAccountLabel.Text = "Management Account : WelsalioID";
            // 
            // managementStatusLabel
            // 
            this.managementStatusLabel.AutoEllipsis = true;
            this.managementStatusLabel.Location = new System.Drawing.Point(11, 7);
            this.managementStatusLabel.Name = "managementStatusLabel";
            this.managementStatusLabel.Size = new System.Drawing.Size(342, 25);
            this.managementStatusLabel.TabIndex = 0;
            this.managementStatusLabel.Text = "Management Status このデバイスは現在、たのコンピューターによってリモートサービスに必要な情報を管理しています。";
            // 
            // managementAccountSettingButton
            // 
            this.managementAccountSettingButton.Location = new System.Drawing.Point(17, 112);
            this.managementAccountSettingButton.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.managementAccountSettingButton.Name = "managementAccountSettingButton";
            this.managementAccountSettingButton.Size = new System.Drawing.Size(130, 23);
            this.managementAccountSettingButton.TabIndex = 1;
            this.managementAccountSettingButton.Text = "Management Account Setting";
            this.managementAccountSettingButton.UseVisualStyleBackColor = true;
            this.managementAccountSettingButton.Click += new System.EventHandler(this.ManagementAccountSettingButton_Click);
            // 
            // loginStatusLabel
            // 
            this.loginStatusLabel.AutoSize = true;
            this.loginStatusLabel.Location = new System.Drawing.Point(18, 145);
            this.loginStatusLabel.Name = "loginStatusLabel";
            this.loginStatusLabel.Size = new System.Drawing.Size(79, 12);
            this.loginStatusLabel.TabIndex = 2;
            this.loginStatusLabel.Text = "Login Status : ";
            // 
            // loginIDLabel
            // 
            this.loginIDLabel.AutoSize = true;
            this.loginIDLabel.Location = new System.Drawing.Point(18, 166);
            this.loginIDLabel.Name = "loginIDLabel";
            this.loginIDLabel.Size = new System.Drawing.Size(26, 12);
            this.loginIDLabel.TabIndex = 3;
            this.loginIDLabel.Text = "ID : ";
            // 
            // loginStatusValueLabel
            // 
            this.loginStatusValueLabel.AutoSize = true;
            this.loginStatusValueLabel.Location = new System.Drawing.Point(103, 145);
            this.loginStatusValueLabel.Name = "loginStatusValueLabel";
            this.loginStatusValueLabel.Size = new System.Drawing.Size(102, 12);
            this.loginStatusValueLabel.TabIndex = 2;
            this.loginStatusValueLabel.Text = "Login Status Value";
            // 
            // loginIDValueLabel
            // 
            this.loginIDValueLabel.AutoSize = true;
            this.loginIDValueLabel.Location = new System.Drawing.Point(103, 167);
            this.loginIDValueLabel.Name = "loginIDValueLabel";
            this.loginIDValueLabel.Size = new System.Drawing.Size(47, 12);
            this.loginIDValueLabel.TabIndex = 2;
            this.loginIDValueLabel.Text = "Login ID";
            // 
            // loginLinkLabel
            // 
            this.loginLinkLabel.AutoSize = true;
            this.loginLinkLabel.Location = new System.Drawing.Point(40, 189);
            this.loginLinkLabel.Name = "loginLinkLabel";
            this.loginLinkLabel.Size = new System.Drawing.Size(234, 12);
            this.loginLinkLabel.TabIndex = 6;
            this.loginLinkLabel.TabStop = true;
            this.loginLinkLabel.Text = "設定を変更するにはログインする必要があります。";
            this.loginLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.loginLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loginLinkLabel_LinkClicked);
            // 
            // warningBox
            // 
            this.warningBox.ErrorImage = null;
            this.warningBox.InitialImage = null;
            this.warningBox.Location = new System.Drawing.Point(19, 186);
            this.warningBox.Name = "warningBox";
            this.warningBox.Size = new System.Drawing.Size(16, 16);
            this.warningBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.warningBox.TabIndex = 7;
            this.warningBox.TabStop = false;
            // 
            // RemoteSettingPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.warningBox);
            this.Controls.Add(this.loginLinkLabel);
            this.Controls.Add(this.loginIDLabel);
            this.Controls.Add(this.loginIDValueLabel);
            this.Controls.Add(this.loginStatusValueLabel);
            this.Controls.Add(this.loginStatusLabel);
            this.Controls.Add(this.managementAccountSettingButton);
            this.Controls.Add(this.panel1);
            this.Name = "RemoteSettingPage";
            this.Size = new System.Drawing.Size(398, 360);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ConnectionSettingPage.PanelEx panel1;
        private System.Windows.Forms.Label managementStatusLabel;
        private System.Windows.Forms.Label managementComputerLabel;
        private System.Windows.Forms.Label managementAccountLabel;
        private System.Windows.Forms.Button managementAccountSettingButton;
        private System.Windows.Forms.Label loginStatusLabel;
        private System.Windows.Forms.Label loginIDLabel;
        private System.Windows.Forms.Label loginStatusValueLabel;
        private System.Windows.Forms.Label loginIDValueLabel;
        private System.Windows.Forms.LinkLabel loginLinkLabel;
        private System.Windows.Forms.PictureBox warningBox;
    }
}
