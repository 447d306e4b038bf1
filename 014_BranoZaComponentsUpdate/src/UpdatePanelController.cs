/*
 * Carries out the update panel's work. It downloads and loads the update-resource XML, decides
 * whether the device-update row is shown, chooses download folders, builds the resource updater's
 * command line and forwards updater progress to the panel's status display. Most inputs are read
 * back from the panel given to the constructor. Edition, DeviceSeriesDirectory and the two
 * delegates are set afterwards by the component that creates it. Files to remove later are queued
 * in the panel status's DeleteFileListAtStartUp and removed by DeleteFileAllAtStartUp. Running
 * updaters are tracked in WorkingResourceUpdaters, so CancelResourceDownload can cancel them
 * together.
 */
using BranoZa.Common;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.DeviceSetting;
using Jaltavel.Device;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Update
{
    public class UpdatePanelController
    {
        protected readonly UpdatePanel UpdatePanel;
        protected TraceSource Tracer;

        /// <summary>
        /// Updaters currently in progress: they are added and removed through the internal methods
        /// below and emptied by CancelResourceDownload.
        /// </summary>
        internal List<ResourceUpdater> WorkingResourceUpdaters;

        public UpdatePanelController(UpdatePanel panel)
        {
            // The source is created with SourceLevels.Off, so Tracer.TraceInformation writes
            // nothing unless the switch level is raised through configuration.
            this.Tracer = new TraceSource(this.GetType().Name, SourceLevels.Off);
            this.Tracer.TraceInformation("TRACE有効状態");
            this.WorkingResourceUpdaters = new List<ResourceUpdater>();
            this.UpdatePanel = panel;
        }

        /// <summary>
        /// Both delegates may be null; AddDeleteFileAtStartUp checks SaveContentPanelSettings
        /// before calling it.
        /// </summary>
        public System.Action SaveContentPanelSettings;
        public System.Action ApplicationExit;

        #region プロパティ
        public BranoZaEdition Edition { get; set; }
        public DeviceSeriesDirectory DeviceSeriesDirectory { get; set; }

        #endregion

        protected string UpdateResourceInfoXmlFileUrl
        {
            get { return this.UpdatePanel.UpdateResourceInfoXmlFileUrl; }
        }

        protected string UpdateResourceInfoXmlFilePath
        {
            get { return this.UpdatePanel.UpdateResourceInfoXmlFilePath; }
        }
        /// <summary>
        /// Queues the row's updater file, plus the update-info file of every language, for deletion
        /// at the next start-up. All are resolved against the row's download folder. It then asks
        /// for the panel settings to be saved; UpdatePanelStatus.Save writes this queue out.
        /// </summary>
        public void AddDeleteFileAtStartUp(DataGridViewRow row)
        {
            // Only each source file name is kept and joined to this local folder. For example,
            // updater path Application\\BranoZa\\Setup.exe with folder X gives X\\Setup.exe. An
            // unrecognized tag yields an empty folder, leaving bare file names.
            String tempFolderPath = this.GetResourceDownloadFolderPath(row.Tag);
            UpdateResource resource = this.UpdatePanel.GetUpdateResource(row);
            String filePath;
            String fileName;

            {
                fileName = Path.GetFileName(resource.UpdaterFilePath);
                filePath = Path.Combine(tempFolderPath, fileName);
                this.UpdatePanel.PanelStatus.DeleteFileListAtStartUp.Add(filePath);
            }

            // Every language entry is queued, not just the one for the current culture.
            foreach (String updateInfoFilePath in resource.UpdateInfoFilePaths.Values)
            {
                fileName = Path.GetFileName(updateInfoFilePath);
                filePath = Path.Combine(tempFolderPath, fileName);
                this.UpdatePanel.PanelStatus.DeleteFileListAtStartUp.Add(filePath);
            }

            if (this.SaveContentPanelSettings != null)
            {
                this.SaveContentPanelSettings();
            }
        }
        /// <summary>
        /// Deletes each queued path that is non-empty and exists. Failures are traced and skipped.
        /// The list is cleared afterwards, so a path that failed is not tried again on the next
        /// start.
        /// </summary>
        public void DeleteFileAllAtStartUp()
        {
            List<string> pathList = this.UpdatePanel.PanelStatus.DeleteFileListAtStartUp;

            foreach (String path in pathList)
            {
                if (!String.IsNullOrEmpty(path) && File.Exists(path))
                {
                    try
                    {
                        System.Diagnostics.Trace.WriteLine("DeleteFileAllAtStartUp: " + path);
                        File.Delete(path);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("起動時ファイル削除：削除中に例外が発生しました。");
                        Trace.WriteLine("file: " + path);
                        Trace.WriteLine(ex.Message);
                    }
                }
            }

            pathList.Clear();
        }

        #region アップデート情報ファイル関連
        /// <summary>
        /// アップデート情報Xmlファイルをダウンロード、UpdateResourceListをロード、UpdatableビューのRowを考慮する
        /// </summary>
        public virtual void DownloadUpdateResourceInfoAndLoad(UpdateResourceList updateResourceList)
        {
            // The order matters: the download writes the file that LoadUpdateResourceInfoXml
            // reads, and row visibility depends on the loaded list. An exception from the download
            // propagates and skips both later steps.
            this.DownloadUpdateResourceInfo();

            this.LoadUpdateResourceInfoXml(updateResourceList);

            this.ConsiderUpdateResourceListView(updateResourceList);
        }

        protected virtual bool DownloadUpdateResourceInfo()
        {
            this.Tracer.TraceInformation("■リソース更新情報ファイルのダウンロード");
            String url = this.UpdateResourceInfoXmlFileUrl;
            String filePath = this.UpdateResourceInfoXmlFilePath;

            try
            {
                // The using block disposes the downloader even when the download throws.
                using (ResourceDownloader downloader = this.CreateResourceDownloader())
                {
                    return downloader.DownloadUpdateResourceInfo(url, filePath);
                }
            }
            catch (Exception ex)
            {
                this.Tracer.TraceInformation(ex.Message);
                // Rethrows with the original stack after tracing only the message.
                throw; // 呼び出し側に例外を投げる
            }
        }

        public virtual void LoadUpdateResourceInfoXml(UpdateResourceList updateResourceList)
        {
            this.Tracer.TraceInformation("■リソース更新情報ファイルの読み込み");
            // When the file is missing, the list is left as it was rather than cleared, so
            // previously loaded entries remain.
            if (File.Exists(this.UpdatePanel.UpdateResourceInfoXmlFilePath))
            {
                updateResourceList.Clear();
                // Entries are always loaded with the BranoZa location here, whatever the Edition.
                updateResourceList.Load(this.UpdatePanel.UpdateResourceInfoXmlFilePath, UpdateResource.ResourceLocation.BranoZa);
            }
            else
            {
                this.Tracer.TraceInformation("ファイルが存在しません。");
            }
        }

        /// <summary>
        /// Updatableビューの内容を更新する。
        /// （ファームアップ可能デバイスが存在するときは、デバイスアップデートのRowを非表示にする。
        /// </summary>
        protected virtual void ConsiderUpdateResourceListView(UpdateResourceList updateResourceList)
        {
            this.Tracer.TraceInformation("■アップデートリリース表示を考慮");
            Dictionary<DataGridViewRow, object> tags = this.UpdatePanel.DataGridViewRowTags;

            // Takes the first row whose tag is a DeviceResource; with no such row, the method does
            // nothing.
            DataGridViewRow devRow = tags.Where(pair => pair.Value is DeviceResource)
                .Select(pair => pair.Key).FirstOrDefault();

            if (devRow != null)
            {
                DeviceResource dev = updateResourceList.FindDeviceResource();
                Boolean visible;

                if (dev != null)
                {
                    // In the EndUser edition, with dev.IsUpdatable true and one managed
                    // firmware-updatable device, visible starts true and is then set to false. In
                    // other editions visible is just dev.IsUpdatable.
                    visible = dev.IsUpdatable;
                    if (this.Edition == BranoZaEdition.EndUser)
                    {
                        // BranoZaで且つファームUpdatableなデバイスが存在時は、
                        // デバイスアップデートを隠す。
                        CombinedDeviceInfoList comblist = (CombinedDeviceInfoList)this.UpdatePanel.CombinedDeviceInfoList;

                        // In the BranoZa edition a firmware-updatable device takes precedence
                        // over the device update, so the device row is hidden even when an update
                        // exists.
                        if (this.ExistFirmUpdatableDevice(comblist))
                            visible = false;
                    }
                }
                else
                {   // DeviceResourceが無い時は非表示
                    visible = false;
                }

                // Rowのアップデート表示有無設定
                this.UpdatePanel.Invoke(new Action(() => { devRow.Visible = visible; }));
            }
        }

        /// <summary>
        /// CombinedDeviceInfoList内のデバイスのうちにアップデートリリースがあるデバイスがあるかを判定する。
        /// アップデートリリースがあるデバイスのインストール先が自PCであるのならtrue、そうでなければfalse
        /// </summary>
        protected bool ExistFirmUpdatableDevice(CombinedDeviceInfoList combDevInfoList)
        {
            this.Tracer.TraceInformation("■ファームのアップデートが可能なデバイスが存在するかを検査");

            // Stops at the first device whose firmware update is enabled; an empty list yields
            // false.
            bool result = false;
            foreach (CombinedDeviceInfo info in combDevInfoList)
            {
                result = this.IsDeviceFrimwareUpdateEnabled(info);
                if (result)
                {
                    this.Tracer.TraceInformation("デバイス {0} がアップデート可能", info.NickName);
                    break;
                }
            }

            return result;
        }


        #endregion アップデート情報ファイル関連


        /// <summary>
        /// Returns an empty string for a tag that is neither a CombinedDeviceInfo nor an
        /// ExecutableResource.
        /// </summary>
        public string GetResourceDownloadFolderPath(object tag)
        {
            string path = string.Empty;

            if (tag is CombinedDeviceInfo)
            {   // ファームウェア
                CombinedDeviceInfo info = (CombinedDeviceInfo)tag;
                path = this.GetResourceDownloadFolderPath_Firmware(info);
            }
            else if (tag is ExecutableResource)
            {
                path = this.GetResourceDownloadFolderPath_Executable((ExecutableResource)tag);
            }

            return path;
        }

        private String GetResourceDownloadFolderPath_Firmware(CombinedDeviceInfo info)
        {
            // The folder is looked up by the firmware's series name and, unlike the executable
            // branch, is not created here.
            return this.DeviceSeriesDirectory.FindSeriesDirectory(info.FirmwareInfo.SeriesName);
        }

        private String GetResourceDownloadFolderPath_Executable(ExecutableResource resource)
        {
            string path;

            switch (resource.Type)
            {
                case UpdateResource.ResourceType.Firmware:
                    // Firmware-type resources must go through the CombinedDeviceInfo branch, so
                    // reaching this case is treated as a caller error.
                    throw new ArgumentException("GetResourceDownloadFolderPath_Firmware をコールする必要があります。");
                case UpdateResource.ResourceType.Device:
                    {
                        // Device updates use the device directory under the system root instead of
                        // a folder derived from the updater path.
                        path = this.DeviceSeriesDirectory.DeviceDirectoryPath_SystemRoot;
                        break;
                    }
                default:
                    {
                        // The folder mirrors the updater's relative path, e.g.
                        // "Application\\BranoZa\\Setup.exe" under ResourceUpdater gives
                        // ResourceUpdater\\Application\\BranoZa.
                        path = this.UpdatePanel.ApplicationDataPath;
                        path = Path.Combine(path, "ResourceUpdater");
                        path = Path.Combine(path, resource.UpdaterFilePath);
                        path = Path.GetDirectoryName(path);
                        break;
                    }
            }

            // ディレクトリが無ければ作る
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);

            // For Device and other executable types, the folder has been created if it was
            // missing, so callers can write into it directly.
            return path;
        }

        // ResourceUpdater.exe の起動引数をつくる
        public virtual string MakeCommandLineArgs(DataGridViewRow row, UpdateResource resource, out Boolean needAppExit)
        {
            // Parts are appended in a fixed order: restart flags, then the language for device
            // updates, then the device address for firmware rows. For example, a device update
            // that is not a self update, on a Japanese UI, gives -silent -bootFileName "<exe
            // path>" -language ja, and needAppExit is true.
            string args = "";
            needAppExit = false;

            if (this.IsSelfUpdate(resource.ResourceName))
            {   // BranoZa(FieldService) 自身のアップデートの場合
                needAppExit = true;
                args += string.Format("-silent -bootFileName \"{0}\"", Application.ExecutablePath);
            }

            if (resource.Type == UpdateResource.ResourceType.Device)
            {   // デバイスアップデートの場合
                // A self update has already put the restart on the line.
                if (!needAppExit)
                {
                    args += string.Format("-silent -bootFileName \"{0}\"", Application.ExecutablePath);
                }
                needAppExit = true;

                // This line needs panel.LanguageSettings, which is assigned only when a language
                // preference was found.
                string lang = this.UpdatePanel.LanguageSettings.CultureInfo.TwoLetterISOLanguageName;
                args += string.Format(" -language {0}", lang);
            }

            // Firmware rows add -i with the IP address for Ethernet devices or -u with the USB
            // port name; other device types add nothing.
            if (row.Tag is CombinedDeviceInfo) // ファームウエアアップデートの場合
            {
                CombinedDeviceInfo info = (CombinedDeviceInfo)row.Tag;
                switch (info.DeviceInfo.VerifyingDeviceType)
                {
                    case VerifyingDeviceType.Ethernet:
                        args += string.Format(" -i {0}", info.DeviceInfo.IpAddress.ToString());
                        break;
                    case VerifyingDeviceType.Usb:
                        args += string.Format(" -u {0}", info.DeviceInfo.UsbPortName);
                        break;
                }
            }

            return args;
        }

        /// <summary>
        /// Matches the resource name exactly against the current edition's own product name.
        /// Editions other than EndUser and FieldService never count as a self update.
        /// </summary>
        public virtual bool IsSelfUpdate(string resourceName)
        {
            bool ret = false;

            if (this.Edition == BranoZaEdition.EndUser)
            {
                ret = (resourceName == "Welsalio BranoZa");
            }
            else if (this.Edition == BranoZaEdition.FieldService)
            {
                ret = (resourceName == "Welsalio FieldService");
            }
            else
            {
                ret = false;
            }

            return ret;
        }

        public virtual DialogResult ConfirmAppExitOK()
        {
            string message = ResourceService.GetString("Update_ExitThisApplication");
            if (this.Edition == BranoZaEdition.FieldService)
            {
                // The message text names BranoZa, so the product name is swapped for the
                // FieldService edition.
                message = message.Replace("Welsalio BranoZa", "Welsalio FieldService");
            }
            // Returns OK or Cancel; closing the box without choosing gives Cancel.
            return MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Maps an updater to the content id the panel keys status by. That is the device nickname,
        /// or the executable's resource name, or the fixed "updater" for anything else.
        /// </summary>
        internal string GetContentId(ResourceUpdater updater)
        {
            string contendId;

            if (updater.AttachedObject is CombinedDeviceInfo)
            {
                contendId = ((CombinedDeviceInfo)updater.AttachedObject).NickName;
            }
            else if (updater.AttachedObject is ExecutableResource)
            {
                contendId = ((ExecutableResource)updater.AttachedObject).ResourceName;
            }
            else
            {
                contendId = "updater";
            }


            return contendId;
        }

        internal void NotifyUpdaterDownloadingStatus(ResourceUpdater updater, int percentage)
        {
            // Reports server-to-PC download progress at the given percentage.
            OperationStatus status = OperationStatus.BusyServerToPC;
            status.ProgressPercentage = percentage;
            this.UpdateStatus(updater, status);
        }

        /// <summary>
        /// Reports Idle, the same status that NotifyUpdaterIdleStatus sends.
        /// </summary>
        internal void NotifyDownloadingStatus(ResourceUpdater updater)
        {
            this.UpdateStatus(updater, OperationStatus.Idle);
        }

        internal void NotifyUpdaterRunningStatus(ResourceUpdater updater)
        {
            // A running updater is shown as busy at 100 percent, with the running message.
            OperationStatus status = OperationStatus.Busy;
            status.ProgressMessage = ResourceService.GetString("FirmwarePanel_UpdaterRunning");
            status.ProgressPercentage = 100;
            this.UpdateStatus(updater, status);
        }

        internal void NotifyUpdaterIdleStatus(ResourceUpdater updater)
        {
            this.UpdateStatus(updater, OperationStatus.Idle);
        }


        private void UpdateStatus(ResourceUpdater updater, ContentStatus status)
        {
            string contentId = this.GetContentId(updater);
            this.UpdatePanel.UpdateStatusInternal(status, contentId);
        }

        internal virtual ResourceDownloader CreateResourceDownloader()
        {
            // Default downloader; subclasses can override this to supply a different
            // ResourceDownloader.
            return new ResourceDownloaderEU();
        }

        internal void AddWorkingResourceUpdater(ResourceUpdater updater)
        {
            this.WorkingResourceUpdaters.Add(updater);
        }

        internal void RemoveWorkingResourceUpdater(ResourceUpdater updater)
        {
            this.WorkingResourceUpdaters.Remove(updater);
        }

        /// <summary>
        /// Cancellation is requested asynchronously, and the list is emptied at once without
        /// waiting for the updaters to stop.
        /// </summary>
        public void CancelResourceDownload()
        {
            foreach (ResourceUpdater updater in WorkingResourceUpdaters)
            {
                updater.CancelDownloadAsync();
            }
            WorkingResourceUpdaters.Clear();
        }

        internal virtual bool IsDeviceFrimwareUpdateEnabled(CombinedDeviceInfo combDevInfo)
        {
            // True only when the device is non-null, the panel reports it updatable and the panel
            // reports it managed by this PC; any failed check returns false immediately.
            if (combDevInfo == null) return false;

            // アップデートが可能なデバイスか
            if (!this.UpdatePanel.IsDeviceUpdatable(combDevInfo)) return false;

            // 管理対象デバイスか。
            if (!this.UpdatePanel.IsManagedByThisPC(combDevInfo)) return false;

            return true;
        }
    }
}
