/*
 * Runs a reset of the application's per-user data folder under the roaming application data
 * directory, but only after the user confirms it. Run asks first, then StartInitialize clears the
 * storage folders that component settings files point to, and after that empties the data folder
 * itself. All messages come from ResourceManager, in the culture that SetupCulture reads from the
 * settings file. Files directly in the folder are deleted, except the settings file, which is
 * rebuilt without its ApplicationStatus and Preference elements. Every subfolder is removed along
 * with its whole tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Threading;
using System.Diagnostics;
using BranoZa.Components.Core.Cryptography;

namespace BranoZaInit
{
    /// <summary>
    /// 初期化機能を提供する抽象基底クラスです。
    /// </summary>
    public abstract class Initializer
    {
        #region 定数定義

        /// <summary>
        /// デバイス連携フォルダの文言です。
        /// </summary>
        private const string text_DeviceHistory = "DeviceHistory";

        /// <summary>
        /// デバイスファイルの文言です。
        /// </summary>
        private const string text_DeviceList_xml = "DeviceList.xml";

        #endregion

        #region 抽象プロパティ

        /// <summary>
        /// 設定フォルダ名を取得します。
        /// </summary>
        public abstract string ApplicationFolderName { get; }

        #endregion

        #region プロパティ

        /// <summary>
        /// WelsalioBranoZaの設定ファイルが格納されているディレクトリ名を取得します。
        /// </summary>
        public string ApplicationDataPath
        {
            get
            {
                string path = System.Environment.GetFolderPath(
                                    System.Environment.SpecialFolder.ApplicationData);
                path = Path.Combine(path, ApplicationFolderName);

                return path;
            }
        }

        /// <summary>
        /// WelsalioBranoZaの設定ファイルを取得します。
        /// </summary>
        public string ApplicationSettingFileName
        {
            get
            {
                // For "App" this is "App.settings"; DeleteFile matches files against this name
                // only after passing it through RcfCodecFile.AddExtensionSuffix.
                return ApplicationFolderName + ".settings";
            }
        }

        /// <summary>
        /// WelsalioBranoZaの設定ファイルが格納されているフルパスを取得します。
        /// </summary>
        public string ApplicationSettingFilePath
        {
            get
            {
                string path = Path.Combine(ApplicationDataPath, ApplicationSettingFileName);

                return path;
            }
        }

        /// <summary>
        /// WelsalioBranoZaのデバイス連携フォルダが格納されているフルパスを取得します。
        /// </summary>
        public string DeviceHistoryFolderPath
        {
            get
            {
                // This is a direct subfolder of the data folder, so InitializeWorkFolder removes
                // it along with every other subfolder.
                return Path.Combine(ApplicationDataPath, text_DeviceHistory);
            }
        }

        /// <summary>
        /// ユーザーへ初期化を促すメッセージです。
        /// </summary>
        public virtual string Message_AskingInitialize
        {
            get
            {
                // The message getters call ResourceManager.GetString, which uses the culture
                // stored by SetupCulture, so SetupCulture must run before any of them are read.
                return ResourceManager.GetString("Message_AskingInitializeApplication");
            }
        }
        
        /// <summary>
        /// 初期化がキャンセルされたことを知らせるメッセージです。
        /// </summary>
        public virtual string Message_IntializeCanceled
        {
            get
            {
                return ResourceManager.GetString("Message_IntializeCanceled");
            }
        }

        /// <summary>
        /// 初期化が成功したことを知らせるメッセージです。
        /// </summary>
        public virtual string Message_InitializeSucceeded
        {
            get
            {
                return ResourceManager.GetString("Message_InitializeSucceeded");
            }
        }

        /// <summary>
        /// 初期化が失敗したことを知らせるメッセージです。
        /// </summary>
        public virtual string Message_InitializeFailed
        {
            get
            {
                return ResourceManager.GetString("Message_InitializeFailed");
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 使用言語を設定します。
        /// </summary>
        public virtual void SetupCulture()
        {
            var doc = LoadApplicationSettingFile();
            // When the load result is null, no culture is looked up and the thread's existing UI
            // culture is kept.
            if (doc != null)
            {
                XmlNodeList nodes = doc.GetElementsByTagName("CultureInfo");
                if (nodes.Count != 0)
                {
                    // Only the first CultureInfo element counts, and its text is compared as a
                    // two-letter language code such as "ja".
                    string cultureName = nodes[0].InnerText;

                    CultureInfo[] cultures =
                        CultureInfo.GetCultures(CultureTypes.AllCultures);

                    // The first culture in GetCultures order whose two-letter name equals the text
                    // is used; if none match, the UI culture stays as it was.
                    foreach (CultureInfo cultureInfo in cultures)
                    {
                        if (cultureInfo.TwoLetterISOLanguageName == cultureName)
                        {
                            Thread.CurrentThread.CurrentUICulture = cultureInfo;
                            break;
                        }
                    }
                }
            }

            // This runs whether or not a culture was found, so ResourceManager receives the
            // thread's UI culture even when the settings file is missing or names an unknown
            // language.
            ResourceManager.CurrentCultureInfo = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// 初期化処理を実行します。
        /// 処理終了後に、スタート画面を表示します。
        /// </summary>
        public virtual void Run()
        {
            string caption = Application.ProductName;
            string message = string.Empty;

            // 初期化を促すメッセージ
            message = Message_AskingInitialize;
            DialogResult result =
                MessageBox.Show(message, caption, MessageBoxButtons.YesNo);

            // Any answer other than Yes is treated as a cancel, and nothing is deleted.
            if (result != DialogResult.Yes)
            {
                // No

                // キャンセルを知らせるメッセージ
                message = Message_IntializeCanceled;
                MessageBox.Show(message, caption);
                return;
            }

            // Yes
            // 初期化実行
            try
            {
                // Only exceptions that escape StartInitialize reach this catch. DeleteFile,
                // DeleteDirectory and the storage cleaner trace and swallow their own errors, so
                // the success message can still appear when some items were left in place.
                StartInitialize();
            }
            catch (Exception ex)
            {
                // Only the exception's message text reaches the failure form; its type and stack
                // trace are not shown.
                ShowFailedMessage(ex.Message);
                return;
            }

            // 成功を知らせるメッセージ
            message = Message_InitializeSucceeded;
            MessageBox.Show(message, caption);

        }

        /// <summary>
        /// WelsalioBranoZaを初期化できなかったことを
        /// 知らせるためのダイアログを表示します。
        /// </summary>
        /// <param name="errorMessage">
        /// エラーが発生した原因を表す文言です。
        /// </param>
        protected virtual void ShowFailedMessage(string errorMessage)
        {
            // ShowDialog blocks until the form is closed, so Run returns only after that.
            InitFailForm form = new InitFailForm(errorMessage);
            form.ShowDialog();
        }

        /// <summary>
        /// 初期化を開始します。
        /// </summary>
        protected virtual void StartInitialize()
        {
            // Silverlightストレージのクリーン
            InitializeSilverlightStorage();

            // ワークフォルダのクリーン
            InitializeWorkFolder();
        }

        /// <summary>
        /// Silverlightストレージをクリーンします。
        /// </summary>
        protected virtual void InitializeSilverlightStorage()
        {
            // This has to run before InitializeWorkFolder, because the cleaner reads component
            // settings files that sit directly in the data folder, and the work folder cleanup
            // deletes those files.
            SilverlightStorageCleaner.DeleteAllComponentStorages(ApplicationDataPath);
        }

        /// <summary>
        /// ワークフォルダをクリーンします。
        /// </summary>
        protected virtual void InitializeWorkFolder()
        {
            // A missing data folder means there is nothing to clean, and it is not treated as an
            // error.
            if (!Directory.Exists(ApplicationDataPath))
            {
                // nop
                return;
            }

            // ワークフォルダ直下にあるファイルのみを削除する
            var files = new List<string>(Directory.GetFiles(ApplicationDataPath));

            // ワークフォルダ直下にあるディレクトリをすべて削除する
            var dirs = new List<string>(Directory.GetDirectories(ApplicationDataPath));

            // ファイルを削除
            foreach (var file in files)
            {
                // Both lists are taken before anything is deleted, and files go first. Each
                // DeleteFile call handles its own errors, so one locked file does not stop the
                // rest.
                DeleteFile(file);
            }

            // ディレクトリを削除
            foreach (var dir in dirs)
            {
                // Each subfolder, including the device folder, is removed together with everything
                // under it.
                DeleteDirectory(dir);
            }
        }

        /// <summary>
        /// 設定管理XMLからスキャン情報などを削除します。
        /// <remarks>
        /// 設定管理XMLは、実行時のアプリケーションが生成します。
        /// </remarks>
        /// </summary>
        protected virtual void RemoveDataWelsalioBranoZaSettings(string path)
        {
            // The document is read again through LoadApplicationSettingFile, not from the path
            // argument, which is used only for the File.Delete below.
            var doc = LoadApplicationSettingFile();

            // A bare element name here matches only the document element; if that element has a
            // different name, the method returns and the file is left as it is.
            XmlNode root = doc.SelectSingleNode("BranoZa");
            if (root == null)
            {
                return;
            }

            // バージョン・エディションを取得
            string version = string.Empty;
            // Version and Edition are held as strings and written back only when they are
            // non-empty, so an empty attribute is dropped from the rebuilt file.
            XmlAttribute attr = root.Attributes["Version"];
            if (attr != null)
            {
                version = attr.InnerText;
            }
            string edition = string.Empty;
            attr = root.Attributes["Edition"];
            if (attr != null)
            {
                edition = attr.InnerText;
            }

            // ApplicationStatus、Preference以外の項目を取得
            var childList = new List<XmlNode>();
            // Example: a root with the children ApplicationStatus, Preference and Foo keeps only
            // Foo. Comment and text nodes directly under the root do not match either name, so
            // they are kept as well.
            foreach (XmlNode child in root.ChildNodes)
            {
                if (   child.Name != "ApplicationStatus" 
                    && child.Name != "Preference")
                {
                    childList.Add(child);
                }
            }

            // 設定管理XMLを再生成
            File.Delete(path);

            // A new document is built rather than editing in place. Only the declaration, the
            // root, its Version and Edition attributes and the kept children carry over, so any
            // other root attributes are lost.
            doc = new XmlDocument();

            // xmlヘッダー
            XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
            // An empty standalone value leaves the standalone attribute out of the declaration.
            doc.AppendChild(declaration);

            // BranoZa
            root = doc.CreateElement("BranoZa");
            doc.AppendChild(root);

            // バージョン・エディションを再設定
            if (!string.IsNullOrEmpty(version))
            {
                attr = doc.CreateAttribute("Version");
                attr.InnerText = version;
                root.Attributes.Append(attr);
            }
            if (!string.IsNullOrEmpty(edition))
            {
                attr = doc.CreateAttribute("Edition");
                attr.InnerText = edition;
                root.Attributes.Append(attr);
            }

            // 取得した項目を設定
            foreach (XmlNode child in childList)
            {
                // The kept nodes still belong to the old document, so they are deep-copied with
                // ImportNode; appending them directly would throw.
                XmlNode node = doc.ImportNode(child, true);
                root.AppendChild(node);
            }

            // The rebuilt document is written to ApplicationSettingFilePath through
            // RcfCodecFile.Save.
            SaveApplicationSettingFile(doc);
        }

        /// <summary>
        /// WelsalioBranoZaの設定ファイルを読み取ります。
        /// </summary>
        /// <returns>XMLドキュメントです。</returns>
        protected virtual XmlDocument LoadApplicationSettingFile()
        {
            var doc = RcfCodecFile.LoadRcfOrPlain(ApplicationSettingFilePath);
            return doc;
        }

        /// <summary>
        /// 設定ファイルを書き込みます。
        /// </summary>
        /// <param name="doc">XMLドキュメントです。</param>
        protected virtual void SaveApplicationSettingFile(XmlDocument doc)
        {
            RcfCodecFile.Save(ApplicationSettingFilePath, doc);
        }

        /// <summary>
        /// ファイルを削除します。
        /// </summary>
        /// <param name="file">ファイルパスです。</param>
        protected virtual void DeleteFile(string file)
        {
            try
            {
                // A file whose name matches the suffixed settings name is rebuilt rather than
                // deleted, and every other file is deleted outright.
                string name = RcfCodecFile.AddExtensionSuffix(ApplicationSettingFileName);
                if (Path.GetFileName(file) == name)
                {
                    // 設定ファイルは設定を消さずに復元するようにした
                    RemoveDataWelsalioBranoZaSettings(file);
                }
                else
                {
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                // nop
                Trace.WriteLine("DeleteFile: " + file);
                // The error is only traced, so the caller's loop goes on to the next file.
                Trace.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// ディレクトリを削除します。
        /// </summary>
        /// <param name="directory">ディレクトリパスです。</param>
        protected virtual void DeleteDirectory(string directory)
        {
            try
            {
                // Null, empty and already-missing paths are skipped quietly; Directory.Delete with
                // true removes the folder and everything under it.
                if (string.IsNullOrEmpty(directory))
                {
                    // nop
                    return;
                }

                if (!Directory.Exists(directory))
                {
                    // nop
                    return;
                }

                Directory.Delete(directory, true);
            }
            catch (Exception ex)
            {
                // nop
                Trace.WriteLine("DeleteDirectory: " + directory);
                Trace.WriteLine(ex.Message);
            }
        }

        #endregion
    }
}
