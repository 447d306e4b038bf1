/*
 * Builds the updater's window and, once the user confirms, writes files embedded in the program's
 * resources to disk. Device definitions and images go under a Welsalio folder at the system drive
 * root; the executable, libraries, language, component and help files go under the chosen install
 * folder. The install folder is held only in the read-only text box, set by the constructor or the
 * folder dialog, and every install path is built from that text when the copy runs. The
 * asynchronous path copies on a worker thread, sends progress to the shared progress form through
 * Invoke, then exits the application; the synchronous path copies on the calling thread and, on
 * success, starts the installed executable. Errors in the Welsalio folder step are swallowed one
 * file at a time, while an error in the install-folder step stops the copy and is shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BranoZa_Updater.Properties;

namespace BranoZa_Updater
{
    public partial class UpdaterMainForm : Form
    {
        #region 文言定義

        // フォルダ名
        private const string text_Components = "Components";
        private const string text_Language   = "Language";
        private const string text_Help       = "Help";
        // ファイル名
        private const string WELSALIO_BRANOZA_EXE_NAME        = "Welsalio BranoZa.exe";        
        /// <summary>
        /// Folder name joined under the roaming application data folder by ApplicationDataPath.
        /// </summary>
        private const string WELSALIO_BRANOZA_APPLICATIONDATA_NAME = "Welsalio BranoZa";
        private const string WELSALIO_BRANOZA_SETTING_FILE_NAME = "Welsalio BranoZa.settings";
        // Xmlタグ名
        private const string TAG_NAME_INSTALL_PATH         = "InstallPath";
        private const string TAG_NAME_CULTURE_INFO         = "CultureInfo";
        #endregion

        /// <summary>
        /// Welsalio BranoZaのApplicationDataフォルダのパス
        /// </summary>
        private string ApplicationDataPath
        {
            get
            {
                // SpecialFolder.ApplicationData is the current user's roaming folder, so the
                // result differs per user account.
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                path = Path.Combine(path, WELSALIO_BRANOZA_APPLICATIONDATA_NAME);
                return path;
            }
        }

        /// <summary>
        /// ドキュメントライブラリと画像ファイルを配置するフォルダ名
        /// </summary>
        private string welsalioFolderPath
        {
            get
            {
                // This expands to the system drive root, so on a C: system drive the folder is
                // C:\Welsalio and devices go under C:\Welsalio\Device.
                string welsalioFolderPath = Environment.ExpandEnvironmentVariables(@"%SystemDrive%\");
                welsalioFolderPath = Path.Combine(welsalioFolderPath, "Welsalio");
                return welsalioFolderPath;
            }
        }
        private string DeviceFolderPath
        {
            get
            {
                // Each device model gets its own subfolder below this path, which
                // CreateDeviceSeriesFolder makes before any device file is written there.
                return Path.Combine(this.welsalioFolderPath, "Device");
            }
        }

        public UpdaterMainForm(string welsalioBranoZaInstallPath, string twoLetterISOLanguageName)
        {
            // InitializeComponent must come first, because the text box and labels set below are
            // created there.
            InitializeComponent();
            installPathTextBox.Text = welsalioBranoZaInstallPath;
            // The language passed in here is replaced in OnLoad when no install path was given.
            Localize(twoLetterISOLanguageName);
        }
        public void UpdateWelsalioBranoZaAsync()
        {
            // Show runs on the calling UI thread, so the progress form's handle belongs to that
            // thread and the worker below must marshal progress updates back to it.
            this.progressForm.Show();

            // The thread is not a background thread, so the process stays alive until the copy
            // finishes. Application.Exit then closes all forms from this worker thread once the
            // copy has ended, after any failure has been shown to the user.
            Thread tr = new Thread(delegate()
            {
                CopyResourceFilesOrShowFailure();
                Application.Exit();
            });
            tr.Start();
        }

        public void UpdateWelsalioBranoZaSync()
        {
            this.progressForm.Show();

            // Update forces an immediate repaint, since the blocking copy below runs on this same
            // thread.
            this.progressForm.Update();
            this.progressForm.SetProgress(0);
            // This pause blocks the calling thread for two seconds before any file is touched.
            Thread.Sleep(2000);
            // Here UpdateProgressForm finds no invoke needed and calls SetProgress directly,
            // because the copy runs on the thread that showed the progress form.
            if (!CopyResourceFilesOrShowFailure())
            {
                // The exit code stays non-zero for the program that waits on this one.
                Environment.ExitCode = 1;
                return;
            }

            // Reached only when every file was written without an exception.
            BootWelsalioBranoZa();
        }

        /// <summary>
        /// Copies the files; a failure is shown to the user and gives false.
        /// </summary>
        private bool CopyResourceFilesOrShowFailure()
        {
            try
            {
                // Exceptions rethrown by CopyResourceFiles land in the catch below; write and
                // folder errors in the Welsalio folder step are caught where they occur and do not
                // reach it.
                CopyResourceFiles();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // False makes UpdateWelsalioBranoZaSync set a failing exit code and skip starting
                // the program.
                return false;
            }
        }

        private void Localize(string twoLetterISOLanguageName)
        {
            // The two-letter code, such as en or ja, selects the manager; its indexer maps each
            // StringTag to a caption.
            var resourceManager =
              MultiLanguageResourceManager.GetInstance(twoLetterISOLanguageName);
            // メッセージ
            this.updateMessageLabel.Text = resourceManager[MultiLanguageResourceManager.StringTag.Label_UpdateMessage];
            this.linkLabel.Text = resourceManager[MultiLanguageResourceManager.StringTag.Label_UpdateInfo];
            // LinkData holds the text that linkLabel_LinkClicked appends to the start-up folder.
            this.linkLabel.Links[0].LinkData = resourceManager[MultiLanguageResourceManager.StringTag.LinkLabel_UpdateInfoLink];
            // LinkTextPositionAndLength gives the start index at [0] and the character count at
            // [1] of the clickable part; for example, 5 and 4 on a ten-character caption make
            // characters 5 through 8 the link.
            this.linkLabel.Links[0].Start = resourceManager.LinkTextPositionAndLength()[0];
            this.linkLabel.Links[0].Length = resourceManager.LinkTextPositionAndLength()[1];
            // ボタン
            this.updateButton.Text = resourceManager[MultiLanguageResourceManager.StringTag.Button_Update];
            this.cancelButton.Text = resourceManager[MultiLanguageResourceManager.StringTag.Button_Cancel];
            // Kept in a field because a new folder dialog is created on each click in
            // selectInstallPathButton_Click.
            this.folderBrowserDialog_Description = resourceManager[MultiLanguageResourceManager.StringTag.FolderBrowserDialog_Description_SelectWelsalioBranoZaInstallPath];
            this.installPathLabel.Text = resourceManager[MultiLanguageResourceManager.StringTag.Label_InstallPath];
            // 進捗表示フォーム
            this.progressForm.Localize(twoLetterISOLanguageName);
        }

        /// <summary>
        /// 各リソースファイルをディスクに書き出す
        /// </summary>
        private void CopyResourceFiles()
        {
            // 「Welsalio」フォルダ配下のデータをコピー
            CopyWelsalioFolderResources();

            // 例外処理
            try
            {
                //ディスクに書き込むファイルのコレクション(バイナリファイル用)
                //Keyにファイルパス、Valueにバイナリ値を入れる
                Dictionary<string, byte[]> writebytesCollection = new Dictionary<string, byte[]>();
                //ディスクに書き込むファイルのコレクション(テキストファイル用)
                //Keyにファイルパス、Valueにテキスト文字列を入れる
                Dictionary<string, string> writetextCollection = new Dictionary<string, string>();

                // 実行ファイル
                writebytesCollection.Add
                    (
                    Path.Combine(this.installPathTextBox.Text, WELSALIO_BRANOZA_EXE_NAME),
                    Resources.Welsalio_BranoZa_exe
                    );
                // 設定ファイル
                writebytesCollection.Add
                    (
                    Path.Combine(this.installPathTextBox.Text, "Welsalio BranoZa.exe.config"),
                    Resources.Welsalio_BranoZa_exe_config
                    );

                //BranoZa で、使用される dll のディスクパスの一覧を、writebytesCollection.Key に入れる
                this.SetBranoZaDllPathToWriteBytesCollection(writebytesCollection);

                // 補助ツール
                writebytesCollection.Add(Path.Combine(this.installPathTextBox.Text, "BranoZaInit.exe"), Resources.BranoZaInit_exe);
                // Dictionary.Add throws on a repeated path, so adding the same target twice fails
                // the whole update before any install-folder file is written; writing starts only
                // after the collection is complete.
                writebytesCollection.Add(Path.Combine(this.installPathTextBox.Text, "ClearDeviceHistory.exe"), Resources.ClearDeviceHistory_exe);

                // Language
                var langDir = Path.Combine(this.installPathTextBox.Text, text_Language);
                // Folders are created while the collection is built, because WriteAllBytes does
                // not create missing directories; they remain even if a later Add or write fails.
                if (!Directory.Exists(langDir)) { Directory.CreateDirectory(langDir); }
                writebytesCollection.Add(Path.Combine(langDir, "WelsalioBranoZa.en.resources"), Resources.WelsalioBranoZa_en);
                writebytesCollection.Add(Path.Combine(langDir, "WelsalioBranoZa.ja.resources"), Resources.WelsalioBranoZa_ja);

                // Components
                var componentDir = Path.Combine(this.installPathTextBox.Text, text_Components);
                if (!Directory.Exists(componentDir)) { Directory.CreateDirectory(componentDir); }
                // The relative part already holds the Components subfolder, so the file lands in
                // componentDir created just before.
                writebytesCollection.Add(Path.Combine(this.installPathTextBox.Text, @"Components\BranoZa.Components.EventMail.dll"), Resources.BranoZa_Components_EventMail);
                writebytesCollection.Add(Path.Combine(this.installPathTextBox.Text, @"Components\BranoZa.Components.ProductInfo.dll"), Resources.BranoZa_Components_ProductInfo);
                writebytesCollection.Add(Path.Combine(this.installPathTextBox.Text, @"Components\BranoZa.Components.Update.dll"), Resources.BranoZa_Components_Update);

                // Help
                string[] languageTags = { "en", "ja" };
                string rootHelpPath = Path.Combine(this.installPathTextBox.Text, text_Help);
                if (!Directory.Exists(rootHelpPath))
                {
                    Directory.CreateDirectory(rootHelpPath);
                }
                // Each language tag needs its own subfolder, since both help files share one file
                // name and differ only by folder; a tag added here needs a matching Add below.
                foreach (string lang in languageTags)
                {
                    string fullHelpPath = Path.Combine(rootHelpPath, lang);
                    if (!Directory.Exists(fullHelpPath))
                    {
                        Directory.CreateDirectory(fullHelpPath);
                    }
                }
                writebytesCollection.Add(Path.Combine(Path.Combine(rootHelpPath, "en"), "Welsalio BranoZa.chm"), Resources.Help_en_Welsalio_BranoZa);
                writebytesCollection.Add(Path.Combine(Path.Combine(rootHelpPath, "ja"), "Welsalio BranoZa.chm"), Resources.Help_ja_Welsalio_BranoZa);

                // Resourcesファイル
                int totalCount = (writebytesCollection.Count + writetextCollection.Count);
                // totalCount was taken after every Add, so with the current lists it is 38: 2
                // program files, 27 from SetBranoZaDllPathToWriteBytesCollection, 2 tools, 2
                // language, 3 component and 2 help files, plus an empty text collection.
                int count = 0;
                foreach (KeyValuePair<string, byte[]> kvp in writebytesCollection)
                {
                    // Progress is reported before each write, so it shows the share already
                    // finished: with 38 files, the 20th write (count 19) shows (int)(1900 / 38f) =
                    // 50, and the last shows (int)(3700 / 38f) = 97 before the final 100.
                    UpdateProgressForm((int)((float)(100 * count) / totalCount));
                    // Any write failure ends both loops. Files already written stay overwritten,
                    // later ones are not written, and the exception goes out to the caller. In the
                    // async path the caller shows the error and then exits.
                    System.IO.File.WriteAllBytes(kvp.Key, kvp.Value);
                    count++;
                    // The pause is per file, so the 38 current files add at least 5.7 seconds on
                    // whichever thread runs the copy.
                    Thread.Sleep(150);
                }
                // This loop keeps the running count so the percentage carries on from the byte
                // files; this method adds no entries to the text collection, so as written it does
                // not iterate.
                foreach (KeyValuePair<string, string> kvp in writetextCollection)
                {
                    UpdateProgressForm((int)((float)(100 * count) / totalCount));
                    System.IO.File.WriteAllText(kvp.Key, kvp.Value, System.Text.Encoding.Default);
                    count++;
                    Thread.Sleep(150);
                }
                // Sent after both loops so the bar ends full, since the per-file values stop one
                // file short of 100.
                UpdateProgressForm(100);
            }
            catch(Exception)
            {
                // A bare throw keeps the original stack trace, so CopyResourceFilesOrShowFailure
                // shows the same message it would without this try.
                throw;
            }
        }

        /// <summary>
        ///   BranoZa で、使用される dll の、ディスクパスの一覧を、引数 rwCollection の Key に入れる。
        /// </summary>
        private void SetBranoZaDllPathToWriteBytesCollection(IDictionary<string, byte[]> rwCollection)
        {
            //BranoZa で、使用される dll の数。
            const int DLL_COUNT = 27;

            string[] fullPath;
            string[] fileName;
            string combinedPath;

            // Both arrays need DLL_COUNT slots; a name slot left unset stays null and makes
            // Path.Combine throw in the loop below.
            fullPath = new string[DLL_COUNT];
            fileName = new string[DLL_COUNT];//fullPath の、ファイル名のみの文字列を入れておく

            //fileName[] の、ファイル名の順番変更を絶対しないこと。
            fileName[0]  = "Interop.ADODB.dll";
            fileName[1]  = "Interop.CDO.dll";
            fileName[2]  = "Interop.IWshRuntimeLibrary.dll";
            fileName[3]  = "Nivot.SignalR.Client.Net35.dll";
            fileName[4]  = "Newtonsoft.Json.dll";
            fileName[5]  = "BranoZa.Common.dll";
            fileName[6]  = "BranoZa.Components.Common.dll";
            fileName[7]  = "BranoZa.Components.CommonUI.dll";
            fileName[8]  = "BranoZa.Components.Core.dll";
            fileName[9]  = "BranoZa.Components.DeviceSetting.dll";
            fileName[10] = "BranoZa.Components.Extension.dll";
            fileName[11] = "BranoZa.Components.OperationStatus.dll";
            fileName[12] = "BranoZa.IdentityModel.dll";
            fileName[13] = "Jaltavel.Device.dll";
            fileName[14] = "Jaltavel.Device.Remote.dll";
            fileName[15] = "Jaltavel.dll";
            fileName[16] = "Jaltavel.RcfCodec.dll";
            fileName[17] = "rfp.dll";
            fileName[18] = "System.Threading.dll";
            fileName[19] = "Microsoft.AspNet.SignalR.Client.dll";
            fileName[20] = "System.Resources.Extensions.dll";
            fileName[21] = "System.Memory.dll";
            fileName[22] = "System.Buffers.dll";
            fileName[23] = "System.Numerics.Vectors.dll";
            fileName[24] = "System.Runtime.CompilerServices.Unsafe.dll";
            fileName[25] = "BranoZa.Components.Core.dll.config";
            fileName[26] = "libwin32host.so";

            //Welsalio BranoZa.exe などの、
            //各 dll が置かれる予定の、各ファイルのフルパスを作成する。
            for (int i = 0; i < DLL_COUNT; i++)
            {
                // Every name is joined straight to the install folder, so all 27 files sit beside
                // the executable.
                combinedPath = Path.Combine(this.installPathTextBox.Text, fileName[i]);
                fullPath[i] = combinedPath;
            }

            //BranoZa で使用される dll を、Dictionary に追加しておく。
            rwCollection.Add(fullPath[0], Resources.Interop_ADODB);
            rwCollection.Add(fullPath[1], Resources.Interop_CDO);
            rwCollection.Add(fullPath[2], Resources.Interop_IWshRuntimeLibrary);
            rwCollection.Add(fullPath[3], Resources.Nivot_SignalR_Client_Net35);
            rwCollection.Add(fullPath[4], Resources.Newtonsoft_Json);
            rwCollection.Add(fullPath[5], Resources.BranoZa_Common);
            rwCollection.Add(fullPath[6], Resources.BranoZa_Components_Common);
            rwCollection.Add(fullPath[7], Resources.BranoZa_Components_CommonUI);
            rwCollection.Add(fullPath[8], Resources.BranoZa_Components_Core);
            rwCollection.Add(fullPath[9], Resources.BranoZa_Components_DeviceSetting);
            rwCollection.Add(fullPath[10], Resources.BranoZa_Components_Extension);
            rwCollection.Add(fullPath[11], Resources.BranoZa_Components_OperationStatus);
            rwCollection.Add(fullPath[12], Resources.BranoZa_IdentityModel);
            rwCollection.Add(fullPath[13], Resources.Jaltavel_Device);
            rwCollection.Add(fullPath[14], Resources.Jaltavel_Device_Remote);
            rwCollection.Add(fullPath[15], Resources.Jaltavel);
            rwCollection.Add(fullPath[16], Resources.Jaltavel_RcfCodec);
            rwCollection.Add(fullPath[17], Resources.rfp);
            rwCollection.Add(fullPath[18], Resources.System_Threading);
            rwCollection.Add(fullPath[19], Resources.Microsoft_AspNet_SignalR_Client);
            rwCollection.Add(fullPath[20], Resources.System_Resources_Extensions);
            rwCollection.Add(fullPath[21], Resources.System_Memory);
            rwCollection.Add(fullPath[22], Resources.System_Buffers);
            rwCollection.Add(fullPath[23], Resources.System_Numerics_Vectors);
            rwCollection.Add(fullPath[24], Resources.System_Runtime_CompilerServices_Unsafe);
            rwCollection.Add(fullPath[25], Resources.BranoZa_Components_Core_dll_config);
            rwCollection.Add(fullPath[26], Resources.libwin32host);
        }
        /// <summary>
        ///   テスト端末の、ServerResource.xml を、削除する。
        /// </summary>
        [Conditional("DEBUG")]//リリース構成だと、無視される
        private void DeleteServerResource()
        {
            // Any failure while locating or deleting the file is ignored.
            try
            {
                //テスト端末の、ServerResource.xml を削除する。
                var specFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // Same file that CopyApplicationDataFolderResources writes, since
                // ApplicationDataPath joins the same folder name.
                var resourcePath = Path.Combine(specFolder, @"Welsalio BranoZa\ServerResource.xml");

                bool isFileExist = File.Exists(resourcePath);
                if (isFileExist)
                {
                    File.Delete(resourcePath);
                }
            }
            catch { }
        }

        #region メソッド
        private void UpdateProgressForm(int progressrate)
        {
            Action act = null;
            // InvokeRequired is true when called from the worker thread of
            // UpdateWelsalioBranoZaAsync and false in the synchronous path.
            if (this.progressForm.InvokeRequired)
            {
                if (act == null)
                {
                    act = () => { this.progressForm.SetProgress(progressrate); };
                }
                // Invoke goes through this form, which is hidden rather than closed during the
                // copy, and waits until the UI thread has set the value before the worker
                // continues.
                this.Invoke(act);
                return;
            }
            this.progressForm.SetProgress(progressrate);
        }
        #endregion

        /// <summary>
        /// 「Welsalio」フォルダ内のリソースファイルを配置します。
        /// </summary>
        private void CopyWelsalioFolderResources()
        {
            // The steps run as document library, removal of an .fmi file, folder creation, then
            // device files; each step swallows its own errors, so this method returns normally
            // even when nothing could be written.
            CopyDocumentLibrary();
            DeleteVersaCAMMVSfmi();
            this.CreateDeviceSeriesFolder();
            // Write returns false instead of throwing and each result is ignored, so one locked
            // file or absent folder skips only that file while the rest are still written.
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM VS\VersaCAMM VS.fmic"), Resources.fmic_VersaCAMM_VS);
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM VS\VersaCAMM VS.png"), Resources.png_VersaCAMM_VS);
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM VS\DocLib VersaCAMM VS.png"), Resources.png_DocLib_VersaCAMM_VS);
            Write(Path.Combine(DeviceFolderPath, @"VersaSTUDIO\VersaSTUDIO.fmic"), Resources.fmic_VersaSTUDIO);
            Write(Path.Combine(DeviceFolderPath, @"VersaSTUDIO\VersaSTUDIO.png"), Resources.png_VersaSTUDIO);
            Write(Path.Combine(DeviceFolderPath, @"VersaSTUDIO\DocLib VersaSTUDIO.png"), Resources.png_DocLib_VersaSTUDIO);
            Write(Path.Combine(DeviceFolderPath, @"VersaSTUDIO\BN20Controller.dll"), Resources.BN20Controller);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\VersaUV v2.fmic"), Resources.fmic_VersaUV_v2);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\VersaUV v2.png"), Resources.png_VersaUV_v2);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\DocLib VersaUV v2 540.png"), Resources.png_DocLib_VersaUV_v2_540);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\VersaUV.fmic"), Resources.fmic_VersaUV);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\DocLib VersaUV.png"), Resources.png_DocLib_VersaUV);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\DocLib VersaUV LEC-300.png"), Resources.png_DocLib_VersaUV_LEC_300);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\VersaUV v2 640.fmic"), Resources.fmic_VersaUV_v2_640);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\VersaUV v2 640.png"), Resources.png_VersaUV_v2_640);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV\DocLib VersaUV v2 640.png"), Resources.png_DocLib_VersaUV_v2_640);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV v3\VersaUV v3.fmic"), Resources.fmic_VersaUV_v3);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV v3\VersaUV v3.png"), Resources.png_VersaUV_v3);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV v3\DocLib VersaUV v3.png"), Resources.png_DocLib_VersaUV_v3);
            Write(Path.Combine(DeviceFolderPath, @"VersaArt\VersaArt RE.fmic"), Resources.fmic_VersaArt_RE);
            Write(Path.Combine(DeviceFolderPath, @"VersaArt\VersaArt RA.fmic"), Resources.fmic_VersaArt_RA);
            Write(Path.Combine(DeviceFolderPath, @"VersaArt\VersaArt RE.png"), Resources.png_VersaArt_RE);
            Write(Path.Combine(DeviceFolderPath, @"VersaArt\DocLib VersaArt RE.png"), Resources.png_DocLib_VersaArt_RE);
            Write(Path.Combine(DeviceFolderPath, @"VersaArt\DocLib VersaArt RA.png"), Resources.png_DocLib_VersaArt_RA);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\SOLJET PRO4.fmic"), Resources.fmic_SOLJET_PRO4);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\SOLJET PRO4.png"), Resources.png_SOLJET_PRO4);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\DocLib SOLJET PRO4.png"), Resources.png_DocLib_SOLJET_PRO4);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\SOLJET PRO4 XF.fmic"), Resources.fmic_SOLJET_PRO4_XF);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\SOLJET PRO4 XF.png"), Resources.png_SOLJET_PRO4_XF);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\DocLib SOLJET PRO4 XF.png"), Resources.png_DocLib_SOLJET_PRO4_XF);
            Write(Path.Combine(DeviceFolderPath, @"SOLJET PRO4\XF640BranoZaAPI.dll"), Resources.XF640BranoZaAPI);
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM\VersaCAMM VSi.fmic"), Resources.fmic_VersaCAMM_VSi);
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM\VersaCAMM VSi.png"), Resources.png_VersaCAMM_VSi);
            Write(Path.Combine(DeviceFolderPath, @"VersaCAMM\DocLib VersaCAMM VSi.png"), Resources.png_DocLib_VersaCAMM_VSi);
            // These two entries reuse an earlier model's subfolder, so they need no separate
            // folder name in CreateDeviceSeriesFolder.
            Write(Path.Combine(DeviceFolderPath, @"VersaUV v3\VersaUV v4.fmic"), Resources.fmic_VersaUV_v4);
            Write(Path.Combine(DeviceFolderPath, @"VersaUV v3\DocLib VersaUV v4.png"), Resources.png_DocLib_VersaUV_v4);
            Write(Path.Combine(DeviceFolderPath, @"VersaEXPRESS\VersaEXPRESS RF.fmic"), Resources.fmic_VersaEXPRESS_RF);
            Write(Path.Combine(DeviceFolderPath, @"VersaEXPRESS\VersaEXPRESS RFA.fmic"), Resources.fmic_VersaEXPRESS_RFA);
            Write(Path.Combine(DeviceFolderPath, @"VersaEXPRESS\VersaEXPRESS RF.png"), Resources.png_VersaEXPRESS_RF);
            Write(Path.Combine(DeviceFolderPath, @"VersaEXPRESS\DocLib VersaEXPRESS RF.png"), Resources.png_DocLib_VersaEXPRESS_RF);
            Write(Path.Combine(DeviceFolderPath, @"VersaEXPRESS\RF640BranoZaAPI.dll"), Resources.RF640BranoZaAPI);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\monoFab SRM.fmic"), Resources.fmic_monoFab_SRM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\monoFab SRM.png"), Resources.png_monoFab_SRM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\DocLib SRM.png"), Resources.png_DocLib_SRM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\SRM20BranoZaAPI.dll"), Resources.SRM20BranoZaAPI);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\monoFab ARM.fmic"), Resources.fmic_monoFab_ARM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\monoFab ARM.png"), Resources.png_monoFab_ARM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\DocLib ARM.png"), Resources.png_DocLib_ARM);
            Write(Path.Combine(DeviceFolderPath, @"monoFab\ARM10BranoZaAPI.dll"), Resources.ARM10BranoZaAPI);
            Write(Path.Combine(DeviceFolderPath, @"CAMM-1\CAMM-1 GS.fmic"), Resources.fmic_CAMM1_GS);
            Write(Path.Combine(DeviceFolderPath, @"CAMM-1\CAMM-1 GS.png"), Resources.png_CAMM1_GS);
            Write(Path.Combine(DeviceFolderPath, @"CAMM-1\GS24BranoZaAPI.dll"), Resources.GS24BranoZaAPI);
            Write(Path.Combine(DeviceFolderPath, @"Texart\Texart RT.fmic"), Resources.fmic_Texart_RT);
            Write(Path.Combine(DeviceFolderPath, @"Texart\Texart RT.png"), Resources.png_Texart_RT);
            Write(Path.Combine(DeviceFolderPath, @"Texart\RT640BranoZaAPI.dll"), Resources.RT640BranoZaAPI);

        }

        /// <summary>
        /// ドキュメントライブラリをRolandフォルダに配置します。
        /// 既にファイルが存在するケースでは上書きを保証しません。
        /// 上書きに失敗しても何もしません。
        /// </summary>
        private void CopyDocumentLibrary()
        {
            try
            {
                // The document library sits directly in the Welsalio folder, not under Device.
                string documentLibraryPath = Path.Combine(welsalioFolderPath, "DocumentLibrary.xml");
                // The timestamp is changed only when the write succeeded; an error from
                // SetLastWriteTime is swallowed by the outer catch.
                if (Write(documentLibraryPath, Resources.xml_DocumentLibrary))
                {
                    //ファイル更新日付をロールバックする
                    DateTime foxedLastWriteTime = new DateTime(2014, 06, 15);
                    // A fixed last-write time means every update leaves the same timestamp on this
                    // file, whatever the current clock says.
                    File.SetLastWriteTime(documentLibraryPath, foxedLastWriteTime);
                }
            }
            catch { }
        }

        /// <summary>
        /// Rolandフォルダ内にデバイス機種名フォルダを作成する
        /// </summary>
        private void CreateDeviceSeriesFolder()
        {
            // This list must hold every device subfolder that CopyWelsalioFolderResources writes
            // into. Blank entries and duplicates are harmless, since existing folders are skipped.
            string[] deviceModelNames =
            {
                "VersaCAMM VS",
                "VersaUV",
                "VersaUV v3",
                "VersaSTUDIO",
                "VersaArt",
                "SOLJET PRO4",
                "VersaCAMM",
                "VersaEXPRESS",
                "monoFab",
                "Texart",
                "CAMM-1"

            };
            foreach (string deviceModelName in deviceModelNames)
            {
                // Each model folder is created under Device; because errors are swallowed, a
                // folder that cannot be created shows up only as skipped writes later.
                string path = Path.Combine(DeviceFolderPath, deviceModelName);
                CreateWelsalioFolder(path);
            }
        }

        /// <summary>
        /// ApplicationDataに各リソースファイルをディスクに書き出す
        /// </summary>
        private void CopyApplicationDataFolderResources()
        {
            string rfPath;
            var specFolder = ApplicationDataPath;
            // The folder must exist before Write, which does not create directories; both calls
            // swallow failures, so I/O errors are not reported from here.
            CreateWelsalioFolder(specFolder);
            rfPath = Path.Combine(ApplicationDataPath, "ServerResource.xml");
            Write(rfPath, Resources.xml_ServerResource);
        }

        /// <summary>
        /// リソースファイルをディスクに書き出す
        /// </summary>
        /// <param name="path">出力先のパス</param>
        /// <param name="bytes">書き出すデータ</param>
        private bool Write(string path, byte[] bytes)
        {
            try
            {
                // WriteAllBytes replaces an existing file and fails when the parent folder is
                // missing; that and any other exception become a false result.
                File.WriteAllBytes(path, bytes);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// デバイスフォルダのVersaCAMM VS.fmiファイルを削除する
        /// </summary>
        private void DeleteVersaCAMMVSfmi()
        {
            try
            {
                // Targets the .fmi file in the folder that later receives this model's .fmic file;
                // an absent file or a failed delete leaves the folder unchanged.
                string versaCAMMVSfmiPath =
                    Path.Combine(DeviceFolderPath, @"VersaCAMM VS\VersaCAMM VS.fmi");
                if (File.Exists(versaCAMMVSfmiPath))
                {
                    File.Delete(versaCAMMVSfmiPath);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// フォルダを新規作成する
        /// </summary>
        /// <param name="folderPath">folderPath はフルパスで、渡される</param>
        private void CreateWelsalioFolder(string folderPath)
        {
            try
            {
                // Directory.CreateDirectory also creates missing parents, so the Welsalio and
                // Device folders come into being with the first model folder.
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// BranoZaを起動します。
        /// </summary>
        private void BootWelsalioBranoZa()
        {
            var welsalioBranoZaProcess = new Process();
            // The path is read from the text box when called, so it matches the folder the files
            // were just written into.
            welsalioBranoZaProcess.StartInfo.FileName = Path.Combine(this.installPathTextBox.Text, WELSALIO_BRANOZA_EXE_NAME);
            try
            {
                // The updater does not wait for the started process and keeps no reference to it
                // after this method.
                welsalioBranoZaProcess.Start();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Win32Exception is raised when the file cannot be started, for example when the
                // executable is missing; its message follows a fixed prefix.
                MessageBox.Show("BranoZaの起動に失敗しました" + "\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidOperationException)
            {
            }
        }

        #region イベントハンドラ

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // An empty install path means the caller gave no folder, so the captions are rebuilt
            // from the current thread's culture, replacing the language passed to the constructor.
            if (string.IsNullOrEmpty(installPathTextBox.Text))
            {
                Localize(Application.CurrentCulture.TwoLetterISOLanguageName);
            }
        }
        /// <summary>
        ///    「アップデート」ボタンがクリックされた時の処理
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            // The form is hidden, not closed, because UpdateProgressForm marshals through this
            // form's Invoke while the worker copies.
            Visible = false;
            this.UpdateWelsalioBranoZaAsync();
        }

        /// <summary>
        /// 「キャンセル」ボタンがクリックされた時の処理
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Exit closes all forms before any file has been written.
            Application.Exit();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData is appended with no separator, so the localized value must supply its own
            // leading backslash.
            var uriPath = Application.StartupPath + (string)e.Link.LinkData;
            Process.Start(uriPath);
        }

        private void selectInstallPathButton_Click(object sender, EventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            // The description comes from Localize, so it follows whichever language was applied
            // last.
            folderBrowserDialog.Description = this.folderBrowserDialog_Description;
            // Without a new-folder button the user can only pick a folder that already exists.
            folderBrowserDialog.ShowNewFolderButton = false;

            // Cancelling keeps the current path; the read-only text box makes this dialog the only
            // way the user can change it.
            if (DialogResult.OK == folderBrowserDialog.ShowDialog())
            {
                installPathTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        #endregion

    }
}
