/*
 * Clears storage folders whose locations are recorded inside component settings files in the
 * application data folder. DeleteAllComponentStorages pairs each settings file name with XPaths
 * that lead to a storage-directory element. For each file that exists, it loads the file, reads
 * every Folder child at that element, and empties the parent folder of each recorded path. The
 * settings files are only read, never saved. Errors are traced and swallowed per file and per
 * deleted item, so the cleanup carries on past them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace BranoZaInit
{
    /// <summary>
    /// Silverlightストレージ削除機能を提供するクラスです。
    /// </summary>
    public class SilverlightStorageCleaner
    {
        /// <summary>
        /// 設定ファイル毎のXPath情報を示します。
        /// </summary>
        public class ComponentStorageInfo:
            Dictionary<string, string[]>
        {
            // nop
        }

        /// <summary>
        /// 新しいインスタンスを作成します。
        /// </summary>
        /// <param name="applicationDataPath">アプリケーションデータパスです。</param>
        public SilverlightStorageCleaner(string applicationDataPath)
        {
            ApplicationDataPath = applicationDataPath;
        }

        /// <summary>
        /// アプリケーションデータパスを取得、設定します。
        /// </summary>
        public string ApplicationDataPath { get; set; }

        /// <summary>
        /// 指定されたパスから、コンポーネントストレージ以下の
        /// すべてのストレージを削除します。
        /// </summary>
        /// <param name="applicationDataPath">アプリケーションデータパスです。</param>
        public static void DeleteAllComponentStorages(string applicationDataPath)
        {
            var info = CreateComponentStorageInfo();
            var cleaner = new SilverlightStorageCleaner(applicationDataPath);
            cleaner.DeleteComponentStorage(info);
        }

        /// <summary>
        /// 設定ファイル毎にXPath情報を作成します。
        /// </summary>
        /// <returns>設定ファイル毎のXPath情報です。</returns>
        public static ComponentStorageInfo CreateComponentStorageInfo()
        {
            var compInfo = new ComponentStorageInfo();

            // Keys are file names relative to ApplicationDataPath, and values are absolute XPaths
            // from the document root; adding an entry here is enough to have that file's storage
            // cleaned.
            compInfo["Component.History.settings"] =
                new string[]
                {
                    "/HistoryComponent/HistoryPanelStatus/SilverlightStorageDirectory"
                };

            compInfo["Component.Statistics.settings"] =
                new string[]
                {
                    "/StatisticsComponent/StatisticsPanelStatus/SilverlightStorageDirectory"
                };
            return compInfo;
        }

        /// <summary>
        /// コンポーネントストレージを削除します。
        /// </summary>
        /// <param name="info">設定ファイル毎のXPath情報です。</param>
        public void DeleteComponentStorage(ComponentStorageInfo info)
        {
            foreach (var pair in info)
            {
                // Each file is handled in its own call, so a failure in one file does not stop the
                // others.
                DeleteComponentStorage(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// コンポーネントストレージを削除します。
        /// </summary>
        /// <param name="settingName">
        /// 対象となるコンポートのファイル名です。
        /// </param>
        /// <param name="xpathList">削除したいフォルダのXPathリストです。</param>
        public void DeleteComponentStorage(string settingName, IEnumerable<string> xpathList)
        {
            Trace.WriteLine("");
            Trace.WriteLine("■DeleteComponentStorage：" + settingName);

            try
            {
                string filename = Path.Combine(ApplicationDataPath, settingName);
                // A settings file that does not exist is skipped, and no exception is raised.
                if (!File.Exists(filename))
                {
                    return;
                }

                var doc = Load(filename);
                foreach (string xpath in xpathList)
                {
                    // An exception while loading or while handling one XPath ends this file's
                    // processing; it is traced, and the remaining XPaths for the file are not
                    // tried.
                    Delete(doc, xpath);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("例外発生：" +  ex.Message);
            }
        }

        /// <summary>
        /// ドキュメントをロールします。
        /// </summary>
        /// <param name="filename">ファイル名です。</param>
        /// <returns>XMLドキュメントです。</returns>
        protected XmlDocument Load(string filename)
        {
            var doc = new XmlDocument();
            // With no resolver, external DTDs and entities that the file refers to are not
            // fetched.
            doc.XmlResolver = null;
            doc.Load(filename);

            return doc;
        }

        /// <summary>
        /// ドキュメントを削除します。
        /// </summary>
        /// <param name="doc">XMLドキュメントです。</param>
        /// <param name="xpath">削除したいフォルダのXPathです。</param>
        protected void Delete(XmlDocument doc, string xpath)
        {
            Trace.WriteLine(string.Format("XPath: {0}", xpath));
            // Only the first match is used; if the XPath matches nothing, the file records no
            // storage and nothing is deleted.
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node == null)
            {
                return;
            }

            XmlNodeList folders = node.SelectNodes("Folder");

            foreach (XmlNode folder in folders)
            {
                XmlAttribute nameAttribute = folder.Attributes["Name"];
                // Folder entries without a Name attribute are skipped even when they hold a path;
                // the name itself is used only for tracing.
                if (nameAttribute == null)
                {
                    // nop
                    continue;
                }

                string fullPath = folder.InnerText;
                Trace.WriteLine(string.Format(" [{0}] {1}", nameAttribute.Value, fullPath));

                if (!string.IsNullOrEmpty(fullPath))
                {
                    var dirInfo = new DirectoryInfo(fullPath);
                    // The parent of the recorded path is emptied, not the path itself. Example:
                    // the text C:\S\a\b clears everything inside C:\S\a, including b and its
                    // siblings, while C:\S\a itself remains.
                    DeleteAllContents(dirInfo.Parent);
                }
            }
        }

        /// <summary>
        /// 引数で指定されたディレクトリの配下をすべて削除します。
        /// </summary>
        /// <param name="dirInfo">ディレクトリ情報です。</param>
        protected void DeleteAllContents(DirectoryInfo dirInfo)
        {
            Trace.WriteLine(string.Format(" {0}", dirInfo.FullName));

            // A folder that no longer exists leaves nothing to do.
            if (!dirInfo.Exists)
            {
                return;
            }

            try
            {
                var contents = dirInfo.GetFileSystemInfos();
                foreach (var item in contents)
                {
                    // Each entry has its own try, so one locked file or folder does not stop the
                    // rest from being deleted; subfolders are removed with their whole tree.
                    try
                    {
                        Trace.WriteLine(string.Format("  {0}", item.Name));

                        if (item is DirectoryInfo)
                        {
                            var dirInfo2 = (DirectoryInfo)item;
                            dirInfo2.Delete(true);
                        }
                        else
                        {
                            item.Delete();
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("  例外発生：" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                // nop
            }
        }

        /// <summary>
        /// ディレクトリを削除します。
        /// </summary>
        /// <param name="path">ディレクトリパスです。</param>
        protected void DeleteDirectory(string path)
        {
            // Null, empty and missing paths are ignored, and other failures are only traced.
            if (string.IsNullOrEmpty(path))
            {
                // nop
                return;
            }

            if (!Directory.Exists(path))
            {
                // nop
                return;
            }

            try
            {
                Directory.Delete(path, true);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("  例外発生：" + ex.Message);
            }
        }
    }
}
