/*
 * Asks the user to register customer information and returns two answers through properties once
 * the dialog closes. Both buttons carry DialogResult.Cancel, so the dialog result is the same for
 * either choice. Callers tell the choices apart by IsRegisterNowClicked, which the button Click
 * handlers set, and read DisableRegisterNoticeChecked for the check box state. The constructor
 * lays out the controls, then replaces their designer texts with resource strings.
 */
using System;
using System.Windows.Forms;

namespace BranoZa.EndUser.Customer
{
	public class RegisterNoticeForm : Form
	{
		private System.ComponentModel.IContainer components;
		private Button registerNowButton;
		private CheckBox disableRegisterNoticeCheckBox;
		private Label messageLabel;
		private Button laterButton;

		/// <summary>
		/// Reads the check box directly, so callers get its final state after ShowDialog returns.
		/// </summary>
		public bool DisableRegisterNoticeChecked { get { return this.disableRegisterNoticeCheckBox.Checked; } }
		/// <summary>
		/// Stays false unless Register Now is clicked. Closing with the title bar button raises
		/// neither Click handler, so that case reads the same as Later.
		/// </summary>
		public bool IsRegisterNowClicked { get; private set; }


		public RegisterNoticeForm ()
		{
			InitializeComponent ();
			// Must follow InitializeComponent, because it writes to the controls created there and
			// overwrites their designer texts.
			this.Localize ();
		}


		#region Mix-In
		void Localize()
		{
			// Application.ProductName comes from the product attribute of the entry assembly.
			this.Text = Application.ProductName;
			this.messageLabel.Text = BranoZa.Components.Core.ResourceService.GetString ("RegisterNoticeForm_MessageLabel");
			// Shares its resource key with the customer settings form's check box, so both show
			// the same wording.
			this.disableRegisterNoticeCheckBox.Text = BranoZa.Components.Core.ResourceService.GetString ("CustomerSettingForm_DisableRegisterNoticeCheckBox");
			this.registerNowButton.Text = BranoZa.Components.Core.ResourceService.GetString ("RegisterNoticeForm_RegisterNow");
			this.laterButton.Text = BranoZa.Components.Core.ResourceService.GetString ("RegisterNoticeForm_Later");
		}


		private void registerNowButton_Click (object sender, EventArgs e)
		{
			// Runs during the click, before ShowDialog returns, so the caller sees the flag once
			// the dialog closes.
			this.IsRegisterNowClicked = true;
		}


		private void laterButton_Click (object sender, EventArgs e)
		{
			// Also reached through the Esc key, because the form's CancelButton performs this
			// button's click.
			this.IsRegisterNowClicked = false;
		}
		#endregion


		protected override void Dispose (bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose ();
			}
			base.Dispose (disposing);
		}


		private void InitializeComponent ()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (RegisterNoticeForm));
			this.registerNowButton = new Button ();
			this.disableRegisterNoticeCheckBox = new CheckBox ();
			this.messageLabel = new Label ();
			this.laterButton = new Button ();
			this.SuspendLayout ();
			// 
			// registerNowButton
			// 
			this.registerNowButton.AutoSize = true;
			// Cancel rather than OK, the same as the Later button, so only IsRegisterNowClicked
			// distinguishes the two choices.
			this.registerNowButton.DialogResult = DialogResult.Cancel;
			this.registerNowButton.Location = new System.Drawing.Point (51, 88);
			this.registerNowButton.Name = "registerNowButton";
			this.registerNowButton.Size = new System.Drawing.Size (84, 23);
			this.registerNowButton.TabIndex = 0;
			this.registerNowButton.Text = "Register Now";
			this.registerNowButton.UseVisualStyleBackColor = true;
			this.registerNowButton.Click += new EventHandler (this.registerNowButton_Click);
			// 
			// disableRegisterNoticeCheckBox
			// 
			this.disableRegisterNoticeCheckBox.AutoSize = true;
			this.disableRegisterNoticeCheckBox.Location = new System.Drawing.Point (16, 60);
			this.disableRegisterNoticeCheckBox.Name = "disableRegisterNoticeCheckBox";
			this.disableRegisterNoticeCheckBox.Size = new System.Drawing.Size (231, 16);
			this.disableRegisterNoticeCheckBox.TabIndex = 2;
			this.disableRegisterNoticeCheckBox.Text = "起動時に登録を促すメッセージを表示しない";
			this.disableRegisterNoticeCheckBox.UseVisualStyleBackColor = true;
			// 
			// messageLabel
			// 
			this.messageLabel.AutoSize = true;
			this.messageLabel.Location = new System.Drawing.Point (12, 20);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size (162, 12);
			this.messageLabel.TabIndex = 3;
			this.messageLabel.Text = "Register customer information.";
			// 
			// laterButton
			// 
			this.laterButton.DialogResult = DialogResult.Cancel;
			this.laterButton.Location = new System.Drawing.Point (153, 88);
			this.laterButton.Name = "laterButton";
			this.laterButton.Size = new System.Drawing.Size (75, 23);
			this.laterButton.TabIndex = 1;
			this.laterButton.Text = "Later";
			this.laterButton.UseVisualStyleBackColor = true;
			this.laterButton.Click += new EventHandler (this.laterButton_Click);
			// 
			// RegisterNoticeForm
			// 
			this.AcceptButton = this.registerNowButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 12F);
			// Scales the layout against a 6x12 font base, so positions grow with the system font.
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.laterButton;
			this.ClientSize = new System.Drawing.Size (302, 123);
			this.Controls.Add (this.messageLabel);
			this.Controls.Add (this.disableRegisterNoticeCheckBox);
			this.Controls.Add (this.laterButton);
			this.Controls.Add (this.registerNowButton);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject ("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterNoticeForm";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "RegisterNoticeForm";
			this.ResumeLayout (false);
			this.PerformLayout ();
		}
	}
}
