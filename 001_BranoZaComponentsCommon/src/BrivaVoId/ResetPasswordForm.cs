/*
 * Shows a modal dialog that collects an ID, a model name and a serial number, checks them on the
 * client, and posts them to a password-reset server endpoint. The constructor builds the controls,
 * and OnLoad replaces their text and the three message fields with localized strings.
 * requestButton_Click runs the checks in a fixed order and then hands the values to
 * RequestPasswordReset, which uploads them and reads the server's reply as a boolean.
 * ServerResource must be set before the request button is used, because RequestPasswordReset reads
 * its ResetPassword URL.
 */
using BranoZa.Common.ServerResources;
using BranoZa.Components.Core;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

namespace BranoZa.Components.Common.BrivaVoId
{
	public class ResetPasswordForm : Form
	{
		/// <summary>
		/// These three messages are null until Localize runs during OnLoad.
		/// </summary>
		private string message_UnfilledItemsFound;

		private string message_SendEmailToYou;

		private string message_FieldValuesIncorrect;

		private IContainer components;

		private BranoZa.Components.CommonUI.Button requestButton;

		private BranoZa.Components.CommonUI.Button cancelButton;

		private Label brivaVoIdLabel;

		private TextBox brivaVoIdTextBox;

		private Label mibModelNameLabel;

		private TextBox mibModelNameTextBox;

		private Label serialNumberLabel;

		private TextBox serialNumberTextBox;

		private Label noticeLabel;

		public BranoZa.Common.ServerResources.BrivaVoId ServerResource { get; set; }

		public ResetPasswordForm()
		{
			this.InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Localize can touch the controls here because InitializeComponent already created
			// them in the constructor.
			this.Localize();
		}

		private void Localize()
		{
			base.Text = ResourceService.GetString("ResetPasswordForm_Title");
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

		private void requestButton_Click(object sender, EventArgs e)
		{
			string text = Application.ProductName;
			string str = "";
			string brivaVoId = this.brivaVoIdTextBox.Text;
			string mibModelName = this.mibModelNameTextBox.Text;
			string serialNumber = this.serialNumberTextBox.Text;
			// Emptiness is checked first, so a blank ID gets the unfilled-items message instead of
			// the format message.
			if (brivaVoId.Length == 0 || mibModelName.Length == 0 || serialNumber.Length == 0)
			{
				str = this.message_UnfilledItemsFound;
				MessageBox.Show(this, str, text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			else if (!InputTextValidiator.IsValidEmail(brivaVoId))
			{
				str = ResourceService.GetString("WelsalioIDLoginFormIDFormatInvalid");
				MessageBox.Show(this, str, text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			else if (!InputTextValidiator.IsValidMibModelName(mibModelName) || !InputTextValidiator.IsValidSerialNumber(serialNumber))
			{
				str = ResourceService.GetString("ResetPasswordForm_ModelOrSerialFormatInvalid");
				MessageBox.Show(this, str, text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
			else
			{
				// Both buttons stay disabled until the request returns, so the user cannot send a
				// second request or cancel in the meantime.
				this.requestButton.Enabled = false;
				this.cancelButton.Enabled = false;
				bool flag = false;
				try
				{
					str = "";
					flag = this.RequestPasswordReset(brivaVoId, mibModelName, serialNumber);
					if (flag)
					{
						str = this.message_SendEmailToYou;
					}
					else
					{
						str = this.message_FieldValuesIncorrect;
					}
				}
				catch (WebException)
				{
					str = ResourceService.GetString("ChangePasswordForm_CannotConnectServer");
				}
				catch (Exception)
				{
					str = ResourceService.GetString("ChangePasswordForm_UnknownError");
				}
				this.requestButton.Enabled = true;
				this.cancelButton.Enabled = true;
				MessageBoxIcon messageBoxIcon = (flag ? MessageBoxIcon.Asterisk : MessageBoxIcon.Hand);
				MessageBox.Show(this, str, text, MessageBoxButtons.OK, messageBoxIcon);
				if (flag)
				{
					// With ShowDialog, setting DialogResult closes the form. A false reply or an
					// exception leaves it open for another try.
					base.DialogResult = DialogResult.OK;
				}
				return;
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is also Cancel, so a modal caller sees Cancel.
			base.Close();
		}

		/// <summary>
		/// Sends the three values as form fields, with OperationType in the query string and
		/// Accept-Language taken from the current culture. Exceptions from the upload reach the
		/// caller's catch blocks.
		/// </summary>
		private bool RequestPasswordReset(string brivaVoId, string mibModelName, string serialNumber)
		{
			bool flag = false;
			NameValueCollection nameValueCollection = new NameValueCollection()
			{
				{ "WelsalioID", brivaVoId },
				{ "MibModelName", mibModelName },
				{ "SerialNumber", serialNumber }
			};
			string serverUrl = this.ServerResource.ResetPassword.ServerUrl;
			WebClientEx webClientEx = new WebClientEx();
			webClientEx.SetAcceptLanguage(Application.CurrentCulture);
			webClientEx.QueryString.Add("OperationType", "RequestPasswordReset");
			byte[] numArray = webClientEx.UploadValues(serverUrl, nameValueCollection);
			// bool.TryParse accepts only true or false, in any case and with surrounding
			// whitespace. So a reply of "True" gives true, and "1" or an empty reply leaves flag
			// false.
			bool.TryParse(WebClientEx.ByteArrayToString(numArray), out flag);
			nameValueCollection.Clear();
			return flag;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Localize overwrites the texts set here. MaxLength limits the ID, model
		/// and serial boxes to 50, 10 and 7 characters.
		/// </summary>
		private void InitializeComponent()
		{
			this.requestButton = new BranoZa.Components.CommonUI.Button();
			this.cancelButton = new BranoZa.Components.CommonUI.Button();
			this.brivaVoIdLabel = new Label();
			this.brivaVoIdTextBox = new TextBox();
			this.mibModelNameLabel = new Label();
			this.mibModelNameTextBox = new TextBox();
			this.serialNumberLabel = new Label();
			this.serialNumberTextBox = new TextBox();
			this.noticeLabel = new Label();
			base.SuspendLayout();
			this.requestButton.Location = new System.Drawing.Point(120, 165);
			this.requestButton.Name = "requestButton";
			this.requestButton.Size = new System.Drawing.Size(92, 22);
			this.requestButton.TabIndex = 8;
			this.requestButton.Text = "要求";
			this.requestButton.UseVisualStyleBackColor = true;
			this.requestButton.Click += new EventHandler(this.requestButton_Click);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(227, 165);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(92, 22);
			this.cancelButton.TabIndex = 9;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			this.brivaVoIdLabel.AutoSize = true;
			this.brivaVoIdLabel.Location = new System.Drawing.Point(24, 78);
			this.brivaVoIdLabel.Name = "brivaVoIdLabel";
			this.brivaVoIdLabel.Size = new System.Drawing.Size(81, 12);
			this.brivaVoIdLabel.TabIndex = 0;
			this.brivaVoIdLabel.Text = "Welsalio DG ID :";
			this.brivaVoIdTextBox.ImeMode = ImeMode.Disable;
			this.brivaVoIdTextBox.Location = new System.Drawing.Point(143, 75);
			this.brivaVoIdTextBox.MaxLength = 50;
			this.brivaVoIdTextBox.Name = "brivaVoIdTextBox";
			this.brivaVoIdTextBox.Size = new System.Drawing.Size(265, 19);
			this.brivaVoIdTextBox.TabIndex = 1;
			this.mibModelNameLabel.AutoSize = true;
			this.mibModelNameLabel.Location = new System.Drawing.Point(24, 103);
			this.mibModelNameLabel.Name = "mibModelNameLabel";
			this.mibModelNameLabel.Size = new System.Drawing.Size(47, 12);
			this.mibModelNameLabel.TabIndex = 2;
			this.mibModelNameLabel.Text = "機器名 :";
			this.mibModelNameTextBox.ImeMode = ImeMode.Disable;
			this.mibModelNameTextBox.Location = new System.Drawing.Point(143, 100);
			this.mibModelNameTextBox.MaxLength = 10;
			this.mibModelNameTextBox.Name = "mibModelNameTextBox";
			this.mibModelNameTextBox.Size = new System.Drawing.Size(265, 19);
			this.mibModelNameTextBox.TabIndex = 3;
			this.serialNumberLabel.AutoSize = true;
			this.serialNumberLabel.Location = new System.Drawing.Point(24, 128);
			this.serialNumberLabel.Name = "serialNumberLabel";
			this.serialNumberLabel.Size = new System.Drawing.Size(71, 12);
			this.serialNumberLabel.TabIndex = 4;
			this.serialNumberLabel.Text = "シリアル番号 :";
			this.serialNumberTextBox.ImeMode = ImeMode.Disable;
			this.serialNumberTextBox.Location = new System.Drawing.Point(143, 125);
			this.serialNumberTextBox.MaxLength = 7;
			this.serialNumberTextBox.Name = "serialNumberTextBox";
			this.serialNumberTextBox.Size = new System.Drawing.Size(265, 19);
			this.serialNumberTextBox.TabIndex = 5;
			this.noticeLabel.AutoSize = true;
			this.noticeLabel.Location = new System.Drawing.Point(24, 21);
			this.noticeLabel.Name = "noticeLabel";
			this.noticeLabel.Size = new System.Drawing.Size(63, 12);
			this.noticeLabel.TabIndex = 10;
			this.noticeLabel.Text = "noticeLabel";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			base.ClientSize = new System.Drawing.Size(438, 206);
			base.Controls.Add(this.noticeLabel);
			base.Controls.Add(this.serialNumberLabel);
			base.Controls.Add(this.serialNumberTextBox);
			base.Controls.Add(this.requestButton);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.mibModelNameLabel);
			base.Controls.Add(this.mibModelNameTextBox);
			base.Controls.Add(this.brivaVoIdLabel);
			base.Controls.Add(this.brivaVoIdTextBox);
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "ResetPasswordForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "パスワードの初期化要求";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
