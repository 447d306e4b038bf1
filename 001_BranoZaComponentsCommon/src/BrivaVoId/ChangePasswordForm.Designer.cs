namespace BranoZa.Components.Common.BrivaVoId {
	partial class ChangePasswordForm {
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.brivaVoIdLabel = new System.Windows.Forms.Label();
			this.brivaVoIdTextBox = new System.Windows.Forms.TextBox();
			this.oldPasswordLabel = new System.Windows.Forms.Label();
			this.oldPasswordTextBox = new System.Windows.Forms.TextBox();
			this.newPasswordLabel = new System.Windows.Forms.Label();
			this.newPasswordTextBox = new System.Windows.Forms.TextBox();
			this.retypeNewPasswordLabel = new System.Windows.Forms.Label();
			this.retypeNewPasswordTextBox = new System.Windows.Forms.TextBox();
			this.brivaVoIdText = new System.Windows.Forms.Label();
			this.passwordSpecLabel = new System.Windows.Forms.Label();
			this.buttonLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.changeButton = new BranoZa.Components.CommonUI.Button();
			this.cancelButton = new BranoZa.Components.CommonUI.Button();
			this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.idPanel = new System.Windows.Forms.Panel();
			this.buttonLayoutPanel.SuspendLayout();
			this.layoutPanel.SuspendLayout();
			this.idPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// brivaVoIdLabel
			// 
			this.brivaVoIdLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
			this.brivaVoIdLabel.AutoSize = true;
			this.brivaVoIdLabel.Location = new System.Drawing.Point(3, 0);
			this.brivaVoIdLabel.Name = "brivaVoIdLabel";
			this.brivaVoIdLabel.Size = new System.Drawing.Size(77, 25);
			this.brivaVoIdLabel.TabIndex = 0;
			this.brivaVoIdLabel.Text = "BrivaVo ID :";
			this.brivaVoIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// brivaVoIdTextBox
			// 
			this.brivaVoIdTextBox.Location = new System.Drawing.Point(3, 3);
			this.brivaVoIdTextBox.MaxLength = 255;
			this.brivaVoIdTextBox.Name = "brivaVoIdTextBox";
			this.brivaVoIdTextBox.Size = new System.Drawing.Size(265, 19);
			this.brivaVoIdTextBox.TabIndex = 0;
			this.brivaVoIdTextBox.Visible = false;
			// 
			// oldPasswordLabel
			// 
			this.oldPasswordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
			this.oldPasswordLabel.AutoSize = true;
			this.oldPasswordLabel.Location = new System.Drawing.Point(3, 25);
			this.oldPasswordLabel.Name = "oldPasswordLabel";
			this.oldPasswordLabel.Size = new System.Drawing.Size(92, 25);
			this.oldPasswordLabel.TabIndex = 1;
			this.oldPasswordLabel.Text = "現在のパスワード :";
			this.oldPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// oldPasswordTextBox
			// 
			this.oldPasswordTextBox.Location = new System.Drawing.Point(159, 28);
			this.oldPasswordTextBox.MaxLength = 16;
			this.oldPasswordTextBox.Name = "oldPasswordTextBox";
			this.oldPasswordTextBox.Size = new System.Drawing.Size(265, 19);
			this.oldPasswordTextBox.TabIndex = 2;
			this.oldPasswordTextBox.UseSystemPasswordChar = true;
			// 
			// newPasswordLabel
			// 
			this.newPasswordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
			this.newPasswordLabel.AutoSize = true;
			this.newPasswordLabel.Location = new System.Drawing.Point(3, 50);
			this.newPasswordLabel.Name = "newPasswordLabel";
			this.newPasswordLabel.Size = new System.Drawing.Size(89, 25);
			this.newPasswordLabel.TabIndex = 3;
			this.newPasswordLabel.Text = "新しいパスワード :";
			this.newPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// newPasswordTextBox
			// 
			this.newPasswordTextBox.Location = new System.Drawing.Point(159, 53);
			this.newPasswordTextBox.MaxLength = 16;
			this.newPasswordTextBox.Name = "newPasswordTextBox";
			this.newPasswordTextBox.Size = new System.Drawing.Size(265, 19);
			this.newPasswordTextBox.TabIndex = 4;
			this.newPasswordTextBox.UseSystemPasswordChar = true;
			// 
			// retypeNewPasswordLabel
			// 
			this.retypeNewPasswordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
			this.retypeNewPasswordLabel.AutoSize = true;
			this.retypeNewPasswordLabel.Location = new System.Drawing.Point(3, 93);
			this.retypeNewPasswordLabel.MinimumSize = new System.Drawing.Size(150, 0);
			this.retypeNewPasswordLabel.Name = "retypeNewPasswordLabel";
			this.retypeNewPasswordLabel.Size = new System.Drawing.Size(150, 25);
			this.retypeNewPasswordLabel.TabIndex = 6;
			this.retypeNewPasswordLabel.Text = "新しいパスワードの確認入力 :";
			this.retypeNewPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// retypeNewPasswordTextBox
			// 
			this.retypeNewPasswordTextBox.Location = new System.Drawing.Point(159, 96);
			this.retypeNewPasswordTextBox.MaxLength = 16;
			this.retypeNewPasswordTextBox.Name = "retypeNewPasswordTextBox";
			this.retypeNewPasswordTextBox.Size = new System.Drawing.Size(265, 19);
			this.retypeNewPasswordTextBox.TabIndex = 7;
			this.retypeNewPasswordTextBox.UseSystemPasswordChar = true;
			// 
			// brivaVoIdText
			// 
			this.brivaVoIdText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left));
			this.brivaVoIdText.AutoSize = true;
			this.brivaVoIdText.Location = new System.Drawing.Point(1, 6);
			this.brivaVoIdText.Margin = new System.Windows.Forms.Padding(3);
			this.brivaVoIdText.Name = "brivaVoIdText";
			this.brivaVoIdText.Size = new System.Drawing.Size(120, 12);
			this.brivaVoIdText.TabIndex = 1;
			this.brivaVoIdText.Text = "member@mail.example";
			this.brivaVoIdText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// passwordSpecLabel
			// 
			this.passwordSpecLabel.AutoSize = true;
			this.passwordSpecLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(96)))), ((int)(((byte)(96)))));
			this.passwordSpecLabel.Location = new System.Drawing.Point(159, 78);
			this.passwordSpecLabel.Margin = new System.Windows.Forms.Padding(3);
			this.passwordSpecLabel.Name = "passwordSpecLabel";
			this.passwordSpecLabel.Size = new System.Drawing.Size(272, 12);
			this.passwordSpecLabel.TabIndex = 9;
			this.passwordSpecLabel.Text = "最低８文字でアルファベットと数字の両方を含んでいること";
			// 
			// buttonLayoutPanel
			// 
			this.buttonLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.buttonLayoutPanel.AutoSize = true;
			this.buttonLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.layoutPanel.SetColumnSpan(this.buttonLayoutPanel, 2);
			this.buttonLayoutPanel.Controls.Add(this.changeButton);
			this.buttonLayoutPanel.Controls.Add(this.cancelButton);
			this.buttonLayoutPanel.Location = new System.Drawing.Point(117, 134);
			this.buttonLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 16, 0, 0);
			this.buttonLayoutPanel.Name = "buttonLayoutPanel";
			this.buttonLayoutPanel.Size = new System.Drawing.Size(200, 25);
			this.buttonLayoutPanel.TabIndex = 0;
			this.buttonLayoutPanel.WrapContents = false;
			// 
			// changeButton
			// 
			this.changeButton.Location = new System.Drawing.Point(0, 0);
			this.changeButton.Margin = new System.Windows.Forms.Padding(0, 0, 16, 0);
			this.changeButton.Name = "changeButton";
			this.changeButton.Size = new System.Drawing.Size(92, 22);
			this.changeButton.TabIndex = 0;
			this.changeButton.Text = "変更";
			this.changeButton.UseVisualStyleBackColor = true;
			this.changeButton.Click += new System.EventHandler(this.changeButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(108, 0);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(0);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(92, 22);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// layoutPanel
			// 
			this.layoutPanel.AutoSize = true;
			this.layoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.layoutPanel.ColumnCount = 2;
			this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.layoutPanel.Controls.Add(this.brivaVoIdLabel, 0, 0);
			this.layoutPanel.Controls.Add(this.idPanel, 1, 0);
			this.layoutPanel.Controls.Add(this.oldPasswordLabel, 0, 1);
			this.layoutPanel.Controls.Add(this.oldPasswordTextBox, 1, 1);
			this.layoutPanel.Controls.Add(this.newPasswordLabel, 0, 2);
			this.layoutPanel.Controls.Add(this.newPasswordTextBox, 1, 2);
			this.layoutPanel.Controls.Add(this.retypeNewPasswordLabel, 0, 4);
			this.layoutPanel.Controls.Add(this.retypeNewPasswordTextBox, 1, 4);
			this.layoutPanel.Controls.Add(this.buttonLayoutPanel, 0, 5);
			this.layoutPanel.Controls.Add(this.passwordSpecLabel, 1, 3);
			this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutPanel.Location = new System.Drawing.Point(16, 16);
			this.layoutPanel.Name = "layoutPanel";
			this.layoutPanel.RowCount = 6;
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.layoutPanel.Size = new System.Drawing.Size(435, 159);
			this.layoutPanel.TabIndex = 1;
			// 
			// idPanel
			// 
			this.idPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.idPanel.AutoSize = true;
			this.idPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.idPanel.Controls.Add(this.brivaVoIdText);
			this.idPanel.Controls.Add(this.brivaVoIdTextBox);
			this.idPanel.Location = new System.Drawing.Point(159, 0);
			this.idPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.idPanel.MinimumSize = new System.Drawing.Size(0, 25);
			this.idPanel.Name = "idPanel";
			this.idPanel.Size = new System.Drawing.Size(271, 25);
			this.idPanel.TabIndex = 11;
			// 
			// ChangePasswordForm
			// 
			this.AcceptButton = this.changeButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(467, 191);
			this.Controls.Add(this.layoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangePasswordForm";
			this.Padding = new System.Windows.Forms.Padding(16);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ChangePasswordForm";
			this.buttonLayoutPanel.ResumeLayout(false);
			this.layoutPanel.ResumeLayout(false);
			this.layoutPanel.PerformLayout();
			this.idPanel.ResumeLayout(false);
			this.idPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private BranoZa.Components.CommonUI.Button changeButton;
		private BranoZa.Components.CommonUI.Button cancelButton;
		private System.Windows.Forms.Label brivaVoIdLabel;
		private System.Windows.Forms.TextBox brivaVoIdTextBox;
		private System.Windows.Forms.Label oldPasswordLabel;
		private System.Windows.Forms.TextBox oldPasswordTextBox;
		private System.Windows.Forms.Label newPasswordLabel;
		private System.Windows.Forms.TextBox newPasswordTextBox;
		private System.Windows.Forms.Label retypeNewPasswordLabel;
		private System.Windows.Forms.TextBox retypeNewPasswordTextBox;
		private System.Windows.Forms.Label brivaVoIdText;
		private System.Windows.Forms.Label passwordSpecLabel;
		private System.Windows.Forms.FlowLayoutPanel buttonLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel layoutPanel;
		private System.Windows.Forms.Panel idPanel;
	}
}
