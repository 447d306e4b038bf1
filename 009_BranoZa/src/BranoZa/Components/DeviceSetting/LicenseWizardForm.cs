/*
 * Runs a license activation or deactivation wizard built on a tab-style WizardControl whose pages
 * are linked through their Next and Prev properties. The form keeps one selected page and mirrors
 * its CanGoNext, CanGoPrev and CanCancel flags onto the shared Previous, Next and Cancel buttons;
 * those buttons move by setting the wizard's SelectedTab to the page's link. The top page's radio
 * buttons decide which branch (online, offline, telephone) Next leads to, and the online branch
 * goes to the login page or straight to the activation page depending on login state. OnLoad
 * resets to the top page, links each branch's pages, may skip to the online branch, and then
 * localizes all texts. While background work runs, isBusy blocks closing, and Next is hidden
 * whenever any action button is visible.
 */
using System;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.RvwLicenseServiceReference;
using BranoZa.IdentityModel;

namespace BranoZa.Components.DeviceSetting
{
    public partial class LicenseWizardForm : Form
    {
        /// <summary>
        /// Chooses between activate and deactivate texts and behaviour. Localize only handles
        /// Activate and Deactivate; any other value leaves the designer texts of the items that
        /// depend on it.
        /// </summary>
        internal FunctionType FunctionType { get; set; }
        /// <summary>
        /// Device and license information shared by every branch; page handlers read model, serial
        /// and license state from it, so it must be set before the form is shown.
        /// </summary>
        internal CombinedDeviceInfo CombinedDeviceInfo { get; set; }
        /// <summary>
        /// Only checked for being non-empty in IsOnlineOnly, where together with an available
        /// network it makes the wizard start on the online branch.
        /// </summary>
        internal string InstallID { get; set; }

        /// <summary>
        /// Every button that replaces Next at the shared position (391, 338); built in the
        /// constructor and watched for visibility changes.
        /// </summary>
        internal System.Windows.Forms.Button[] actionButtons;

        /// <summary>
        /// The page whose state events drive the shared navigation buttons. The setter moves the
        /// three subscriptions from the old page to the new one, so only the current page can
        /// change the buttons. Assigning the page that is already selected does nothing, which
        /// prevents a second subscription to the same page.
        /// </summary>
        internal WizardPage SelectedPage
        {
            get
            {
                return selectedPage;
            }
            set
            {
                if (!object.ReferenceEquals(selectedPage, value))
                {
                    if (selectedPage != null)
                    {
                        // Unsubscribe from the outgoing page first so a page that is no longer
                        // shown cannot flip the shared buttons later.
                        selectedPage.CanCancelChanged -= selectedPage_CanCancelChanged;
                        selectedPage.CanGoNextChanged -= selectedPage_CanGoNextChanged;
                        selectedPage.CanGoPrevChanged -= selectedPage_CanGoPrevChanged;
                    }
                    selectedPage = value;
                    // A null value subscribes nothing; the SelectedIndexChanged handler checks for
                    // null before reading members but still assigns a null SelectedTab to this
                    // property.
                    if (selectedPage != null)
                    {
                        selectedPage.CanCancelChanged += selectedPage_CanCancelChanged;
                        selectedPage.CanGoNextChanged += selectedPage_CanGoNextChanged;
                        selectedPage.CanGoPrevChanged += selectedPage_CanGoPrevChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the sender's CanCancel onto the Cancel button; reached only for the selected page
        /// because of the subscription swap in SelectedPage.
        /// </summary>
        void selectedPage_CanCancelChanged(object sender, EventArgs e)
        {
            var wp = sender as WizardPage;
            if (wp != null)
            {
                cancelButton.Enabled = wp.CanCancel;
            }
        }

        /// <summary>
        /// Same pattern for Next: the button's Enabled follows the selected page's CanGoNext
        /// whenever that flag changes.
        /// </summary>
        void selectedPage_CanGoNextChanged(object sender, EventArgs e)
        {
            var wp = sender as WizardPage;
            if (wp != null)
            {
                nextButton.Enabled = wp.CanGoNext;
            }
        }

        /// <summary>
        /// Same pattern for Previous, following the selected page's CanGoPrev.
        /// </summary>
        void selectedPage_CanGoPrevChanged(object sender, EventArgs e)
        {
            var wp = sender as WizardPage;
            if (wp != null)
            {
                prevButton.Enabled = wp.CanGoPrev;
            }
        }

        /// <summary>
        /// Backing field for SelectedPage; null until the first SelectedIndexChanged.
        /// </summary>
        WizardPage selectedPage;
        /// <summary>
        /// True while a worker thread is exporting, generating a key or calling the license
        /// service; FormClosing refuses to close while it is set.
        /// </summary>
        bool isBusy;

        public LicenseWizardForm()
        {
            InitializeComponent();
            // The designer leaves warningBox without an image, so the warning icon is loaded from
            // resources here.
            this.warningBox.Image = (Image)ResourceService.GetBitmap("Warning16x16");
            // Each radio handler acts only when its button becomes checked, so the unchecking
            // event of the previously chosen radio cannot overwrite topPage.Next. For online, a
            // user who is already logged in skips the login page and goes to onlinePage2.
            this.onlineRadioButton.CheckedChanged += (sender, e) =>
            {
                if (this.onlineRadioButton.Checked)
                {
                    if (this.IsLoggedIn)
                    {
                        this.topPage.Next = this.onlinePage2;
                    }
                    else
                    {
                        this.topPage.Next = this.onlinePage1;
                    }
                }
            };

            // Offline always starts at offlinePage1, the export-or-import choice.
            this.offlineRadioButton.CheckedChanged += (sender, e) =>
            {
                if (this.offlineRadioButton.Checked)
                {
                    this.topPage.Next = this.offlinePage1;
                }
            };

            // Telephone always starts at telephonePage1, the key generation page.
            this.telephoneRadioButton.CheckedChanged += (sender, e) =>
            {
                if (this.telephoneRadioButton.Checked)
                {
                    this.topPage.Next = this.telephonePage1;
                }
            };

            // Page switch order: the old page is deselected, the new page becomes SelectedPage
            // (moving the subscriptions), and the buttons are synced to its current flags, because
            // the change events fire only on later changes. IsSelected is set last, after
            // subscribing, so any flag changes the page makes in reaction to being selected reach
            // the buttons. When no page is selected, both navigation buttons are disabled.
            this.wizard.SelectedIndexChanged += (sender, e) =>
            {
                if (this.SelectedPage != null)
                {
                    this.SelectedPage.IsSelected = false;
                }
                this.SelectedPage = this.wizard.SelectedTab as WizardPage;
                if (this.SelectedPage != null)
                {
                    this.prevButton.Enabled = this.SelectedPage.CanGoPrev;
                    this.nextButton.Enabled = this.SelectedPage.CanGoNext;
                    this.SelectedPage.IsSelected = true;
                }
                else
                {
                    this.prevButton.Enabled = false;
                    this.nextButton.Enabled = false;
                }
            };

            // Goes to the selected page's Next link, checked against CanGoNext as well as the
            // button state. A null Next selects no page, which the SelectedIndexChanged handler
            // turns into disabled navigation.
            this.nextButton.Click += (sender, e) =>
            {
                if (this.SelectedPage != null && this.SelectedPage.CanGoNext)
                {
                    this.wizard.SelectedTab = this.SelectedPage.Next;
                }
            };

            // Mirror of Next, following the page's Prev link.
            this.prevButton.Click += (sender, e) =>
            {
                if (this.SelectedPage != null && this.SelectedPage.CanGoPrev)
                {
                    this.wizard.SelectedTab = this.SelectedPage.Prev;
                }
            };


            // Blocks every way of closing while isBusy is set, including the Cancel button, whose
            // DialogResult would otherwise close the dialog.
            this.FormClosing += (sender, e) =>
            {
                if (isBusy)
                {
                    e.Cancel = true; // キャンセル禁止
                }
            };


            // 左下のBoolアクションボタン(Activate, Dectivate, generate, import, exportなど)
            //  表示状態に応じ、Nextボタンの表示状態を制御する
            this.actionButtons = new System.Windows.Forms.Button[] { this.onlineActivateButton, this.onlineDeactivateButton, 
                        this.offlineActivateButton, this.offlineDeactivateButton, this.telActivateButton, 
                        this.telDeactivateButton, this.keyGenerateButton, this.exportButton, this.importButton };
            // Next is shown or hidden again each time any action button is shown or hidden.
            foreach (var button in actionButtons)
            {
                button.VisibleChanged += new EventHandler(OnButtonVisibleChanged);
            }
        }

        /// <summary>
        /// Next and every action button occupy the same spot, so Next is hidden while the IsVisible
        /// check on actionButtons is true and shown again otherwise.
        /// </summary>
        void OnButtonVisibleChanged(object sender, EventArgs e)
        {
            if (actionButtons.IsVisible())
            {
                nextButton.Visible = false;
            }
            else
            {
                nextButton.Visible = true;
            }
        }

        /// <summary>
        /// True only when the network is reported available and InstallID is non-empty. Any
        /// exception from the network query counts as false. A true value skips the top page in
        /// OnLoad and disables Previous on the online pages.
        /// </summary>
        private bool IsOnlineOnly
        {
            get
            {
                bool isNetworkAvailable = false;
                try
                {
                    isNetworkAvailable =
                        NetworkInterface.GetIsNetworkAvailable() && !string.IsNullOrEmpty(this.InstallID);
                }
                catch (Exception)
                {
                }
                return isNetworkAvailable;
            }
        }

        /// <summary>
        /// Called once when the form is first shown; it resets navigation, links the branches,
        /// optionally jumps to the online branch, and localizes last.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Setting null first guarantees a SelectedIndexChanged when topPage is selected, even
            // though the designer already selects index 0. Without it, SelectedPage and the button
            // state would never be set up.
            this.wizard.SelectedTab = null;
            this.wizard.SelectedTab = this.topPage;

            this.okButton.Visible = false;
            this.prevButton.Enabled = false;
            this.nextButton.Enabled = true;

            // topPage is now SelectedPage, so these flag changes reach the buttons through its
            // subscriptions.
            this.topPage.CanGoNext = true;
            this.topPage.CanGoPrev = false;

            // Unchecking and rechecking forces the CheckedChanged handler to run even though the
            // designer already checks this radio, so topPage.Next is computed now that
            // LoginComponent may be set.
            this.onlineRadioButton.Checked = false;
            this.onlineRadioButton.Checked = true;
            this.topPage.CanCancel = true;

            // Each branch must be linked before any of its pages can be selected, including the
            // direct jump just below.
            this.InitializeOnlinePage();
            this.InitializeOfflinePage();
            this.InitializeTelephonePage();

            // The top page is skipped, and Previous on both online pages was disabled by
            // InitializeOnlinePage for this same condition.
            if (IsOnlineOnly)
            {
                // トップページをスキップして、オンラインページから始める
                if (IsLoggedIn)
                {
                    wizard.SelectedTab = onlinePage2;
                }
                else
                {
                    wizard.SelectedTab = onlinePage1;
                }
            }
            // Runs last so resource texts replace the designer placeholders, including titles on
            // pages already configured above.
            this.Localize();
        }

        /// <summary>
        /// Sets the shared button and top-page texts from ResourceService, picking the activate or
        /// deactivate variants by FunctionType, then delegates each branch's texts to its own
        /// method.
        /// </summary>
        private void Localize()
        {
            this.okButton.Text = ResourceService.GetString("LicenseWizardForm_Fin");
            this.cancelButton.Text = ResourceService.GetString("DeviceSettingForm_Button_Cancel");
            this.prevButton.Text = ResourceService.GetString("LicenseWizardForm_Prev");
            this.nextButton.Text = ResourceService.GetString("LicenseWizardForm_Next");
            this.onlineRadioButton.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Online");
            this.offlineRadioButton.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Offline");
            this.telephoneRadioButton.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Telephone");

            if (this.FunctionType == FunctionType.Activate)
            {
                this.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Activete_Title");
                this.topPage.Title = ResourceService.GetString("LicenseWizardForm_TopPage_Activete_Description");
                this.onlineDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Activete_Online_Description");
                this.offlineDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Activete_Offline_Description");
                this.telephoneDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Activete_Telephone_Description");
                this.lastPageDescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Activete_LastMessage");
            }
            else if (this.FunctionType == FunctionType.Deactivate)
            {
                this.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_Title");
                this.topPage.Title = ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_Description");
                this.onlineDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_Online_Description");
                this.offlineDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_Offline_Description");
                this.telephoneDescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_Telephone_Description");
                this.lastPageDescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_TopPage_Deactivete_LastMessage");
            }
            // The last page title is the same for both functions; only its description label
            // differs.
            this.lastPage.Title = ResourceService.GetString("LicenseWizardForm_LastPage");

            this.LocalizeOnline();
            this.LocalizeOffline();
            this.LocalizeTelephone();
        }

        /// <summary>
        /// Online branch texts. The action button labels and the package and option captions are
        /// fixed, while page titles, the login prompt and the page 2 description depend on
        /// FunctionType.
        /// </summary>
        private void LocalizeOnline()
        {
            this.onlineActivateButton.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage_ActivateButton");
            this.onlineDeactivateButton.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage_DeactivateButton");

            this.packageLabel.Text = ResourceService.GetString("DeviceSettingForm_License_Package");
            this.optionLabel.Text = ResourceService.GetString("DeviceSettingForm_License_Options");

            this.loginLinkLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage1_Login");
            this.createAccountLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage1_CreateAccount");

            this.online2modeLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage2_Model");
            this.softwareLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage2_Software");

            if (this.FunctionType == FunctionType.Activate)
            {
                this.onlinePage1.Title = ResourceService.GetString("LicenseWizardForm_OnlinePage_Activate_Title");
                this.loginLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage1_Activate_Login");
                this.onlinePage2.Title = ResourceService.GetString("LicenseWizardForm_OnlinePage_Activate_Title");
                this.onlinePage2DescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_OnlinePage2_Activate_Description");
            }
            else if (this.FunctionType == FunctionType.Deactivate)
            {
                this.onlinePage1.Title = ResourceService.GetString("LicenseWizardForm_OnlinePage_Deactivate_Title");
                this.loginLabel.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage1_Deactivate_Login");
                this.onlinePage2.Title = ResourceService.GetString("LicenseWizardForm_OnlinePage_Deactivate_Title");
                this.onlinePage2DescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_OnlinePage2_Deactivate_Description");
            }
        }

        /// <summary>
        /// Offline branch texts. Unlike Localize, the else branch treats every non-Activate value
        /// as Deactivate.
        /// </summary>
        private void LocalizeOffline()
        {
            this.offlineActivateButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage_ActivateButton");
            this.offlineDeactivateButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage_DeactivateButton");

            this.offlinePage1DescriptionLlabel.Text =
                ResourceService.GetString("LicenseWizardForm_offlinePage1_Activate_Description");
            this.exportRadioButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage1_Radio_Export");
            this.importRadioButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage1_Radio_Import");
            this.importDescriptionLabel.Text =
                ResourceService.GetString("LicenseWizardForm_offlinePage1_Radio_Import_Description");

            this.exportFilePathLabel.Text = ResourceService.GetString("LicenseWizardForm_offlinePage2_FilePath");
            this.exportButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage2_Export");
            this.exportFilePathBrowseButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage2_Ref");

            this.offlinePage3DescriptionLabel.Text =
                ResourceService.GetString("LicenseWizardForm_offlinePage3_Description");
            this.offlinePage4DescriptionLabel.Text =
                ResourceService.GetString("LicenseWizardForm_offlinePage4_Description");
            this.importFilePathLabel.Text =
                ResourceService.GetString("LicenseWizardForm_offlinePage4_Import_FilePath");
            this.importButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage4_Import");
            this.importFilePathBrowseButton.Text = ResourceService.GetString("LicenseWizardForm_offlinePage4_Ref");
            this.offlinePage5.Title = ResourceService.GetString("LicenseWizardForm_offlinePage5_Description");
            this.offlinePakageLabel.Text = ResourceService.GetString("LicenseWizardForm_offlinePage5_PackageName");
            this.offlineOptionLabel.Text = ResourceService.GetString("LicenseWizardForm_offlinePage5_Option");
            if (this.FunctionType == FunctionType.Activate)
            {
                this.offlinePage1.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Activate_Title");
                this.offlinePage2.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Activate_Title");
                this.offlinePage2DescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_offlinePage2_Activate_Description");
                this.offlinePage3.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Activate_Title");
                this.offlinePage4.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Activate_Title");
            }
            else
            {
                this.offlinePage1.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Deactivate_Title");
                this.offlinePage2.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Deactivate_Title");
                this.offlinePage2DescriptionLabel.Text =
                    ResourceService.GetString("LicenseWizardForm_offlinePage2_Deactivate_Description");
                this.offlinePage3.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Deactivate_Title");
                this.offlinePage4.Title = ResourceService.GetString("LicenseWizardForm_offlinePage_Deactivate_Title");
            }
        }

        /// <summary>
        /// Telephone branch texts. As in LocalizeOffline, anything other than Activate gets the
        /// deactivate titles.
        /// </summary>
        private void LocalizeTelephone()
        {
            this.telActivateButton.Text = ResourceService.GetString("LicenseWizardForm_Telephone_Activate");
            this.telDeactivateButton.Text = ResourceService.GetString("LicenseWizardForm_Telephone_Deactivate");
            this.keyGenerateButton.Text = ResourceService.GetString("LicenseWizardForm_Telephone_KeyGenerate");
            this.telpage2DescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone2_Description");
            this.tel2modelLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone2_Model");
            this.licenseKeyLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone2_KeyCode");
            this.tel3DescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone3_Description");
            this.telkeyLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone3_KeyCode");

            if (this.FunctionType == FunctionType.Activate)
            {
                this.telephonePage1.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Activate_Title");
                this.telpage1DescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone1_Activate_Description");
                this.telephonePage2.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Activate_Title");
                this.telephonePage3.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Activate_Title");
            }
            else
            {
                this.telephonePage1.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Deactivate_Title");
                this.telpage1DescriptionLabel.Text = ResourceService.GetString("LicenseWizardForm_Telephone1_Deactivate_Description");
                this.telephonePage2.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Deactivate_Title");
                this.telephonePage3.Title = ResourceService.GetString("LicenseWizardForm_Telephone_Deactivate_Title");
            }
        }

        /// <summary>
        /// The online target is worked out again each time the top page is entered, because the
        /// user may have logged in on onlinePage1 since the radio was checked. The offline and
        /// telephone targets do not depend on state and are left as their radios set them.
        /// </summary>
        private void topPage_SelectionChanged(object sender, EventArgs e)
        {
            if (this.topPage.IsSelected)
            {
                this.topPage.CanCancel = true;
                if (this.onlineRadioButton.Checked)
                {
                    if (this.IsLoggedIn)
                    {
                        this.topPage.Next = this.onlinePage2;
                    }
                    else
                    {
                        this.topPage.Next = this.onlinePage1;
                    }
                }
            }
        }

        /// <summary>
        /// On the last page the Fin button appears; its DialogResult OK closes the dialog. Next is
        /// typically hidden by then because no action button is visible.
        /// </summary>
        private void lastPage_SelectionChanged(object sender, EventArgs e)
        {
            if (this.lastPage.IsSelected)
            {
                this.okButton.Visible = true;
                this.okButton.Enabled = true;
            }
        }
    }
}
