using BranoZa.Common.ServerResources;
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.Update.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using DataGridView = BranoZa.Components.CommonUI.DataGridView;

namespace BranoZa.Components.Update
{
    /// <summary>
    /// The update panel: lists the programs of the update list that are installed here and the
    /// firmware of the registered devices of the listed models, each with its installed and latest
    /// version (newer ones marked), and runs a row's updater on Update. "Update latest
    /// information" downloads the list again (UpdateLatestInfoManager.IInvokable).
    /// </summary>
    public class UpdatePanel : DeviceContentPanel, UpdateLatestInfoManager.IInvokable
    {
        private readonly DataGridView deviceView;
        private readonly TextBox releaseNoteTextBox;
        private readonly Button updateButton;
        private readonly NoDeviceItemLinkLabel noResourceMessageLinkLabel;
        private readonly UpdateResourceList updateResourceList = new UpdateResourceList();
        private readonly UpdateResourceHelper updateResourceHelper = new UpdateResourceHelper();
        private readonly HashSet<DataGridViewRow> newerRows = new HashSet<DataGridViewRow>();
        private static readonly System.Drawing.Image NoMark = new System.Drawing.Bitmap(1, 1);

        public UpdatePanel()
        {
            this.deviceView = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = System.Drawing.SystemColors.Window,
            };
            // The grid paints no selection background (a focus frame instead), so selected text stays dark.
            this.deviceView.DefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.deviceView.Columns.Add("Name", "");
            this.deviceView.Columns.Add("CurrentVersion", "");
            this.deviceView.Columns.Add("LatestVersion", "");
            this.deviceView.Columns.Add(new DataGridViewImageColumn { Name = "UpdateMark", HeaderText = "" });
            this.deviceView.SelectionChanged += this.deviceView_SelectionChanged;

            this.releaseNoteTextBox = new TextBox { Dock = DockStyle.Bottom, Height = 120, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            this.updateButton = new Button { Dock = DockStyle.Bottom, Image = Resources.UpdatePanel_ExecuteUpdate, ImageAlign = System.Drawing.ContentAlignment.MiddleLeft, Enabled = false };
            this.updateButton.Click += this.updateButton_Click;

            this.Controls.Add(this.deviceView);
            this.Controls.Add(this.updateButton);
            this.Controls.Add(this.releaseNoteTextBox);

            this.noResourceMessageLinkLabel = new NoDeviceItemLinkLabel(this.deviceView) { Visible = false };
            this.DataGridViewRowTags = new Dictionary<DataGridViewRow, object>();
            this.updateResourceList.Loaded += this.updateResourceList_Loaded;
            this.Localize();
            // The list comes in on another thread and is shown through Invoke, also while the
            // panel has never been shown (a hidden control gets no handle of its own).
            this.CreateControl();
        }

        #region Properties the component sets

        public UpdatePanelController PanelController { get; set; }

        private UpdatePanelStatus panelStatus;
        public UpdatePanelStatus PanelStatus
        {
            get { return this.panelStatus; }
            set
            {
                this.panelStatus = value;
                this.deviceView.SetDataGridViewStatus(value.DeviceViewStatus);
            }
        }

        public string ApplicationDataPath { get; set; }
        public InstallationAssistant InstallationAssistant { get; set; }
        public ServerResource ServerResource { get; set; }
        public DeviceSeriesDirectory DeviceSeriesDirectory { get; set; }
        public Action ClearKeepLoggedIn { get; set; }
        public Action<bool> SetMenuOperationEnableHandler { get; set; }
        public LanguageSettings LanguageSettings { get; set; }

        /// <summary>The "register a device" link shown over the list while no device is registered.</summary>
        public LinkLabel NoResourceMessageLinkLabel
        {
            get { return this.noResourceMessageLinkLabel; }
        }

        #endregion

        /// <summary>What each row stands for: an ExecutableResource, or the CombinedDeviceInfo of a firmware row.</summary>
        public Dictionary<DataGridViewRow, object> DataGridViewRowTags { get; private set; }

        public string UpdateResourceInfoXmlFileUrl
        {
            get { return this.ServerResource.ResourceUpdater.UpdateResourceInfo.ServerUrl; }
        }

        public string UpdateResourceInfoXmlFilePath
        {
            get { return Path.Combine(Path.Combine(this.ApplicationDataPath, "ResourceUpdater"), "UpdateResourceInfo.xml"); }
        }

        /// <summary>The list's entry of a row: the resource itself, or the firmware entry of the device's model.</summary>
        public UpdateResource GetUpdateResource(DataGridViewRow row)
        {
            var info = row.Tag as CombinedDeviceInfo;
            if (info != null)
            {
                return this.updateResourceList.FindByMibModelName(info.LastValidDeviceInfo.ModelName);
            }
            return row.Tag as UpdateResource;
        }

        /// <summary>True when the list has a newer firmware for the device's model.</summary>
        public bool IsDeviceUpdatable(CombinedDeviceInfo info)
        {
            UpdateResource resource = this.updateResourceList.FindByMibModelName(info.LastValidDeviceInfo.ModelName);
            return resource != null && IsNewer(info.LastValidDeviceInfo.FirmwareVersion, resource.LatestVersion);
        }

        public bool IsManagedByThisPC(CombinedDeviceInfo info)
        {
            return RemoteInfoManager.IsManagedByThisPC(info, this.InstallationAssistant.InstallationId);
        }

        internal void UpdateStatusInternal(ContentStatus status, string contentId)
        {
            this.UpdateStatus(status, contentId);
        }

        public override void Localize()
        {
            this.Text = ResourceService.GetString("UpdatePanel_Title");
            this.deviceView.Columns[0].HeaderText = ResourceService.GetString("UpdatePanel_Column_Name");
            this.deviceView.Columns[1].HeaderText = ResourceService.GetString("UpdatePanel_Column_CurrentVersion");
            this.deviceView.Columns[2].HeaderText = ResourceService.GetString("UpdatePanel_Column_LatestVersion");
            this.updateButton.Text = ResourceService.GetString("UpdatePanel_Update");
            base.Localize();
        }

        public override void OnClosing(CancelEventArgs e)
        {
            this.PanelStatus.DeviceViewStatus = this.deviceView.GetDataGridViewStatus();
            base.OnClosing(e);
        }

        /// <summary>Stop in the status strip: the running downloads are cancelled.</summary>
        public override void OperationCancelRequested()
        {
            this.PanelController.CancelResourceDownload();
        }

        public void RemoteInfoManager_RemoteInfoChanged(object sender, RemoteInfoChangedEventArgs e)
        {
            this.BeginInvoke(new Action(this.ShowUpdateResourceList));
        }

        /// <summary>Lists the update list kept from the last download, when there is one.</summary>
        public void LoadKeptUpdateResourceInfo()
        {
            UpdateResource.CurrentCulture = this.LanguageSettings.CultureInfo;
            this.PanelController.LoadUpdateResourceInfoXml(this.updateResourceList);
        }

        #region UpdateLatestInfoManager.IInvokable

        public UpdateLatestInfoManager.PermitType PermitType
        {
            get { return UpdateLatestInfoManager.PermitType.None; }
        }

        /// <summary>Downloads the update list (the rows are rebuilt once it is loaded) and the rows' release notes.</summary>
        public void OnUpdateLatestInformation()
        {
            UpdateResource.CurrentCulture = this.LanguageSettings.CultureInfo;
            Directory.CreateDirectory(Path.GetDirectoryName(this.UpdateResourceInfoXmlFilePath));
            try
            {
                this.PanelController.DownloadUpdateResourceInfoAndLoad(this.updateResourceList);
            }
            catch (Exception ex)
            {
                // The server is not reached: the list stays as it was.
                System.Diagnostics.Trace.WriteLine("UpdatePanel: " + ex.Message);
                return;
            }
            Uri folder = new Uri(this.ServerResource.ResourceUpdater.UpdaterModuleFolder + "/");
            foreach (DataGridViewRow row in this.DataGridViewRowTags.Keys.ToArray())
            {
                UpdateResource resource = this.GetUpdateResource(row);
                if (string.IsNullOrEmpty(resource.CurrentUpdateInfoFilePath)) continue;
                try
                {
                    using (ResourceDownloader downloader = this.PanelController.CreateResourceDownloader())
                    {
                        downloader.DownloadReleaseNote(resource, folder, this.ReleaseNoteFilePath(row, resource));
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("UpdatePanel: " + ex.Message);
                }
            }
            this.Invoke(new Action(this.ShowSelection));
        }

        public void OnUpdateLatestInformationCanceling()
        {
        }

        public void OnUpdateLatestInformationCanceled()
        {
        }

        #endregion

        private void updateResourceList_Loaded(object sender, EventArgs e)
        {
            this.Invoke(new Action(this.ShowUpdateResourceList));
        }

        /// <summary>
        /// One row per installed program of the list (as UpdateResourceHelper selects them) and one
        /// per registered device whose model the list names.
        /// </summary>
        private void ShowUpdateResourceList()
        {
            var devices = (CombinedDeviceInfoList)this.CombinedDeviceInfoList;
            this.deviceView.Rows.Clear();
            this.DataGridViewRowTags.Clear();
            this.newerRows.Clear();

            foreach (ExecutableResource resource in this.updateResourceHelper.SelectInstalledResource(devices, this.updateResourceList))
            {
                var device = resource as DeviceResource;
                string current = device != null ? device.CurrentVersion : this.GetInstalledVersion(resource);
                this.AddRow(resource.ResourceName, current, resource.LatestVersion, resource);
            }
            foreach (CombinedDeviceInfo info in devices)
            {
                UpdateResource resource = this.updateResourceList.FindByMibModelName(info.LastValidDeviceInfo.ModelName);
                if (resource != null)
                {
                    this.AddRow(info.NickName, info.LastValidDeviceInfo.FirmwareVersion, resource.LatestVersion, info);
                }
            }
            // Nothing to list and no device: the link that registers one, on the first line.
            this.noResourceMessageLinkLabel.Bounds = new System.Drawing.Rectangle(0, this.deviceView.ColumnHeadersHeight, this.deviceView.Width, this.deviceView.RowTemplate.Height);
            this.noResourceMessageLinkLabel.Visible = devices.Count == 0 && this.deviceView.Rows.Count == 0;
            this.ShowSelection();
        }

        private string GetInstalledVersion(ExecutableResource resource)
        {
            foreach (ExecutableResource.LatestFileInfo info in resource.LatestFileInfos)
            {
                string path = info.AbsoluteInstallPath;
                if (path != "")
                {
                    return this.updateResourceHelper.GetFileVersion(path, info.Type);
                }
            }
            return "";
        }

        private void AddRow(string name, string current, string latest, object tag)
        {
            bool newer = IsNewer(current, latest);
            int index = this.deviceView.Rows.Add(name, UpdateResourceHelper.ToDisplayVersionString(current),
                UpdateResourceHelper.ToDisplayVersionString(latest), newer ? Resources.UpdateMark : NoMark);
            DataGridViewRow row = this.deviceView.Rows[index];
            row.Tag = tag;
            this.DataGridViewRowTags[row] = tag;
            if (newer) this.newerRows.Add(row);
        }

        private static bool IsNewer(string current, string latest)
        {
            try
            {
                return new Version(current) < new Version(latest);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string ReleaseNoteFilePath(DataGridViewRow row, UpdateResource resource)
        {
            string folder = this.PanelController.GetResourceDownloadFolderPath(row.Tag);
            return Path.Combine(folder, Path.GetFileName(resource.CurrentUpdateInfoFilePath));
        }

        private void deviceView_SelectionChanged(object sender, EventArgs e)
        {
            this.ShowSelection();
        }

        /// <summary>Shows the selected row's release note and enables Update for a newer version.</summary>
        private void ShowSelection()
        {
            DataGridViewRow row = this.deviceView.CurrentRow;
            UpdateResource resource = row == null ? null : this.GetUpdateResource(row);
            this.updateButton.Enabled = resource != null && this.newerRows.Contains(row);
            string file = resource == null || string.IsNullOrEmpty(resource.CurrentUpdateInfoFilePath) ? null : this.ReleaseNoteFilePath(row, resource);
            this.releaseNoteTextBox.Text = file != null && File.Exists(file) ? File.ReadAllText(file) : "";
        }

        /// <summary>
        /// Downloads the row's updater (progress and Stop through the status) and runs it with the
        /// arguments the controller makes; an update that makes the updater start this program
        /// again asks first and exits the program once the updater runs.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = this.deviceView.CurrentRow;
            UpdateResource resource = this.GetUpdateResource(row);
            bool needAppExit;
            string args = this.PanelController.MakeCommandLineArgs(row, resource, out needAppExit);
            if (needAppExit && this.PanelController.ConfirmAppExitOK() != DialogResult.OK)
            {
                return;
            }

            var updater = new ResourceUpdater
            {
                CreateResourceDownloader = this.PanelController.CreateResourceDownloader,
                UpdateResource = resource,
                AttachedObject = row.Tag,
                // An update that exits this program does not wait for the updater to end.
                SynchronizeObject = needAppExit ? null : this,
            };
            updater.DownloadProgressChanged += (s, ev) => this.PanelController.NotifyUpdaterDownloadingStatus(updater, ev.ProgressPercentage);
            updater.DownloadFileCompleted += (s, ev) => this.PanelController.NotifyDownloadingStatus(updater);
            updater.UpdaterStarted += (s, ev) =>
            {
                this.PanelController.NotifyUpdaterRunningStatus(updater);
                if (needAppExit)
                {
                    this.BeginInvoke(this.PanelController.ApplicationExit);
                }
            };
            Action ended = () =>
            {
                this.PanelController.RemoveWorkingResourceUpdater(updater);
                this.PanelController.NotifyUpdaterIdleStatus(updater);
                this.SetMenuOperationEnableHandler?.Invoke(true);
                this.ShowSelection();
            };
            updater.UpdateIsEnd += (s, ev) => ended();
            // Without a SynchronizeObject no UpdateIsEnd comes; an updater that did not start gives the program back.
            updater.UpdaterProcessStartCanceled += (s, ev) =>
            {
                if (needAppExit)
                {
                    this.BeginInvoke(ended);
                }
            };

            this.updateButton.Enabled = false;
            this.SetMenuOperationEnableHandler?.Invoke(false);
            this.PanelController.AddDeleteFileAtStartUp(row);
            this.PanelController.AddWorkingResourceUpdater(updater);
            string folder = this.ServerResource.ResourceUpdater.UpdaterModuleFolder + "/";
            updater.StartUpdate(this.PanelController.GetResourceDownloadFolderPath(row.Tag),
                new Uri(new Uri(folder), resource.UpdaterFilePath.Replace("\\", "/")).AbsoluteUri,
                new Uri(new Uri(folder), resource.CurrentUpdateInfoFilePath).AbsoluteUri, args);
        }
    }
}
