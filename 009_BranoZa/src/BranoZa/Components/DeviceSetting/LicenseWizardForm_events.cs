/*
 * Runs the offline branch. The user either exports a request file into a chosen folder or imports
 * a response file. Export runs on a worker thread, calls the owner-supplied
 * OutputRequestActivationFile, and stores the returned Identity in a temporary identity file.
 * Import decodes the chosen file, checks its PublishID against that temporary identity and its
 * machine, model and serial against this PC and device, then writes or removes the license file
 * and refreshes the license cache. The temporary identity file links the two steps: the import
 * radio is enabled only when it exists, and a successful import deletes it.
 */
using System;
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
        /// Supplied by the owner and called on a worker thread with the device info, the function,
        /// the PublishID of an earlier request (or null) and the target file path. The Identity it
        /// returns is written to the temporary identity file.
        /// </summary>
        internal Func<CombinedDeviceInfo, FunctionType, string, string, Identity> OutputRequestActivationFile { get; set; }

        /// <summary>
        /// Links the offline pages. offlinePage2 and offlinePage4 have no Next because the export
        /// and import buttons select the following page themselves. offlinePage3.Prev points to
        /// offlinePage1, so going back from the information page returns to the choice rather than
        /// the export page.
        /// </summary>
        private void InitializeOfflinePage()
        {
            this.offlinePage1.Prev = this.topPage;
            this.offlinePage1.CanGoPrev = true;

            this.offlinePage2.Next = null;
            this.offlinePage2.CanGoNext = false;
            this.offlinePage2.Prev = this.offlinePage1;
            this.offlinePage2.CanGoPrev = true;

            this.offlinePage3.Prev = this.offlinePage1;
            this.offlinePage3.CanGoPrev = true;
            this.offlinePage3.Next = this.offlinePage4;
            this.offlinePage3.CanGoNext = true;


            this.offlinePage4.Next = null;
            this.offlinePage4.CanGoNext = false;
            this.offlinePage4.Prev = this.offlinePage3;
            this.offlinePage4.CanGoPrev = true;

            // Import is only offered after an earlier export has left a temporary identity file on
            // disk.
            string tempidpath = CombinedDeviceInfo.GetTempIdFilePath();
            this.importRadioButton.Enabled = System.IO.File.Exists(tempidpath);
            this.importDescriptionLabel.Enabled = System.IO.File.Exists(tempidpath);
            // Each load starts with export chosen.
            this.exportRadioButton.Checked = true;
            // The desktop is the default export folder; this assignment also runs
            // exportFilepathTextBox_TextChanged.
            var folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            this.exportFilepathTextBox.Text = folderpath;
        }

        /// <summary>
        /// The forward target is chosen again on entry from whichever radio is checked; the radio
        /// handlers keep it current while the page stays open.
        /// </summary>
        private void offlinePage1_SelectionChanged(object sender, EventArgs e)
        {
            if (this.offlinePage1.IsSelected)
            {
                this.offlinePage1.CanGoNext = true;
                this.offlinePage1.CanGoPrev = true;

                if (this.exportRadioButton.Checked)
                {
                    this.offlinePage1.Next = offlinePage2;
                }
                else
                {
                    this.offlinePage1.Next = offlinePage4;
                }
            }
        }

        /// <summary>
        /// On entry the export button is shown but enabled only if the folder in the text box
        /// exists. On leaving it is hidden, which brings Next back through OnButtonVisibleChanged.
        /// </summary>
        private void offlinePage2_SelectionChanged(object sender, EventArgs e)
        {
            if (this.offlinePage2.IsSelected)
            {
                this.exportMessageLabel.Text = string.Empty;
                this.exportButton.Visible = true;
                this.exportButton.Enabled = System.IO.Directory.Exists(this.exportFilepathTextBox.Text);
            }
            else
            {
                this.exportButton.Enabled = false;
                this.exportButton.Visible = false;
            }
        }

        /// <summary>
        /// Clearing the Tag on entry keeps a license from an earlier import from being shown as
        /// this import's result.
        /// </summary>
        private void offlinePage4_SelectionChanged(object sender, EventArgs e)
        {
            if (this.offlinePage4.IsSelected)
            {
                this.offlinePage5.Tag = null;
                this.importMessageLabel.Text = string.Empty;
                this.importButton.Visible = true;
                this.importButton.Enabled = System.IO.File.Exists(this.importFilePathTextBox.Text);
            }
            else
            {
                this.importButton.Enabled = false;
                this.importButton.Visible = false;
            }
        }

        /// <summary>
        /// There is no IsSelected check, so this runs both when the page is entered and when it is
        /// left. Fin is enabled and Cancel and Next are disabled in both cases.
        /// </summary>
        private void offlinePage5_SelectionChanged(object sender, EventArgs e)
        {
            this.offlinePage5.CanCancel = false;
            this.offlinePage5.CanGoNext = false;

            this.onlinePage2.CanCancel = false;

            this.okButton.Visible = true;
            this.okButton.Enabled = true;

            if (this.FunctionType == FunctionType.Activate)
            {
                // The license that importButton_Click stored in this page's Tag.
                License license = this.offlinePage5.Tag as License;

                this.offlinePakageLabel.Visible = true;
                this.offlineOptionLabel.Visible = true;

                this.offlinePage5Label.Text = ResourceService.GetString("DeviceSettingForm_LicensePage_ActivateSuccess");
                this.offlinePakage.Text = Extensions.LocalizedPackageName(license.PackageName);

                if (license.Options != null && license.Options.Length > 0)
                {

                    // Options map by index onto these five labels: option 0 goes to
                    // offlineOption1, and so on.
                    Label[] lables = new[] { this.offlineOption1, this.offlineOption2, this.offlineOption3, this.offlineOption4, this.offlineOption5 };
                    for (int i = 0; i < license.Options.Length; i++)
                    {
                        lables[i].Text = Extensions.LocalizedOption(license.Options[i]);
                    }
                }
            }
            else if (this.FunctionType == FunctionType.Deactivate)
            {
                this.offlinePage5Label.Text = ResourceService.GetString("DeviceSettingForm_LicensePage_DeactivateSuccess1");
                this.offlinePakageLabel.Visible = false;
                this.offlineOptionLabel.Visible = false;
            }
        }

        /// <summary>
        /// The import button is enabled only while offlinePage4 is shown and the typed path is an
        /// existing file.
        /// </summary>
        private void importFilePathTextBox_TextChanged(object sender, EventArgs e)
        {
            this.importButton.Enabled = this.offlinePage4.IsSelected && System.IO.File.Exists(this.importFilePathTextBox.Text);
        }

        /// <summary>
        /// Runs synchronously on the UI thread. Any message set along the way means failure and
        /// stays on the page; an empty message means success and moves to lastPage.
        /// </summary>
        private void importButton_Click(object sender, EventArgs e)
        {
            this.importMessageLabel.Text = string.Empty;
            this.offlinePage5.Tag = null;

            string path = this.importFilePathTextBox.Text;

            string message = string.Empty;

            try
            {
                byte[] data = System.IO.File.ReadAllBytes(path);
                // The decoded file is read by key for its PublishID, Type and License. Any
                // exception here or later, including a failed read or decode, ends in the generic
                // file read error.
                var dict = LicenseFile.Disclose(data);
                string publishId = dict["PublishID"] as string;
                string type = dict["Type"] as string;
                License license = dict["License"] as License;

                string identityfile = CombinedDeviceInfo.GetTempIdFilePath();
                var identities = IdentityFile.OpenRead(identityfile);
                // The PublishID check runs only when the temporary identity file yields exactly
                // one identity and the response carries a PublishID. A mismatch discards the
                // license, so the user sees the same error as for an unreadable file.
                if (identities != null && identities.Length == 1)
                {
                    var identity = identities[0];
                    if (publishId != null)
                    {
                        if (publishId != identity.PublishID)
                        {
                            license = null;
                        }
                    }
                }
                if (license == null)
                {
                    message = ResourceService.GetString("LicenseWizardForm_LicenseFileReadError1");
                }
                else
                {
                    string cpuId = license.CpuId;
                    string macAddress = license.MacAddress;
                    string machineName = license.MachineName;
                    // The license's recorded CPU ID, MAC address and machine name are passed to
                    // FingerPrint.IdentifyMachine; a false result gives the already-activated
                    // error.
                    if (FingerPrint.IdentifyMachine(cpuId, macAddress, machineName))
                    {
                        string model = license.ModelName;
                        string serial = license.SerialNumber;
                        // The response must name the same model and serial as the last valid
                        // device info; otherwise the error message shows the current device's
                        // model and serial.
                        if (CombinedDeviceInfo.LastValidDeviceInfo.ModelName != model ||
                            CombinedDeviceInfo.LastValidDeviceInfo.SerialNumber != serial)
                        {
                            message = string.Format(ResourceService.GetString("LicenseWizardForm_LicenseFileReadError2"), CombinedDeviceInfo.LastValidDeviceInfo.ModelName, CombinedDeviceInfo.LastValidDeviceInfo.SerialNumber);
                        }
                        else
                        {
                            // The old license file is removed for both functions. Activation then
                            // writes the new one, creating the directory if needed, while
                            // deactivation removes the directory only if nothing else is left in
                            // it.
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
                            // The request/response exchange is finished, so the temporary identity
                            // is removed; on the next load the import radio will be disabled.
                            if (System.IO.File.Exists(identityfile))
                            {
                                System.IO.File.Delete(identityfile);
                            }

                            // The cache is replaced with the imported license for both functions,
                            // so later status reads use it.
                            CombinedDeviceInfo.ClearLicenseCache();
                            CombinedDeviceInfo.SetLicenseCache(license);
                            // The Tags pass the license to the result pages.
                            this.offlinePage5.Tag = license;
                            this.lastPage.Tag = license;
                        }
                    }
                    else
                    {
                        message = ResourceService.GetString("LicenseWizardForm_AlreadActivatedError");
                    }
                }
            }
            catch (Exception)
            {
                message = ResourceService.GetString("LicenseWizardForm_LicenseFileReadError1");
            }

            // On success the import button is hidden, which brings Next back, before moving to the
            // last page.
            if (string.IsNullOrEmpty(message))
            {
                this.importButton.Enabled = false;
                this.importButton.Visible = false;
                this.wizard.SelectedTab = this.lastPage;
            }
            else
            {
                this.importMessageLabel.Text = message;
            }
        }

        /// <summary>
        /// Disables the wizard, Previous, Export and Cancel and sets isBusy, then builds the
        /// request on a thread-pool thread. The target path is passed as the work item's state.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            this.exportMessageLabel.Text = string.Empty;

            this.isBusy = true;
            this.wizard.Enabled = false;
            this.prevButton.Enabled = false;
            this.exportButton.Enabled = false;
            this.cancelButton.Enabled = false;


            // The file name is the device's default export name plus ".lrq", placed in the chosen
            // folder.
            string filename = CombinedDeviceInfo.GetDefaultExportFilename("LicenseRequest") + ".lrq";
            string path = System.IO.Path.Combine(this.exportFilepathTextBox.Text, filename);
            bool fileExisted = System.IO.File.Exists(path);

            ThreadPool.QueueUserWorkItem(state =>
            {
                string p = state as string;
                Thread.Sleep(300);
                bool result = true;
                string msg = string.Empty;

                try
                {
                    Thread.Sleep(1000);
                    string publishId = null;
                    string identityFilepath = CombinedDeviceInfo.GetTempIdFilePath();
                    // If an earlier request left exactly one readable identity, its PublishID is
                    // passed on to OutputRequestActivationFile; any read failure just passes null.
                    if (System.IO.File.Exists(identityFilepath))
                    {
                        try
                        {
                            var identities = IdentityFile.OpenRead(identityFilepath);
                            if (identities != null && identities.Length == 1)
                            {
                                var oldidentity = identities[0];
                                publishId = oldidentity.PublishID;
                            }
                        }
                        catch (Exception)
                        {
                            publishId = null;
                        }
                    }

                    Identity identity = this.OutputRequestActivationFile(CombinedDeviceInfo, this.FunctionType, publishId, p);
                    // The returned identity overwrites the temporary identity file; importing the
                    // response later checks against its PublishID.
                    IdentityFile.Write(identityFilepath, new[] { identity });
                    // For deactivation, the local license is removed as soon as the request is
                    // exported, not when the response is imported. The directory goes only if it
                    // is empty, and the cached license object is marked "Inactive".
                    if (this.FunctionType == FunctionType.Deactivate)
                    {
                        if (System.IO.File.Exists(LicenseFilePath))
                        {
                            System.IO.File.Delete(LicenseFilePath);
                        }

                        string licensedir = System.IO.Path.GetDirectoryName(LicenseFilePath);

                        if (System.IO.Directory.Exists(licensedir))
                        {
                            string[] items = System.IO.Directory.GetFiles(licensedir);
                            if (items == null || items.Length == 0)
                            {
                                System.IO.Directory.Delete(licensedir);
                            }
                        }
                        License license = CombinedDeviceInfo.GetLicense();

                        if (license != null)
                        {
                            license.Status = "Inactive";
                        }
                    }
                }
                catch (Exception ex)
                {
                    result = false;
                    msg = ex.Message;
                }

                // isBusy is cleared on the worker thread before the UI is updated, so closing is
                // already allowed while Invoke waits for the UI thread.
                isBusy = false;

                // Invoke runs this on the UI thread. Controls are re-enabled in both cases. On
                // success the export button is hidden and the information page opens; on failure
                // the error stays on the export page.
                this.Invoke(new Action<bool, string>((b, m) =>
                {
                    this.wizard.Enabled = true;
                    this.prevButton.Enabled = true;
                    this.exportButton.Enabled = true;
                    this.cancelButton.Enabled = true;

                    if (b)
                    {
                        this.exportButton.Visible = false;
                        this.exportButton.Enabled = false;
                        this.wizard.SelectedTab = this.offlinePage3;
                    }
                    else
                    {
                        this.exportMessageLabel.Text = ResourceService.GetString("LicenseWizardForm_ExportError") + m; ;
                    }
                }), result, msg);

            }, path);
        }

        /// <summary>
        /// While the export page is shown, the export button is visible only when the typed folder
        /// exists; hiding it brings Next back through OnButtonVisibleChanged.
        /// </summary>
        private void exportFilepathTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this.offlinePage2.IsSelected)
            {
                this.exportButton.Visible = System.IO.Directory.Exists(this.exportFilepathTextBox.Text);
            }
            else
            {
                this.exportButton.Visible = false;
            }
        }

        /// <summary>
        /// Export path: page 1 leads to the export page, and Previous from the import page returns
        /// through the information page.
        /// </summary>
        private void exportRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.exportRadioButton.Checked)
            {
                this.offlinePage1.Next = this.offlinePage2;
                this.offlinePage4.Prev = this.offlinePage3;
            }
        }

        /// <summary>
        /// Import path: page 1 leads straight to the import page, and Previous from it returns to
        /// page 1.
        /// </summary>
        private void importRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.importRadioButton.Checked)
            {
                this.offlinePage1.Next = this.offlinePage4;
                this.offlinePage4.Prev = this.offlinePage1;
            }
        }

        /// <summary>
        /// The folder dialog starts at the folder Extensions.GetFileName derives from the text box
        /// if that exists, otherwise at the desktop. The text is only replaced when the user
        /// confirms.
        /// </summary>
        private void exportFilePathBrowseButton_Click(object sender, EventArgs e)
        {
            // fbd to set the default output directory...
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            fbd.Description = ResourceService.GetString("LicenseWizardForm_ExportDlg_Title");

            string folderName = Extensions.GetFileName(this.exportFilepathTextBox.Text);
            if (!System.IO.Directory.Exists(folderName))
            {
                folderName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            fbd.SelectedPath = folderName;

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                this.exportFilepathTextBox.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Selecting a file sets the text box, whose TextChanged handler then decides whether
        /// import is enabled.
        /// </summary>
        private void importFilePathBrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.RestoreDirectory = true;
            ofd.Multiselect = false;
            ofd.Title = ResourceService.GetString("LicenseWizardForm_ImportDlg_Title");
            ofd.Filter = ResourceService.GetString("LicenseWizardForm_ImportDlg_Filter");
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.importFilePathTextBox.Text = ofd.FileName;
            }
        }
    }
}
