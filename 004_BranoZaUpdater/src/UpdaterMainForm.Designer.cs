namespace BranoZa_Updater
{
    partial class UpdaterMainForm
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

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdaterMainForm));
            this.updateButton = new System.Windows.Forms.Button();
            this.updateMessageLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.installPathTextBox = new System.Windows.Forms.TextBox();
            this.selectInstallPathButton = new System.Windows.Forms.Button();
            this.installPathLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // updateButton
            // 
            resources.ApplyResources(this.updateButton, "updateButton");
            this.updateButton.Name = "updateButton";
            this.updateButton.UseVisualStyleBackColor = true;
            this.updateButton.Click += new System.EventHandler(this.updateButton_Click);
            // 
            // updateMessageLabel
            // 
            resources.ApplyResources(this.updateMessageLabel, "updateMessageLabel");
            this.updateMessageLabel.Name = "updateMessageLabel";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // installPathTextBox
            // 
            resources.ApplyResources(this.installPathTextBox, "installPathTextBox");
            this.installPathTextBox.Name = "installPathTextBox";
            this.installPathTextBox.ReadOnly = true;
            // 
            // selectInstallPathButton
            // 
            resources.ApplyResources(this.selectInstallPathButton, "selectInstallPathButton");
            this.selectInstallPathButton.Name = "selectInstallPathButton";
            this.selectInstallPathButton.UseVisualStyleBackColor = true;
            this.selectInstallPathButton.Click += new System.EventHandler(this.selectInstallPathButton_Click);
            // 
            // installPathLabel
            // 
            resources.ApplyResources(this.installPathLabel, "installPathLabel");
            this.installPathLabel.Name = "installPathLabel";
            // 
            // UpdaterMainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.installPathLabel);
            this.Controls.Add(this.selectInstallPathButton);
            this.Controls.Add(this.installPathTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.updateMessageLabel);
            this.Controls.Add(this.updateButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaterMainForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button updateButton;
        private System.Windows.Forms.Label updateMessageLabel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.TextBox installPathTextBox;
        private System.Windows.Forms.Button selectInstallPathButton;
        private System.Windows.Forms.Label installPathLabel;
    }
}
