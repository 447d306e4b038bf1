/*
 * Runs the updater's window and writes new program files, taken as byte arrays from the embedded
 * Properties.Resources, into three places: the chosen install folder, a Welsalio\Device tree under
 * the system drive, and a folder under the user's application data. The Update button hides the
 * form and copies on a worker thread, then exits. UpdateWelsalioBranoZaSync copies on the calling
 * thread and then starts the updated program. Both paths show progressForm, and UpdateProgressForm
 * marshals progress updates to the UI thread. Failures in the install-folder copy reach the
 * caller, while failures elsewhere are swallowed file by file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace BranoZa_Updater
{
    public partial class UpdaterMainForm : Form
    {
        #region パス文字列置換え
        /// <summary>
        /// Used only to build the folder paths to create. The Components file paths below spell the
        /// same name out in literals, so renaming this constant changes only the created folder and
        /// not where those DLLs are written.
        /// </summary>
        const string text_Components = @"Components";  // ハードコーディング回避
        const string text_Language = @"Language";  // ハードコーディング回避
        const string text_Help = @"Help";  // ハードコーディング回避
        #endregion パス文字列置換え

        #region 使用定数
        /// <summary>
        /// Used both as the copy target in the install folder and as the program that
        /// BootWelsalioBranoZa starts, so both always point at the same file.
        /// </summary>
        const string WELSALIO_BRANOZA_EXE_NAME = @"Welsalio BranoZa.exe";
        /// <summary>
        /// The subfolder under the roaming application-data folder, for example %APPDATA%\Welsalio
        /// BranoZa.
        /// </summary>
        const string WELSALIO_BRANOZA_APPLICATIONDATA_NAME = @"Welsalio BranoZa";

        const string WELSALIO_BRANOZA_SETTING_FILE_NAME = @"Welsalio BranoZa.settings";

        const string TAG_NAME_INSTALL_PATH = @"InstallPath";
        const string TAG_NAME_CULTURE_INFO = @"CultureInfo";
        #endregion 使用定数

        #region Windowsフォームデザイナーで生成されたコード

        /// <summary>
        /// Set by Localize and read when the folder dialog opens, so it holds the texts of the
        /// language last passed to Localize.
        /// </summary>
        string folderBrowserDialog_Description;
        #endregion

        /// <summary>
        /// Recomputed on every read. It is not created here; CopyApplicationDataFolderResources
        /// creates it before writing into it.
        /// </summary>
        private string ApplicationDataPath
        {
            get
            {
                string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                appDataPath = System.IO.Path.Combine(appDataPath, WELSALIO_BRANOZA_APPLICATIONDATA_NAME);
                return appDataPath;
            }
        }

        /// <summary>
        /// Yields a folder such as C:\Welsalio on the system drive, independent of the install
        /// folder the user chose.
        /// </summary>
        private string WelsalioFolder
        {
            get
            {
                // The trailing backslash matters. Combining "C:" with "Welsalio" would give the
                // drive-relative "C:Welsalio" instead of "C:\Welsalio".
                string path = System.Environment.ExpandEnvironmentVariables(@"%SystemDrive%\");
                path = System.IO.Path.Combine(path, "Welsalio");
                return path;
            }
        }

        /// <summary>
        /// For example C:\Welsalio\Device. Every device file path below is built under this folder.
        /// </summary>
        private string WelsalioDeviceFolder
        {
            get
            {
                return System.IO.Path.Combine(WelsalioFolder, "Device");
            }
        }

        /// <summary>
        /// Created together with this form on the same thread, which is why UpdateProgressForm can
        /// marshal through this form's Invoke.
        /// </summary>
        public ProgressForm progressForm = new ProgressForm();

        /// <summary>
        /// InitializeComponent must run first because the controls set here are null until it has
        /// created them. An empty install path leads OnLoad to localize again.
        /// </summary>
        public UpdaterMainForm(string welsalioBranoZaInstallPath, string twoLetterISOLanguageName)
        {
            InitializeComponent();
            this.installPathTextBox.Text = welsalioBranoZaInstallPath;
            this.Localize(twoLetterISOLanguageName);
        }

        /// <summary>
        /// Called only after updateButton_Click has hidden this form. The worker is a foreground
        /// thread, so the process stays alive until it finishes.
        /// </summary>
        public void UpdateWelsalioBranoZaAsync()
        {
            this.progressForm.Show();

            // The copy runs off the UI thread so the progress form keeps painting. The process
            // exits once copying is done, and Welsalio BranoZa is not started on this path.
            System.Threading.Thread thr = new System.Threading.Thread(() =>
            {
                try
                {
                    this.CopyResourceFiles();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                // Reached after success and after a shown error alike. Because the thread is not
                // the UI thread, this posts the exit to the message loop rather than closing forms
                // directly.
                Application.Exit();
            });
            thr.Start();
        }

        /// <summary>
        /// This runs on the calling thread. Update paints the progress form once before the
        /// blocking work, and the two-second pause keeps it on screen. After copying, Welsalio
        /// BranoZa is started from the install folder.
        /// </summary>
        public void UpdateWelsalioBranoZaSync()
        {
            this.progressForm.Show();
            this.progressForm.Update();
            // Resets the bar before the blocking work. With nothing pumping messages during the
            // sleep and copy, the form is repainted only when SetProgress or the copy forces it.
            this.progressForm.SetProgress(0);
            System.Threading.Thread.Sleep(2000);
            try
            {
                this.CopyResourceFiles();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Marks the run as failed and returns before BootWelsalioBranoZa, so a partly
                // updated program is not started.
                Environment.ExitCode = 1;
                return;
            }
            this.BootWelsalioBranoZa();
        }

        /// <summary>
        /// アプリケーションリソースから取り出した多言語対応文字列を画面上に反映する
        /// </summary>
        /// <param name="twoLetterISOLanguageName"></param>
        private void Localize(string twoLetterISOLanguageName)
        {
            // Returns the instance from the first call anywhere in the process, so a later call
            // with another language name still yields the first language's strings.
            MultiLanguageResourceManager mlrm = MultiLanguageResourceManager.GetInstance(twoLetterISOLanguageName);

            this.updateMessageLabel.Text = mlrm[MultiLanguageResourceManager.StringTag.Label_UpdateMessage];

            this.linkLabel.Text = mlrm[MultiLanguageResourceManager.StringTag.Label_UpdateInfo];
            // Only the first link of the label is set. Start and Length below narrow it to part of
            // the text, for example characters 5 to 7 in the Japanese text.
            this.linkLabel.Links[0].LinkData = mlrm[MultiLanguageResourceManager.StringTag.LinkLabel_UpdateInfoLink];
            this.linkLabel.Links[0].Start = mlrm.LinkTextPositionAndLength()[0];
            this.linkLabel.Links[0].Length = mlrm.LinkTextPositionAndLength()[1];

            this.updateButton.Text = mlrm[MultiLanguageResourceManager.StringTag.Button_Update];

            this.cancelButton.Text = mlrm[MultiLanguageResourceManager.StringTag.Button_Cancel];

            this.folderBrowserDialog_Description = mlrm[MultiLanguageResourceManager.StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath];
            this.installPathLabel.Text = mlrm[MultiLanguageResourceManager.StringTag.Label_InstallPath];

            // The progress form gets the name passed here, not the language the resource manager
            // was built with.
            this.progressForm.Localize(twoLetterISOLanguageName);
        }

        #region 更新ファイルコピー
        private void CopyResourceFiles()
        {
            // These two run first and swallow their own failures, since Write returns false
            // instead of throwing. A problem under the Welsalio or application-data folders
            // therefore never stops the install-folder copy below, whose exceptions do reach the
            // caller.
            this.CopyWelsalioFolderResources();
            this.CopyApplicationDataFolderResources();

            try
            {
                // ファイルバイナリ書き込みリスト
                Dictionary<string, byte[]> fileStreamDic = new Dictionary<string, byte[]>();
                // テキスト書き込みリスト
                Dictionary<string, string> fileStringDic = new Dictionary<string, string>();


                #region Local folder copy


                // Every target is built from the text box's current value. With an empty value,
                // Path.Combine returns the bare file name, so files would land in the current
                // working directory. A repeated path would make Add throw ArgumentException.
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, WELSALIO_BRANOZA_EXE_NAME), Properties.Resources.Welsalio_BranoZa_exe);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Common.dll"), Properties.Resources.BranoZa_Common);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BN20Controller.dll"), Properties.Resources.BN20Controller);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Interop.ADODB.dll"), Properties.Resources.Interop_ADODB);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Interop.CDO.dll"), Properties.Resources.Interop_CDO);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Interop.IWshRuntimeLibrary.dll"), Properties.Resources.InteropIWshRuntimeLibrary);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Components.Common.dll"), Properties.Resources.BranoZa_Components_Common);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Components.CommonUI.dll"), Properties.Resources.BranoZa_Components_CommonUI);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Components.Core.dll"), Properties.Resources.BranoZa_Components_Core);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Components.DeviceSetting.dll"), Properties.Resources.BranoZa_Components_DeviceSetting);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "BranoZa.Components.OperationStatus.dll"), Properties.Resources.BranoZa_Components_OperationStatus);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Jaltavel.Device.dll"), Properties.Resources.Jaltavel_Device);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Jaltavel.dll"), Properties.Resources.Jaltavel);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "Jaltavel.RcfCodec.dll"), Properties.Resources.Jaltavel_RcfCodec);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text, "XF640BranoZaAPI.dll"), Properties.Resources.XF640BranoZaAPI);
                // サブフォルダ作成
                string subFolderLanguage = System.IO.Path.Combine(this.installPathTextBox.Text, text_Language);
                // Unlike CreateWelsalioFolder, a failure here is not swallowed and ends the whole
                // copy with an exception.
                if (!System.IO.Directory.Exists(subFolderLanguage)){
                    System.IO.Directory.CreateDirectory(subFolderLanguage);
                }
                fileStreamDic.Add(System.IO.Path.Combine(subFolderLanguage, "WelsalioBranoZa.en.resources"), Properties.Resources.WelsalioBranoZa_en);
                fileStreamDic.Add(System.IO.Path.Combine(subFolderLanguage, "WelsalioBranoZa.ja.resources"), Properties.Resources.WelsalioBranoZa_ja);

                // サブフォルダ作成
                string subFoldercomponent = System.IO.Path.Combine(this.installPathTextBox.Text, text_Components);
                if (!System.IO.Directory.Exists(subFoldercomponent)){
                    System.IO.Directory.CreateDirectory(subFoldercomponent);
                }
                // This folder must exist before the writes run, which the check above ensures.
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text,@"Components\BranoZa.Components.EventMail.dll"), Properties.Resources.BranoZa_Components_EventMail);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text,@"Components\BranoZa.Components.ProductInfo.dll"), Properties.Resources.BranoZa_Components_ProductInfo);
                fileStreamDic.Add(System.IO.Path.Combine(this.installPathTextBox.Text,@"Components\BranoZa.Components.Update.dll"), Properties.Resources.BranoZa_Components_Update);
           
                // サブフォルダ作成
                string[] dirs = new string[]{"en", "ja"};
                string subFolderHelp = System.IO.Path.Combine(this.installPathTextBox.Text, text_Help);
                if (!System.IO.Directory.Exists(subFolderHelp)){
                    System.IO.Directory.CreateDirectory(subFolderHelp);
                }
                // Help\en and Help\ja are created before their .chm paths are added, because
                // WriteAllBytes does not create missing folders.
                foreach(string dir in dirs)
                {
                    string s = System.IO.Path.Combine(subFolderHelp, dir);
                    if (!System.IO.Directory.Exists(s)){
                        System.IO.Directory.CreateDirectory(s);
                    }
                }
                fileStreamDic.Add(System.IO.Path.Combine(System.IO.Path.Combine(subFolderHelp, "en")
                    , "Welsalio BranoZa.chm"), Properties.Resources.Help_en_Welsalio_BranoZa);
                fileStreamDic.Add(System.IO.Path.Combine(System.IO.Path.Combine(subFolderHelp, "ja")
                    , "Welsalio BranoZa.chm"), Properties.Resources.Help_ja_Welsalio_BranoZa);
              

                #endregion Local folder copy

                #region バイナリファイル書き込み
                #region 全体の進捗率
                // fileStringDic is never filled in this method, so the total is the 22 binary
                // files added above.
                int fileNum = fileStreamDic.Count + fileStringDic.Count;
                #endregion 全体の進捗率

                int fileSeqNum = 0;
                // Progress is reported before each write, so with 22 files the last value in the
                // loop is 100*21/22 = 95 (95.45 truncated). Writing file 12 reports 100*11/22 =
                // 50.
                foreach (string path in fileStreamDic.Keys)
                {
                    #region 進捗バー更新
                    // とりあえずの対応として処理が速すぎてプログレスバーが見えないので、
                    // 書き込み速度を遅くしている
                    UpdateProgressForm((int)((float)(100 * fileSeqNum) / (float)fileNum));
                    // ここまで
                    #endregion 進捗バー更新

                    System.IO.File.WriteAllBytes(path, fileStreamDic[path]);
                    ++fileSeqNum;
                    // With 22 files, the pauses alone add at least 3.3 seconds to the update.
                    System.Threading.Thread.Sleep(150);
                }
                #endregion バイナリファイル書き込み

                #region テキストファイル書き込み
                // Empty in the current flow. Any entry added later would be written as text in the
                // system's default ANSI code page.
                foreach (string path in fileStringDic.Keys)
                {
                    #region 進捗バー更新
                    // とりあえずの対応として処理が速すぎてプログレスバーが見えないので、
                    // 書き込み速度を遅くしている
                    UpdateProgressForm((int)((float)(100 * fileSeqNum) / (float)fileNum));
                    // ここまで
                    #endregion 進捗バー更新

                    System.IO.File.WriteAllText(path, fileStringDic[path], Encoding.Default);
                    ++fileSeqNum;
                    System.Threading.Thread.Sleep(150);
                }
                #endregion テキストファイル書き込み

                // Reports completion separately because the loops only ever report the share done
                // before each write.
                UpdateProgressForm(100);
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Safe to call from the worker thread or the UI thread. Invoke is synchronous, so the
        /// worker waits until the bar has been updated.
        /// </summary>
        private void UpdateProgressForm(int progressrate)
        {
            Action action = null;
            
            if(this.progressForm.InvokeRequired)
            {
                action = () => this.progressForm.SetProgress(progressrate);
                // Marshalling through this form works because progressForm was created on the same
                // thread as this form.
                this.Invoke(action);
            }
            else
            {
                this.progressForm.SetProgress(progressrate);
            }
        }

        /// <summary>
        /// Order matters: the old file is removed and the device folders are created before any
        /// file is written, because Write does not create folders. Every Write result is ignored,
        /// so a failed file is skipped silently.
        /// </summary>
        private void CopyWelsalioFolderResources()
        {
            #region Delete old files
            // Removes the VersaCAMM VS.fmi file that sits beside the VersaCAMM VS.fmic written
            // below. Any error is ignored.
            this.DeleteVersaCAMMVSfmi();
            #endregion Delete old files

            this.CreateDeviceSeriesFolder();

            #region file write
            //VersaCAMM VS
            string path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM VS\VersaCAMM VS.fmic");
            this.Write(path, Properties.Resources.fmic_VersaCAMM_VS);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM VS\VersaCAMM VS.png");
            this.Write(path, Properties.Resources.png_VersaCAMM_VS);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM VS\DocLib VersaCAMM VS.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaCAMM_VS);

            //VersaSTUDIO
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaSTUDIO\VersaSTUDIO.fmic");
            this.Write(path, Properties.Resources.fmic_VersaSTUDIO);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaSTUDIO\VersaSTUDIO.png");
            this.Write(path, Properties.Resources.png_VersaSTUDIO);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaSTUDIO\DocLib VersaSTUDIO.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaSTUDIO);

            //VersaUV v-2
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\VersaUV v2.fmic");
            this.Write(path, Properties.Resources.fmic_VersaUV_v2);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\VersaUV v2.png");
            this.Write(path, Properties.Resources.png_VersaUV_v2);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\DocLib VersaUV v2 540.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaUV_v2_540);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\VersaUV v2 640.fmic");
            this.Write(path, Properties.Resources.fmic_VersaUV_v2_640);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\VersaUV v2 640.png");
            this.Write(path, Properties.Resources.png_VersaUV_v2_640);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV\DocLib VersaUV v2 640.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaUV_v2_640);

            //VersaUV v-3
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV v3\VersaUV v3.fmic");
            this.Write(path, Properties.Resources.fmic_VersaUV_v3);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV v3\VersaUV v3.png");
            this.Write(path, Properties.Resources.png_VersaUV_v3);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV v3\DocLib VersaUV v3.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaUV_v3);

            //VersaART
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaArt\VersaArt RE.fmic");
            this.Write(path, Properties.Resources.fmic_VersaArt_RE);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaArt\VersaArt RA.fmic");
            this.Write(path, Properties.Resources.fmic_VersaArt_RA);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaArt\VersaArt RE.png");
            this.Write(path, Properties.Resources.png_VersaArt_RE);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaArt\DocLib VersaArt RE.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaArt_RE);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaArt\DocLib VersaArt RA.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaArt_RA);

            //SOLJET_PRO4
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\SOLJET PRO4.fmic");
            this.Write(path, Properties.Resources.fmic_SOLJET_PRO4);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\SOLJET PRO4.png");
            this.Write(path, Properties.Resources.png_SOLJET_PRO4);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\DocLib SOLJET PRO4.png");
            this.Write(path, Properties.Resources.png_DocLib_SOLJET_PRO4);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\SOLJET PRO4 XF.fmic");
            this.Write(path, Properties.Resources.fmic_SOLJET_PRO4_XF);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\SOLJET PRO4 XF.png");
            this.Write(path, Properties.Resources.png_SOLJET_PRO4_XF);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"SOLJET PRO4\DocLib SOLJET PRO4 XF.png");
            this.Write(path, Properties.Resources.png_DocLib_SOLJET_PRO4_XF);

            //VersaCAMM
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM\VersaCAMM VSi.fmic");
            this.Write(path, Properties.Resources.fmic_VersaCAMM_VSi);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM\VersaCAMM VSi.png");
            this.Write(path, Properties.Resources.png_VersaCAMM_VSi);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM\DocLib VersaCAMM VSi.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaCAMM_VSi);

            //VersaUV v-4
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV v3\VersaUV v4.fmic");
            this.Write(path, Properties.Resources.fmic_VersaUV_v4);
            path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaUV v3\DocLib VersaUV v4.png");
            this.Write(path, Properties.Resources.png_DocLib_VersaUV_v4);

            //デバイスリスト
            path = System.IO.Path.Combine(WelsalioFolder, "DocumentLibrary.xml");
            // Written at the Welsalio root, which exists by now because CreateDeviceSeriesFolder
            // created its parent folders.
            this.Write(path, Properties.Resources.xml_DocumentLibrary);
            #endregion file write

        }

        private void CreateDeviceSeriesFolder()
        {
            // Only these folders are created. Files for any other device folder need that folder
            // to exist already, or Write fails without notice. CreateDirectory also creates
            // missing Welsalio and Device parents.
            string[] folderlist = new string[] {
            "VersaUV", 
            "VersaUV v3", 
            "VersaSTUDIO", 
            "VersaArt", 
            "SOLJET PRO4", 
            "VersaCAMM"
            };
            foreach (string folder in folderlist)
            {
                string path_ = System.IO.Path.Combine(WelsalioDeviceFolder, folder);
                this.CreateWelsalioFolder(path_);
            }
        }

        /// <summary>
        /// Creates the application-data folder first, since Write cannot create it. A failure there
        /// shows up only as an ignored false from Write.
        /// </summary>
        private void CopyApplicationDataFolderResources()
        {
            string path;

            string applicationDataPath = this.ApplicationDataPath;
            this.CreateWelsalioFolder(applicationDataPath);

            path = System.IO.Path.Combine(this.ApplicationDataPath, "ServerResource.xml");
            this.Write(path, Properties.Resources.xml_ServerResource);

        }

        /// <summary>
        /// Returns false for any exception, such as a missing folder, denied access or a locked
        /// file. No caller in this class checks the result.
        /// </summary>
        private bool Write(string path, byte[] bytes)
        {
            try
            {
                System.IO.File.WriteAllBytes(path, bytes);
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing if the file is absent, and swallows delete errors such as a locked or
        /// read-only file.
        /// </summary>
        private void DeleteVersaCAMMVSfmi()
        {
            try
            {
                string path = System.IO.Path.Combine(WelsalioDeviceFolder, @"VersaCAMM VS\VersaCAMM VS.fmi");
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Errors are swallowed, so a folder that could not be created only shows up later as
        /// failed writes inside it.
        /// </summary>
        private void CreateWelsalioFolder(string folderPath)
        {
            try
            {
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion 更新ファイルコピー

        /// <summary>
        /// Starts the copied program from the install folder. A Win32Exception, such as a missing
        /// file, shows a fixed Japanese message. An InvalidOperationException, raised for instance
        /// when no file name is given, is ignored.
        /// </summary>
        private void BootWelsalioBranoZa()
        {
            System.Diagnostics.Process prc = new System.Diagnostics.Process();
            prc.StartInfo.FileName = System.IO.Path.Combine(this.installPathTextBox.Text, WELSALIO_BRANOZA_EXE_NAME);

            try
            {
                prc.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show("BranoZaの起動に失敗しました\n" + ex.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (System.InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// When no install path was passed in, localizes again with the current UI culture. The
        /// resource manager already exists, so the form's texts keep the constructor's language;
        /// only progressForm and the dialog description are set again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (string.IsNullOrEmpty(this.installPathTextBox.Text))
            {
                this.Localize(Application.CurrentCulture.TwoLetterISOLanguageName);
            }
        }

        private void updateButton_Click(object sender, EventArgs e)
        {
            // Hides the form rather than closing it, so the form and its controls stay alive while
            // the worker thread reads the install path and marshals progress through it.
            this.Visible = false;
            //Welsalio BranoZaを更新する
            this.UpdateWelsalioBranoZaAsync();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Ends the application's message loops, closing this form and the progress form
            // without updating anything.
            Application.Exit();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This must stay plain concatenation. LinkData starts with a backslash, and
            // Path.Combine would treat it as rooted and drop the startup path. Example: the
            // startup folder + @"\HTML\BranoZa_ja.mht". A missing file makes Process.Start throw
            // Win32Exception.
            string path = System.Windows.Forms.Application.StartupPath + (string)e.Link.LinkData;
            // Opens the file with the program registered for its type.
            System.Diagnostics.Process.Start(path);
        }

        private void selectInstallPathButton_Click(object sender, EventArgs e)
        {
            

            System.Windows.Forms.FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = this.folderBrowserDialog_Description;
            // Prevents new folders, so only an existing folder can be chosen. Cancel leaves the
            // current path unchanged, and the chosen folder is not checked for the program.
            dlg.ShowNewFolderButton = false;
            if(System.Windows.Forms.DialogResult.OK ==  dlg.ShowDialog())
            {
                this.installPathTextBox.Text = dlg.SelectedPath;
            }
        }


    }
}
