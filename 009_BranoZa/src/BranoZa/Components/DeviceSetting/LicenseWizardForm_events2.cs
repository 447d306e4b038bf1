/*
 * Runs the telephone branch. The first page generates a device key on a worker thread from an
 * Identity with a new PublishID. The second page shows that key in groups of five with the model
 * and serial. On the third page the user types the key returned by phone into seven boxes, or a
 * dash-separated key can fill them at once. The typed key is decoded with LicenseKey.Read and
 * checked against this PC's machine name; then the license file is written or removed, the cache
 * is refreshed, the temporary identity file is deleted and the wizard moves to the last page.
 */
using System;
using System.Collections;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.Utility;
using BranoZa.Components.DeviceSetting.RvwLicenseServiceReference;
using BranoZa.IdentityModel;

namespace BranoZa.Components.DeviceSetting
{
    partial class LicenseWizardForm
    {
        /// <summary>
        /// Links the telephone pages. Page 1 and page 3 have no Next: the generate button selects
        /// page 2 itself, and page 3 is finished with the activate or deactivate button.
        /// </summary>
        private void InitializeTelephonePage()
        {
            this.telephonePage1.Next = null;
            this.telephonePage1.CanGoNext = false;
            this.telephonePage1.Prev = this.topPage;
            this.telephonePage1.CanGoPrev = true;
            this.telephonePage1.CanCancel = true;

            this.telephonePage2.Next = this.telephonePage3;
            this.telephonePage2.CanGoNext = true;
            this.telephonePage2.Prev = this.telephonePage1;
            this.telephonePage2.CanGoPrev = true;
            this.telephonePage2.CanCancel = true;

            this.telephonePage3.Next = null;
            this.telephonePage3.CanGoNext = false;
            this.telephonePage3.Prev = this.telephonePage2;
            this.telephonePage3.CanGoPrev = true;
            this.telephonePage3.CanCancel = true;
        }

        /// <summary>
        /// The generate button is shown only on page 1; showing it hides Next.
        /// </summary>
        private void telephonePage1_SelectionChanged(object sender, EventArgs e)
        {
            if (this.telephonePage1.IsSelected)
            {
                keyGenerateButton.Visible = true;
                keyGenerateButton.Enabled = true;
            }
            else
            {
                keyGenerateButton.Visible = false;
                keyGenerateButton.Enabled = false;
            }
        }

        /// <summary>
        /// Locks the UI, marks the form busy and clears page 2's Tag so a key from an earlier run
        /// cannot be shown, then builds the key on a thread-pool thread.
        /// </summary>
        private void keyGenerateButton_Click(object sender, EventArgs e)
        {
            this.isBusy = true;
            this.wizard.Enabled = false;
            this.keyGenerateButton.Enabled = false;
            this.prevButton.Enabled = false;
            this.cancelButton.Enabled = false;
            this.telephonePage2.Tag = null;

            ThreadPool.QueueUserWorkItem(state =>
            {
                Identity identity = null;
                GenerateKeyObject generatekey = new GenerateKeyObject();
                string activateKey = string.Empty;

                try
                {
                    // The identity records the device's model and serial, this PC's machine name,
                    // the function, a new PublishID and the type "telephone"; IdentityKey.Create
                    // turns it into the key text to read out by phone.
                    identity = new Identity
                    {
                        ModelName = this.CombinedDeviceInfo.LastValidDeviceInfo.ModelName,
                        SerialNumber = this.CombinedDeviceInfo.LastValidDeviceInfo.SerialNumber,
                        MachineName = FingerPrint.MachineName,
                        Function = this.FunctionType,
                        PublishID = Identity.GeneratePublishID(),
                        Type = "telephone"
                    };
                    activateKey = IdentityKey.Create(identity);
                    generatekey.Key = activateKey;
                    generatekey.Model = this.CombinedDeviceInfo.ModelInfo.LongModelName;
                    generatekey.Serial = this.CombinedDeviceInfo.LastValidDeviceInfo.SerialNumber;
                }
                catch (Exception)
                {
                    identity = null;
                    activateKey = string.Empty;
                }

                System.Threading.Thread.Sleep(500);

                this.isBusy = false;

                // Page 2 is selected whether or not generation worked; page 2 itself decides
                // whether Next is allowed.
                this.Invoke(new Action<GenerateKeyObject>((GenerateKeyObject o) =>
                {
                    this.wizard.Enabled = true;
                    this.keyGenerateButton.Enabled = true;
                    this.prevButton.Enabled = true;
                    this.cancelButton.Enabled = true;
                    this.telephonePage2.Tag = o;
                    this.wizard.SelectedTab = this.telephonePage2;
                }), generatekey);
            });
        }

        /// <summary>
        /// Formats the key for reading aloud by inserting a dash after every five characters.
        /// Example with 12 characters "ABCDEFGHIJKL": the count is 2, inserts at positions 5 and 11
        /// give "ABCDE-FGHIJ-KL", and this is shown as "ABCDE - FGHIJ - KL". With 10 characters the
        /// second dash lands at the end and Trim('-') removes it. Keys of five or fewer characters
        /// are shown unchanged.
        /// </summary>
        private void telephonePage2_SelectionChanged(object sender, EventArgs e)
        {
            if (this.telephonePage2.IsSelected)
            {
                if (this.telephonePage2.Tag is GenerateKeyObject)
                {
                    var key = this.telephonePage2.Tag as GenerateKeyObject;
                    string keyd = key.Key;
                    if (!string.IsNullOrEmpty(keyd) && keyd.Length > 5)
                    {
                        int c = keyd.Length / 5;
                        for (int i = 0; i < c; i++)
                        {
                            keyd = keyd.Insert((i + 1) * 5 + i, "-");
                        }

                        keyd = keyd.Trim('-').Trim();
                        keyd = keyd.Replace("-", " - ");
                    }
                    this.generatedKeyLabel.Text = keyd;
                    // The unformatted key goes into the hidden text box.
                    this.generatedKeyTextBox.Text = key.Key;

                    this.tel2modelserialLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_ModelSerial"), key.Model, key.Serial);

                    // Next to the key-entry page is allowed only when a key was generated.
                    this.telephonePage2.CanGoNext = !string.IsNullOrEmpty(keyd);
                }
                else
                {
                    this.generatedKeyLabel.Text = string.Empty;
                    this.generatedKeyTextBox.Text = string.Empty;
                    this.telephonePage2.CanGoNext = false;

                    this.tel2modelserialLabel.Text = string.Empty;
                }
            }
            else
            {
                this.generatedKeyLabel.Text = string.Empty;
                this.generatedKeyTextBox.Text = string.Empty;

                this.tel2modelserialLabel.Text = string.Empty;

            }
        }

        /// <summary>
        /// Clears any old message, and subscribes the key boxes' handlers on entry and removes them
        /// on leaving, so they only react while this page is shown. On entry the action button
        /// matching FunctionType is shown, enabled only if all seven boxes already have text; any
        /// other FunctionType throws NotSupportedException.
        /// </summary>
        private void telephonePage3_SelectionChanged(object sender, EventArgs e)
        {
            this.telephoneMessageLabel.Text = string.Empty;
            RegisterTelActivateKeyTextBoxEvent(this.telephonePage3.IsSelected);
            if (this.telephonePage3.IsSelected)
            {
                bool check = this.CheckTelActivateKeyTextbox();
                if (this.FunctionType == FunctionType.Activate)
                {
                    this.telActivateButton.Enabled = check;
                    this.telActivateButton.Visible = true;
                    this.telDeactivateButton.Enabled = false;
                    this.telDeactivateButton.Visible = false;
                }
                else if (this.FunctionType == FunctionType.Deactivate)
                {
                    this.telActivateButton.Enabled = false;
                    this.telActivateButton.Visible = false;
                    this.telDeactivateButton.Enabled = check;
                    this.telDeactivateButton.Visible = true;
                }
                else
                {
                    throw new NotSupportedException();
                }
                telephonePage4.Tag = null;
            }
            else
            {
                this.telActivateButton.Enabled = false;
                this.telActivateButton.Visible = false;
                this.telDeactivateButton.Enabled = false;
                this.telDeactivateButton.Visible = false;
            }
        }

        /// <summary>
        /// Removal with a new delegate instance works because delegates compare equal when target
        /// and method match.
        /// </summary>
        private void RegisterTelActivateKeyTextBoxEvent(bool register)
        {
            if (register)
            {
                this.telActivateKey1TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey2TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey3TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey4TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey5TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey6TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey7TextBox.TextChanged +=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);

                this.telActivateKey1TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey2TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey3TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey4TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey5TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey6TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey7TextBox.LostFocus +=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
            }
            else
            {
                this.telActivateKey1TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey2TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey3TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey4TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey5TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey6TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);
                this.telActivateKey7TextBox.TextChanged -=
                    new EventHandler(this.telActivateKeyTextBoxTextChanged);

                this.telActivateKey1TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey2TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey3TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey4TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey5TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey6TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
                this.telActivateKey7TextBox.LostFocus -=
                    new EventHandler(this.telActivateKeyTextBoxLostFocus);
            }
        }

        /// <summary>
        /// Here both Visible and Enabled of the action button follow the check, so the button
        /// appears only once all seven boxes have text.
        /// </summary>
        private void telActivateKeyTextBoxTextChanged(object sender, EventArgs e)
        {
            var check = this.CheckTelActivateKeyTextbox();
            if (this.FunctionType == FunctionType.Activate)
            {
                this.telActivateButton.Enabled = check;
                this.telActivateButton.Visible = check;
                this.telDeactivateButton.Enabled = false;
                this.telDeactivateButton.Visible = false;
                return;
            }
            else if (this.FunctionType == FunctionType.Deactivate)
            {
                this.telActivateButton.Enabled = false;
                this.telActivateButton.Visible = false;
                this.telDeactivateButton.Enabled = check;
                this.telDeactivateButton.Visible = check;
                return;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only checks that every one of the seven boxes is non-empty; length and characters are
        /// left to LicenseKey.Read.
        /// </summary>
        private bool CheckTelActivateKeyTextbox()
        {
            bool check =
                !string.IsNullOrEmpty(this.telActivateKey1TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey2TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey3TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey4TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey5TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey6TextBox.Text) &&
                !string.IsNullOrEmpty(this.telActivateKey7TextBox.Text);
            return check;
        }

        /// <summary>
        /// Upper-cases every box when any of them loses focus; changing Text raises TextChanged,
        /// which re-runs the completeness check.
        /// </summary>
        private void telActivateKeyTextBoxLostFocus(object sender, EventArgs e)
        {
            ToUpper();
        }

        private void ToUpper()
        {
            if (!string.IsNullOrEmpty(this.telActivateKey1TextBox.Text))
            {
                this.telActivateKey1TextBox.Text = this.telActivateKey1TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey2TextBox.Text))
            {
                this.telActivateKey2TextBox.Text = this.telActivateKey2TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey3TextBox.Text))
            {
                this.telActivateKey3TextBox.Text = this.telActivateKey3TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey4TextBox.Text))
            {
                this.telActivateKey4TextBox.Text = this.telActivateKey4TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey5TextBox.Text))
            {
                this.telActivateKey5TextBox.Text = this.telActivateKey5TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey6TextBox.Text))
            {
                this.telActivateKey6TextBox.Text = this.telActivateKey6TextBox.Text.ToUpper();
            }
            if (!string.IsNullOrEmpty(this.telActivateKey7TextBox.Text))
            {
                this.telActivateKey7TextBox.Text = this.telActivateKey7TextBox.Text.ToUpper();
            }

        }

        /// <summary>
        /// Joins the seven boxes with no separator, for example "ABCDE" and "FGHIJ" as the first
        /// two give "ABCDEFGHIJ...".
        /// </summary>
        private string ActivateKey
        {
            get
            {
                return string.Format("{0}{1}{2}{3}{4}{5}{6}", this.telActivateKey1TextBox.Text,
                    this.telActivateKey2TextBox.Text,
                    this.telActivateKey3TextBox.Text,
                    this.telActivateKey4TextBox.Text,
                    this.telActivateKey5TextBox.Text,
                    this.telActivateKey6TextBox.Text,
                    this.telActivateKey7TextBox.Text);
            }
        }

        /// <summary>
        /// Both buttons go through TelephoneActivate, where FunctionType decides whether the
        /// license is written or removed.
        /// </summary>
        private void telActivateButton_Click(object sender, EventArgs e)
        {
            this.TelephoneActivate();
        }

        private void telDeactivateButton_Click(object sender, EventArgs e)
        {
            this.TelephoneActivate();
        }

        /// <summary>
        /// Runs synchronously on the UI thread. A null license gives the file read error; a
        /// machine-name mismatch gives the already-activated error; any exception gives the key
        /// read error. An empty message means success and moves to the last page.
        /// </summary>
        private void TelephoneActivate()
        {
            this.telephoneMessageLabel.Text = string.Empty;
            this.telephonePage4.Tag = null;

            string message = string.Empty;

            try
            {
                Hashtable dict = LicenseKey.Read(this.ActivateKey);
                License license = dict["License"] as License;
                if (license == null)
                {
                    message = ResourceService.GetString("LicenseWizardForm_ActivationFileReadError");
                }
                else
                {
                    // The values PickLetterOrDigit(3) takes from this PC's name and from the
                    // license's name are compared with string.Compare; only equal values proceed.
                    string machineName = FingerPrint.MachineName.PickLetterOrDigit(3);

                    if (string.Compare(machineName, license.MachineName.PickLetterOrDigit(3)) == 0)
                    {
                        // Before saving, the license is stamped with this device's model and
                        // serial and this PC's CPU ID, MAC address and machine name.
                        license.ModelName = this.CombinedDeviceInfo.LastValidDeviceInfo.ModelName;
                        license.SerialNumber = this.CombinedDeviceInfo.LastValidDeviceInfo.SerialNumber;
                        license.CpuId = FingerPrint.CpuID;
                        license.MacAddress = FingerPrint.MacAddress;
                        license.MachineName = FingerPrint.MachineName;
                        if (System.IO.File.Exists(LicenseFilePath))
                        {
                            System.IO.File.Delete(LicenseFilePath);
                        }
                        string licensedir = System.IO.Path.GetDirectoryName(LicenseFilePath);
                        if (this.FunctionType == FunctionType.Activate)
                        {
                            if (!System.IO.Directory.Exists(licensedir))
                            {
                                System.IO.Directory.CreateDirectory(licensedir);
                            }
                            LicenseFile.Write(LicenseFilePath, license);
                        }
                        else
                        {
                            if (System.IO.Directory.Exists(licensedir))
                            {
                                string[] items = System.IO.Directory.GetFiles(licensedir);
                                if (items == null || items.Length == 0)
                                {
                                    System.IO.Directory.Delete(licensedir);
                                }
                            }
                        }
                        // The cache is replaced with this license for both functions.
                        this.CombinedDeviceInfo.ClearLicenseCache();
                        this.CombinedDeviceInfo.SetLicenseCache(license);

                        // Deleting the temporary identity file means the offline import radio will
                        // be disabled on the next load.
                        string identityfile = CombinedDeviceInfo.GetTempIdFilePath();
                        if (System.IO.File.Exists(identityfile))
                        {
                            System.IO.File.Delete(identityfile);
                        }

                        // The Tag carries the license to telephonePage4.
                        this.telephonePage4.Tag = license;
                    }
                    else
                    {
                        message = ResourceService.GetString("LicenseWizardForm_AlreadActivatedError");
                    }
                }
            }
            catch (Exception)
            {
                message = ResourceService.GetString("LicenseWizardForm_ActivationKeyReadError");
            }

            // On success the activate button is hidden, which brings Next back, and the wizard
            // moves to the last page.
            if (string.IsNullOrEmpty(message))
            {
                this.telActivateButton.Visible = false;
                this.wizard.SelectedTab = this.lastPage;
            }
            else
            {
                this.telephoneMessageLabel.Text = message;
            }
        }

        /// <summary>
        /// Works like offlinePage5_SelectionChanged: it has no IsSelected check, enables Fin, and
        /// shows the package and up to five options from the license in the Tag when activating, or
        /// the deactivation message otherwise.
        /// </summary>
        private void telephonePage4_SelectionChanged(object sender, EventArgs e)
        {
            this.telephonePage4.CanCancel = false;
            this.telephonePage4.CanGoNext = false;
            this.okButton.Visible = true;
            this.okButton.Enabled = true;
            License license = this.telephonePage4.Tag as License;
            if (this.FunctionType == FunctionType.Activate)
            {
                this.telephonePackageLabel.Visible = true;
                this.telephoneOptionLabel.Visible = true;
                this.telephone4Label.Text = ResourceService.GetString("DeviceSettingForm_LicensePage_ActivateSuccess");
                this.telephonePackage.Text = Extensions.LocalizedPackageName(license.PackageName);

                if (license.Options != null && license.Options.Length > 0)
                {

                    Label[] lables = new[] { this.telephoneOption1, this.telephoneOption2, this.telephoneOption3, this.telephoneOption4, this.telephoneOption5 };
                    for (int i = 0; i < license.Options.Length; i++)
                    {
                        lables[i].Text = Extensions.LocalizedOption(license.Options[i]);
                    }
                }
            }
            else if (this.FunctionType == FunctionType.Deactivate)
            {
                this.telephone4Label.Text = ResourceService.GetString("DeviceSettingForm_LicensePage_DeactivateSuccess1");
                this.telephonePackageLabel.Visible = false;
                this.telephoneOptionLabel.Visible = false;
            }
        }

        /// <summary>
        /// The hidden box accepts a whole key: text that splits on '-' into exactly seven parts
        /// fills the seven boxes in order, and any other count is ignored. The parts keep any
        /// spaces, so "ABCDE - FGHIJ" would put "ABCDE " into the first box.
        /// </summary>
        private void telActivateKeyTextBox_TextChanged(object sender, EventArgs e)
        {
            string text = this.telActivateKeyTextBox.Text;
            if (!string.IsNullOrEmpty(text))
            {
                string[] items = text.Split(new char[] { '-' });
                if (items != null && items.Length == 7)
                {
                    this.telActivateKey1TextBox.Text = items[0];
                    this.telActivateKey2TextBox.Text = items[1];
                    this.telActivateKey3TextBox.Text = items[2];
                    this.telActivateKey4TextBox.Text = items[3];
                    this.telActivateKey5TextBox.Text = items[4];
                    this.telActivateKey6TextBox.Text = items[5];
                    this.telActivateKey7TextBox.Text = items[6];
                }
            }
        }
    }
}
