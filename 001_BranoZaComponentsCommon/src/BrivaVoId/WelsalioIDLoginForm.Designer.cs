namespace BranoZa.Components.Common.BrivaVoId
{
    partial class WelsalioIDLoginForm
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

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.forgetLinkLabel = new System.Windows.Forms.LinkLabel();
            this.welsalioIDLabel = new System.Windows.Forms.Label();
            this.welsalioIDTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.keepLoggedInCheckBox = new System.Windows.Forms.CheckBox();
            this.loginButton = new BranoZa.Components.CommonUI.Button();
            this.cancelButton = new BranoZa.Components.CommonUI.Button();
            this.newAccountLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // forgetLinkLabel
            // 
            this.forgetLinkLabel.AutoSize = true;
            this.forgetLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.forgetLinkLabel.Location = new System.Drawing.Point(10, 143);
            this.forgetLinkLabel.Name = "forgetLinkLabel";
            this.forgetLinkLabel.Size = new System.Drawing.Size(105, 12);
            this.forgetLinkLabel.TabIndex = 7;
            this.forgetLinkLabel.TabStop = true;
            this.forgetLinkLabel.Text = "パスワードを忘れた方";
            this.forgetLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.forgetLinkLabel_LinkClicked);
            // 
            // welsalioIDLabel
            // 
            this.welsalioIDLabel.AutoSize = true;
            this.welsalioIDLabel.Location = new System.Drawing.Point(20, 20);
            this.welsalioIDLabel.Name = "welsalioIDLabel";
            this.welsalioIDLabel.Size = new System.Drawing.Size(61, 12);
            this.welsalioIDLabel.TabIndex = 0;
            this.welsalioIDLabel.Text = "WelsalioID : ";
            // 
            // welsalioIDTextBox
            // 
            this.welsalioIDTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.welsalioIDTextBox.Location = new System.Drawing.Point(106, 17);
            this.welsalioIDTextBox.MaxLength = 255;
            this.welsalioIDTextBox.Name = "welsalioIDTextBox";
            this.welsalioIDTextBox.Size = new System.Drawing.Size(244, 19);
            this.welsalioIDTextBox.TabIndex = 1;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(20, 45);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(62, 12);
            this.passwordLabel.TabIndex = 2;
            this.passwordLabel.Text = "パスワード : ";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.passwordTextBox.Location = new System.Drawing.Point(106, 42);
            this.passwordTextBox.MaxLength = 16;
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(244, 19);
            this.passwordTextBox.TabIndex = 3;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // keepLoggedInCheckBox
            // 
            this.keepLoggedInCheckBox.AutoSize = true;
            this.keepLoggedInCheckBox.Location = new System.Drawing.Point(110, 67);
            this.keepLoggedInCheckBox.Name = "keepLoggedInCheckBox";
            this.keepLoggedInCheckBox.Size = new System.Drawing.Size(136, 16);
            this.keepLoggedInCheckBox.TabIndex = 4;
            this.keepLoggedInCheckBox.Text = "ログイン状態を保持する";
            this.keepLoggedInCheckBox.UseVisualStyleBackColor = true;
            // 
            // loginButton
            // 
            this.loginButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonHighlight;
            this.loginButton.Location = new System.Drawing.Point(87, 100);
            this.loginButton.Margin = new System.Windows.Forms.Padding(4);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new System.Drawing.Size(92, 22);
            this.loginButton.TabIndex = 5;
            this.loginButton.Text = "ログイン";
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(187, 100);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(92, 22);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // newAccountLinkLabel
            // 
            this.newAccountLinkLabel.AutoSize = true;
            this.newAccountLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.newAccountLinkLabel.Location = new System.Drawing.Point(10, 166);
            this.newAccountLinkLabel.Name = "newAccountLinkLabel";
            this.newAccountLinkLabel.Size = new System.Drawing.Size(113, 12);
            this.newAccountLinkLabel.TabIndex = 8;
            this.newAccountLinkLabel.TabStop = true;
            this.newAccountLinkLabel.Text = "新しいアカウントを作成";
            this.newAccountLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.newAccountLinkLabel_LinkClicked);
            // 
            // WelsalioIDLoginForm
            // 
            this.AcceptButton = this.loginButton;
            this.Active = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(366, 195);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.keepLoggedInCheckBox);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.welsalioIDTextBox);
            this.Controls.Add(this.welsalioIDLabel);
            this.Controls.Add(this.newAccountLinkLabel);
            this.Controls.Add(this.forgetLinkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelsalioIDLoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ログイン";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.LinkLabel forgetLinkLabel;
        private System.Windows.Forms.Label welsalioIDLabel;
        private System.Windows.Forms.TextBox welsalioIDTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.CheckBox keepLoggedInCheckBox;
        private CommonUI.Button loginButton;
        private CommonUI.Button cancelButton;
        private System.Windows.Forms.LinkLabel newAccountLinkLabel;
    }
}
