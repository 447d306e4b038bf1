/*
 * Adds a Help-menu item that opens the customer info settings form, and shows a registration
 * notice when the main form is first displayed. The constructor creates the menu item, the
 * settings form and a CustomerSettings object. Initialize must run before any dialog appears,
 * because it passes the owner's assistant, server resource and settings to the form and hooks
 * MainForm.Shown. The notice and the settings form read and write the same CustomerSettings
 * instance.
 */
using BranoZa.Components.Core;
using System;
using System.Windows.Forms;
using System.Reflection;


namespace BranoZa.EndUser.Customer
{
    public class CustomerInfoComponent : DialogComponent
    {
        public CustomerInfoComponent() : base()
        {
            this.order = DEFAULT_ORDER;

            this.customerInfoMenuItem = new CustomerInfoMenuItem();
            // Both the menu click and the notice's register button end in ShowDialog, so they open
            // the same form.
            this.customerInfoMenuItem.Click += new EventHandler(customerInfoMenuItem_Click);

            this.menus = new ToolStripMenuItem[] { this.customerInfoMenuItem };
            this.customerInfoSettingForm = new CustomerInfoSettingForm();

            this.customerSettings = new CustomerSettings();

        }

        #region Components

        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);
            EndUserSettings settings = (EndUserSettings)owner.ApplicationSettings;

            this.customerInfoSettingForm.InstallationAssistant = owner.InstallationAssistant;
            this.customerInfoSettingForm.ServerResource = owner.ServerResource.CustomerManagement;
            // Hands over this component's own CustomerSettings instance, the same one
            // ShowRegisterNoticeDialog checks.
            this.customerInfoSettingForm.CustomerSettings = customerSettings;

            // The registration notice is triggered only through this handler, so it does not
            // appear until Initialize has run.
            owner.MainForm.Shown += new EventHandler(MainForm_Shown);
        }

        public override DialogResult ShowDialog()
        {
            return this.customerInfoSettingForm.ShowDialog(owner.MainForm);
        }

        public override Dialog Dialog
        {
            get { return this.customerInfoSettingForm; }
        }

        public override MenuCategory MenuCategory
        {
            get { return Components.Core.MenuCategory.Help; }
        }

        public override ToolStripItem[] MenuItems
        {
            get { return this.menus; }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            this.ShowRegisterNoticeDialog();
        }

        private void customerInfoMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowDialog();
        }
        #endregion

        #region Method
        public void ShowRegisterNoticeDialog()
        {
            // The notice appears only when both flags are false; an unregistered user who has
            // disabled the notice sees nothing.
            if (!this.customerSettings.Registered
                && (!this.customerSettings.RegisterNoticeDisabled))
            {
                RegisterNoticeForm form = new RegisterNoticeForm();
                form.ShowDialog(owner.MainForm);

                // Saved after the notice closes, whichever button was used, and overwrites the
                // previous flag with the checkbox state.
                this.customerSettings.RegisterNoticeDisabled = form.DisableRegisterNoticeChecked;

                // Opens the settings form modally, only after the notice has closed.
                if (form.IsRegisterNowClicked)
                {
                    this.ShowDialog();
                }
            }
        }

        #endregion
        #region Members

        private CustomerSettings customerSettings;
        private CustomerInfoSettingForm customerInfoSettingForm;
        private ToolStripMenuItem[] menus;
        const int DEFAULT_ORDER = 2011;
        private CustomerInfoMenuItem customerInfoMenuItem;
        #endregion
    }
}
