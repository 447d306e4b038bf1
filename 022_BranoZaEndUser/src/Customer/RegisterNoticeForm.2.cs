/*
 * Shows a small dialog that asks the user to register customer information, with Register Now and
 * Later buttons and a checkbox to stop the notice. Both buttons carry DialogResult.Cancel, so the
 * dialog result cannot tell them apart. After the form closes, the caller reads
 * IsRegisterNowClicked and DisableRegisterNoticeChecked instead. Localize runs after
 * InitializeComponent and replaces the designer texts with resource strings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.EndUser.Customer
{
    public class RegisterNoticeForm : Form
    {
        private IContainer components;
        private Button registerNowButton;
        private CheckBox disableRegisterNoticeCheckBox;
        private Label messageLabel;
        private Button laterButton;

        public bool DisableRegisterNoticeChecked
        {
            get { return this.disableRegisterNoticeCheckBox.Checked; }
        }

        /// <summary>
        /// Set only by the two button handlers, so it stays false when the form is closed from its
        /// title bar.
        /// </summary>
        public bool IsRegisterNowClicked { get; private set; }

        public RegisterNoticeForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the controls whose texts this
            // overwrites.
            this.Localize();
        }

        private void Localize()
        {
            this.Text = Application.ProductName;
            this.messageLabel.Text = Components.Core.ResourceService.GetString("RegisterNoticeForm_MessageLabel");
            this.disableRegisterNoticeCheckBox.Text = Components.Core.ResourceService.GetString("CustomerSettingForm_DisableRegisterNoticeCheckBox");
            this.registerNowButton.Text = Components.Core.ResourceService.GetString("RegisterNoticeForm_RegisterNow");
            this.laterButton.Text = Components.Core.ResourceService.GetString("RegisterNoticeForm_Later");
        }

        private void registerNowButton_Click(object sender, EventArgs e)
        {
            this.IsRegisterNowClicked = true;
        }

        private void laterButton_Click(object sender, EventArgs e)
        {
            this.IsRegisterNowClicked = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RegisterNoticeForm));
            this.registerNowButton = new Button();
            this.disableRegisterNoticeCheckBox = new CheckBox();
            this.messageLabel = new Label();
            this.laterButton = new Button();
            this.SuspendLayout();
            // 
            // registerNowButton
            // 
            this.registerNowButton.AutoSize = true;
            this.registerNowButton.DialogResult = DialogResult.Cancel;
            this.registerNowButton.Location = new Point(51, 88);
            this.registerNowButton.Name = "registerNowButton";
            this.registerNowButton.Size = new Size(84, 23);
            this.registerNowButton.TabIndex = 0;
            this.registerNowButton.Text = "Register Now";
            this.registerNowButton.UseVisualStyleBackColor = true;
            this.registerNowButton.Click += new EventHandler(this.registerNowButton_Click);
            // 
            // disableRegisterNoticeCheckBox
            // 
            this.disableRegisterNoticeCheckBox.AutoSize = true;
            this.disableRegisterNoticeCheckBox.Location = new Point(16, 60);
            this.disableRegisterNoticeCheckBox.Name = "disableRegisterNoticeCheckBox";
            this.disableRegisterNoticeCheckBox.Size = new Size(231, 16);
            this.disableRegisterNoticeCheckBox.TabIndex = 2;
            this.disableRegisterNoticeCheckBox.Text = "起動時に登録を促すメッセージを表示しない";
            this.disableRegisterNoticeCheckBox.UseVisualStyleBackColor = true;
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.Location = new Point(12, 20);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(162, 12);
            this.messageLabel.TabIndex = 3;
            this.messageLabel.Text = "Register customer information.";
            // 
            // laterButton
            // 
            this.laterButton.DialogResult = DialogResult.Cancel;
            this.laterButton.Location = new Point(153, 88);
            this.laterButton.Name = "laterButton";
            this.laterButton.Size = new Size(75, 23);
            this.laterButton.TabIndex = 1;
            this.laterButton.Text = "Later";
            this.laterButton.UseVisualStyleBackColor = true;
            this.laterButton.Click += new EventHandler(this.laterButton_Click);
            // 
            // RegisterNoticeForm
            // 
            this.AcceptButton = this.registerNowButton;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.laterButton;
            this.ClientSize = new Size(302, 123);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.disableRegisterNoticeCheckBox);
            this.Controls.Add(this.laterButton);
            this.Controls.Add(this.registerNowButton);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterNoticeForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "RegisterNoticeForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
