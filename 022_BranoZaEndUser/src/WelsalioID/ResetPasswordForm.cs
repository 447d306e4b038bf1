/*
 * A modal dialog that asks for an ID, a device model name and a serial number, then posts them to
 * a server to request a password reset. The three message fields and all control captions are
 * filled by Localize when the form loads, and requestButton_Click reads those messages, so the
 * form must be shown before the handler runs. The click handler checks that all three fields are
 * filled, calls RequestPasswordReset, and reports the outcome. ServerResource must be set before a
 * request is sent; otherwise the resulting exception is shown as the unknown-error message.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

using BranoZa.Common;
using BranoZa.Common.ServerResources;
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.WelsalioID {
	/// <summary>
	/// パスワード再発行要求フォーム
	/// </summary>
	public class ResetPasswordForm : System.Windows.Forms.Form {
		string message_UnfilledItemsFound;
		string message_SendEmailToYou;
		string message_FieldValuesIncorrect;
		private System.ComponentModel.IContainer components;
		private BranoZa.Components.CommonUI.Button requestButton;
		private BranoZa.Components.CommonUI.Button cancelButton;
		private System.Windows.Forms.Label brivaVoIdLabel;
		private System.Windows.Forms.TextBox brivaVoIdTextBox;
		private System.Windows.Forms.Label mibModelNameLabel;
		private System.Windows.Forms.TextBox mibModelNameTextBox;
        private System.Windows.Forms.Label serialNumberLabel;
        private System.Windows.Forms.TextBox serialNumberTextBox;
        private System.Windows.Forms.Label noticeLabel;
        /// <summary>
        /// リソース
        /// </summary>
        public BrivaVoId ServerResource { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ResetPasswordForm() {
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			Localize();
		}

		/// <summary>
		/// Replaces the designer's fixed captions with localized text and caches the three result
		/// messages used later by requestButton_Click.
		/// </summary>
		private void Localize() {
			this.Text = ResourceService.GetString("ResetPasswordForm_Title");
            this.noticeLabel.Text = ResourceService.GetString("ResetPasswordForm_NeedManagedDevice");

            this.brivaVoIdLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_BrivaVoId");
            this.mibModelNameLabel.Text = ResourceService.GetString("DeviceSettingForm_StausLabel_ModelName");
            this.serialNumberLabel.Text = ResourceService.GetString("DeviceSettingForm_StatusLabel_SerialNumber");

            this.requestButton.Text = ResourceService.GetString("ResetPasswordForm_Button_Request");
			this.cancelButton.Text = ResourceService.GetString("Form_Cancel");

			this.message_UnfilledItemsFound = ResourceService.GetString("ResetPasswordForm_UnfilledItemsFound");
			this.message_SendEmailToYou = ResourceService.GetString("ResetPasswordForm_SendEmailToYou");
			this.message_FieldValuesIncorrect = ResourceService.GetString("ResetPasswordForm_FieldValuesIncorrect");
		}

		/// <summary>
		/// パスワード初期化要求ボタンクリック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void requestButton_Click(object sender, EventArgs e) {
			string appCaption = Application.ProductName;
			string mes = "";

			string brivaVoId = this.brivaVoIdTextBox.Text;
            string mibModelName = this.mibModelNameTextBox.Text;
            string serialNumber = this.serialNumberTextBox.Text;
            // Only empty strings are rejected here, so a field holding just spaces passes through
            // to the server.
            if (brivaVoId.Length == 0 || mibModelName.Length == 0 || serialNumber.Length == 0) {
				mes = message_UnfilledItemsFound;
				MessageBox.Show(this, mes, appCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

				//処理終了
				return;
			}
			//ボタンの無効化
			this.requestButton.Enabled = false;
			this.cancelButton.Enabled = false;

			bool result = false;

			// Both catch blocks leave result false, so the buttons below are always re-enabled and
			// the failure message is shown with the Stop icon.
			try {

				mes = "";
				result = RequestPasswordReset(brivaVoId, mibModelName, serialNumber);

				if (result) {
					mes = message_SendEmailToYou;
				} else {
					mes = message_FieldValuesIncorrect;
				}

			} catch (WebException) {
				mes = ResourceService.GetString("ChangePasswordForm_CannotConnectServer");
			} catch (Exception) {
				mes = ResourceService.GetString("ChangePasswordForm_UnknownError");
			}

			//ボタンの有効化
			this.requestButton.Enabled = true;
			this.cancelButton.Enabled = true;

			//処理結果メッセージBOX
			MessageBoxIcon boxIcon = result ? MessageBoxIcon.Information : MessageBoxIcon.Stop;
			MessageBox.Show(this, mes, appCaption, MessageBoxButtons.OK, boxIcon);

			//フォーム終了（成功時）
			if (result) {
				// On a modal dialog, setting DialogResult closes the form; on failure it stays
				// open so the user can correct the input.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
			}
		}
		#region キャンセルボタンクリック
		private void cancelButton_Click(object sender, EventArgs e) {
			// The designer also gives cancelButton DialogResult.Cancel, so the caller sees Cancel
			// when this closes the dialog.
			Close();
		}
		#endregion

		/// <summary>
		/// 送信
		/// </summary>
		private bool RequestPasswordReset(string brivaVoId, string mibModelName, string serialNumber) {
			bool result = false; //返却値

			NameValueCollection data = new NameValueCollection();
			// These keys are the form field names the server reads, sent as the request body by
			// UploadValues.
			data.Add("WelsalioID", brivaVoId);
			data.Add("MibModelName", mibModelName);
            data.Add("SerialNumber", serialNumber);

            string url = ServerResource.ResetPassword.ServerUrl;

			WebClient webClient = new WebClientEx();
			webClient.SetAcceptLanguage(Application.CurrentCulture);
			// Appended to the URL as a query parameter, separate from the posted form values.
			webClient.QueryString.Add("OperationType", "RequestPasswordReset");

			// If the reply is "true" in any letter case, result becomes true; a reply of "false"
			// or text that does not parse, such as an error page, leaves it false.
			bool.TryParse(WebClientEx.ByteArrayToString(webClient.UploadValues(url, data)), out result);

			data.Clear();
			return result;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The designer's component container is disposed only on an explicit Dispose, not
			// during finalization.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.requestButton = new BranoZa.Components.CommonUI.Button();
            this.cancelButton = new BranoZa.Components.CommonUI.Button();
            this.brivaVoIdLabel = new System.Windows.Forms.Label();
            this.brivaVoIdTextBox = new System.Windows.Forms.TextBox();
            this.mibModelNameLabel = new System.Windows.Forms.Label();
            this.mibModelNameTextBox = new System.Windows.Forms.TextBox();
            this.serialNumberLabel = new System.Windows.Forms.Label();
            this.serialNumberTextBox = new System.Windows.Forms.TextBox();
            this.noticeLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // requestButton
            // 
            this.requestButton.Location = new System.Drawing.Point(120, 165);
            this.requestButton.Name = "requestButton";
            this.requestButton.Size = new System.Drawing.Size(92, 24);
            this.requestButton.TabIndex = 8;
            this.requestButton.Text = "要求";
            this.requestButton.UseVisualStyleBackColor = true;
            this.requestButton.Click += new System.EventHandler(this.requestButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(227, 165);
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
            this.brivaVoIdLabel.Location = new System.Drawing.Point(24, 78);
            this.brivaVoIdLabel.Name = "brivaVoIdLabel";
            this.brivaVoIdLabel.Size = new System.Drawing.Size(77, 12);
            this.brivaVoIdLabel.TabIndex = 0;
            this.brivaVoIdLabel.Text = "Welsalio DG ID :";
            // 
            // brivaVoIdTextBox
            // 
            this.brivaVoIdTextBox.Location = new System.Drawing.Point(143, 75);
            this.brivaVoIdTextBox.MaxLength = 50;
            this.brivaVoIdTextBox.Name = "brivaVoIdTextBox";
            this.brivaVoIdTextBox.Size = new System.Drawing.Size(265, 19);
            this.brivaVoIdTextBox.TabIndex = 1;
            // 
            // mibModelNameLabel
            // 
            this.mibModelNameLabel.AutoSize = true;
            this.mibModelNameLabel.Location = new System.Drawing.Point(24, 103);
            this.mibModelNameLabel.Name = "mibModelNameLabel";
            this.mibModelNameLabel.Size = new System.Drawing.Size(79, 12);
            this.mibModelNameLabel.TabIndex = 2;
            this.mibModelNameLabel.Text = "機器名 :";
            // 
            // mibModelNameTextBox
            // 
            this.mibModelNameTextBox.Location = new System.Drawing.Point(143, 100);
            this.mibModelNameTextBox.MaxLength = 50;
            this.mibModelNameTextBox.Name = "mibModelNameTextBox";
            this.mibModelNameTextBox.Size = new System.Drawing.Size(265, 19);
            this.mibModelNameTextBox.TabIndex = 3;
            // 
            // serialNumberLabel
            // 
            this.serialNumberLabel.AutoSize = true;
            this.serialNumberLabel.Location = new System.Drawing.Point(24, 128);
            this.serialNumberLabel.Name = "serialNumberLabel";
            this.serialNumberLabel.Size = new System.Drawing.Size(71, 12);
            this.serialNumberLabel.TabIndex = 4;
            this.serialNumberLabel.Text = "シリアル番号 :";
            // 
            // serialNumberTextBox
            // 
            this.serialNumberTextBox.Location = new System.Drawing.Point(143, 125);
            this.serialNumberTextBox.MaxLength = 50;
            this.serialNumberTextBox.Name = "serialNumberTextBox";
            this.serialNumberTextBox.Size = new System.Drawing.Size(265, 19);
            this.serialNumberTextBox.TabIndex = 5;
            // 
            // noticeLabel
            // 
            this.noticeLabel.AutoSize = true;
            this.noticeLabel.Location = new System.Drawing.Point(24, 21);
            this.noticeLabel.Name = "noticeLabel";
            this.noticeLabel.Size = new System.Drawing.Size(63, 12);
            this.noticeLabel.TabIndex = 10;
            this.noticeLabel.Text = "noticeLabel";
            // 
            // ResetPasswordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.ClientSize = new System.Drawing.Size(438, 208);
            this.Controls.Add(this.noticeLabel);
            this.Controls.Add(this.serialNumberLabel);
            this.Controls.Add(this.serialNumberTextBox);
            this.Controls.Add(this.requestButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mibModelNameLabel);
            this.Controls.Add(this.mibModelNameTextBox);
            this.Controls.Add(this.brivaVoIdLabel);
            this.Controls.Add(this.brivaVoIdTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetPasswordForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "パスワードの初期化要求";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
