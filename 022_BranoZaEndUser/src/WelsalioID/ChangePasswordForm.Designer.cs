using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.WelsalioID
{
    partial class ChangePasswordForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.changeButton = new Button();
            this.cancelButton = new Button();
            this.brivaVoIdLabel = new System.Windows.Forms.Label();
            this.brivaVoIdTextBox = new System.Windows.Forms.TextBox();
            this.oldPasswordLabel = new System.Windows.Forms.Label();
            this.oldPasswordTextBox = new System.Windows.Forms.TextBox();
            this.newPasswordLabel = new System.Windows.Forms.Label();
            this.newPasswordTextBox = new System.Windows.Forms.TextBox();
            this.retypeNewPasswordLabel = new System.Windows.Forms.Label();
            this.retypeNewPasswordTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            //
            // changeButton
            //
            this.changeButton.Location = new System.Drawing.Point(137, 135);
            this.changeButton.Name = "changeButton";
            this.changeButton.Size = new System.Drawing.Size(92, 24);
            this.changeButton.TabIndex = 8;
            this.changeButton.Text = "変更";
            this.changeButton.UseVisualStyleBackColor = true;
            this.changeButton.Click += new System.EventHandler(this.changeButton_Click);
            //
            // cancelButton
            //
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(244, 135);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(92, 24);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            //
            // brivaVoIdLabel
            //
            this.brivaVoIdLabel.AutoSize = true;
            this.brivaVoIdLabel.Location = new System.Drawing.Point(24, 22);
            this.brivaVoIdLabel.Name = "brivaVoIdLabel";
            this.brivaVoIdLabel.Size = new System.Drawing.Size(77, 12);
            this.brivaVoIdLabel.TabIndex = 0;
            this.brivaVoIdLabel.Text = "BrivaVo ID :";
            //
            // brivaVoIdTextBox
            //
            this.brivaVoIdTextBox.Location = new System.Drawing.Point(185, 19);
            this.brivaVoIdTextBox.MaxLength = 50;
            this.brivaVoIdTextBox.Name = "brivaVoIdTextBox";
            this.brivaVoIdTextBox.Size = new System.Drawing.Size(265, 19);
            this.brivaVoIdTextBox.TabIndex = 1;
            //
            // oldPasswordLabel
            //
            this.oldPasswordLabel.AutoSize = true;
            this.oldPasswordLabel.Location = new System.Drawing.Point(24, 47);
            this.oldPasswordLabel.Name = "oldPasswordLabel";
            this.oldPasswordLabel.Size = new System.Drawing.Size(92, 12);
            this.oldPasswordLabel.TabIndex = 2;
            this.oldPasswordLabel.Text = "現在のパスワード :";
            //
            // oldPasswordTextBox
            //
            this.oldPasswordTextBox.Location = new System.Drawing.Point(185, 44);
            this.oldPasswordTextBox.MaxLength = 50;
            this.oldPasswordTextBox.Name = "oldPasswordTextBox";
            this.oldPasswordTextBox.Size = new System.Drawing.Size(265, 19);
            this.oldPasswordTextBox.TabIndex = 3;
            this.oldPasswordTextBox.UseSystemPasswordChar = true;
            //
            // newPasswordLabel
            //
            this.newPasswordLabel.AutoSize = true;
            this.newPasswordLabel.Location = new System.Drawing.Point(24, 72);
            this.newPasswordLabel.Name = "newPasswordLabel";
            this.newPasswordLabel.Size = new System.Drawing.Size(89, 12);
            this.newPasswordLabel.TabIndex = 4;
            this.newPasswordLabel.Text = "新しいパスワード :";
            //
            // newPasswordTextBox
            //
            this.newPasswordTextBox.Location = new System.Drawing.Point(185, 69);
            this.newPasswordTextBox.MaxLength = 50;
            this.newPasswordTextBox.Name = "newPasswordTextBox";
            this.newPasswordTextBox.Size = new System.Drawing.Size(265, 19);
            this.newPasswordTextBox.TabIndex = 5;
            this.newPasswordTextBox.UseSystemPasswordChar = true;
            //
            // retypeNewPasswordLabel
            //
            this.retypeNewPasswordLabel.AutoSize = true;
            this.retypeNewPasswordLabel.Location = new System.Drawing.Point(24, 97);
            this.retypeNewPasswordLabel.Name = "retypeNewPasswordLabel";
            this.retypeNewPasswordLabel.Size = new System.Drawing.Size(147, 12);
            this.retypeNewPasswordLabel.TabIndex = 6;
            this.retypeNewPasswordLabel.Text = "新しいパスワードの確認入力 :";
            //
            // retypeNewPasswordTextBox
            //
            this.retypeNewPasswordTextBox.Location = new System.Drawing.Point(185, 94);
            this.retypeNewPasswordTextBox.MaxLength = 50;
            this.retypeNewPasswordTextBox.Name = "retypeNewPasswordTextBox";
            this.retypeNewPasswordTextBox.Size = new System.Drawing.Size(265, 19);
            this.retypeNewPasswordTextBox.TabIndex = 7;
            this.retypeNewPasswordTextBox.UseSystemPasswordChar = true;
            //
            // ChangePasswordForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.ClientSize = new System.Drawing.Size(472, 175);
            this.Controls.Add(this.retypeNewPasswordLabel);
            this.Controls.Add(this.retypeNewPasswordTextBox);
            this.Controls.Add(this.newPasswordLabel);
            this.Controls.Add(this.newPasswordTextBox);
            this.Controls.Add(this.changeButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.oldPasswordLabel);
            this.Controls.Add(this.oldPasswordTextBox);
            this.Controls.Add(this.brivaVoIdLabel);
            this.Controls.Add(this.brivaVoIdTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePasswordForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ChangePasswordForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Button changeButton;
        private Button cancelButton;
        private System.Windows.Forms.Label brivaVoIdLabel;
        private System.Windows.Forms.TextBox brivaVoIdTextBox;
        private System.Windows.Forms.Label oldPasswordLabel;
        private System.Windows.Forms.TextBox oldPasswordTextBox;
        private System.Windows.Forms.Label newPasswordLabel;
        private System.Windows.Forms.TextBox newPasswordTextBox;
        private System.Windows.Forms.Label retypeNewPasswordLabel;
        private System.Windows.Forms.TextBox retypeNewPasswordTextBox;
    }
}
