/*
 * Keeps a map from a device key to the full path of a working folder inside isolated storage,
 * persisted to XML through Load and Save. Replacing a key's path or dropping keys deletes the old
 * folders from disk. New keys added by UpdateKeys start with an empty path until AddFolder
 * supplies one. The extension class derives keys from device info objects and feeds them to the
 * same two operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 分離ストレージ内の繋がり管理リストクラス
    /// </summary>
    /// <remarks>
    /// ディレクトリ名から作業フォルダ名を取得
    /// リストにあって、かつ存在しているディレクトリのみを残すが、
    /// リスト自体は残す。(リストとディレクトリの一致は解放時に行う。)
    /// 追加時は削除しない。
    /// </remarks>
    public class SilverlightStorageDirectory : IXmlIO
    {
        #region Private Fields
        // <Device名, 分離ストレージパス>
        protected Dictionary<string, string> FolderList;

        protected TraceSource tracer = new TraceSource("SilverlightStorageDirectory", SourceLevels.Off);
        #endregion

        #region Private Methods

        /// <summary>
        /// インスタンスを生成
        /// </summary>
        public SilverlightStorageDirectory()
        {
            FolderList = new Dictionary<string, string>();
        }

        #region プロパティ
        /// <summary>
        /// 管理している分離ストレージ物置情報
        /// <para>デバイスを紐付けているキー、デバイスが参照している分離ストレージ物置の二つ</para>
        /// </summary>
        /// <remarks>
        /// <para>分離ストレージ物置情報としているが、デバイスと1:1で紐付く物置へのパスとなる</para>
        /// </remarks>
        public Dictionary<string, string> Folders
        {
            // Returns the live dictionary, so changes made through it bypass the folder deletion
            // that AddFolder and UpdateKeys perform.
            get { return FolderList; }
        }
        #endregion
        #endregion

        #region 公開メソッド
        #region 分離ストレージ物置情報の基本操作


        /// <summary>
        /// 分離ストレージ物置情報への紐付けを追加する。（デバイスが選択されたタイミングで追加しておく）
        /// </summary>
        /// <param name="name">物置情報に紐付けとなるデバイス名</param>
        /// <param name="folder">物置情報を作っておくfullパス</param>
        public void AddFolder(string name, string folder)
        {
            this.tracer.TraceInformation("AddFolder: name={0}, folder={1}", name, folder);

            string oldFolder;
            // The old folder is deleted only when the key already maps to a different path,
            // compared case-insensitively. Re-adding the same path, or adding a new key, deletes
            // nothing.
            if (FolderList.TryGetValue(name, out oldFolder) // 上書きする場合
                && !string.Equals(oldFolder, folder, StringComparison.CurrentCultureIgnoreCase))
            {
                this.tracer.TraceInformation("旧フォルダを即時削除");
                DeleteDirectory(oldFolder);
            }
            FolderList[name] = folder;
        }

        /// <summary>
        /// newKeysのロジックで要素を操作
        /// 引数のコードは分離ストレージ物置情報として保存しているコードの最新化を図るもの
        /// 1)キーを追加
        ///     (未利用の物置パス([値]が"")を作っておいて、使うときに作る処置も)
        /// 2)選択から削除されているもの(渡されてこないもの)をキーから消す
        /// 3)消されたキーの値で指定されている物置パスを削除
        /// </summary>
        /// <param name="newKeys">新しい分離ストレージ物置情報としたいコード</param>
        public virtual void UpdateKeys(List<string> newKeys)
        {
            this.tracer.TraceInformation("UpdateKeys");

            // ToList takes a snapshot of the entries to remove, since removing from a Dictionary
            // while enumerating it throws. Example: entries A and B with newKeys [B, C] deletes
            // A's folder and entry, keeps B's path and adds C with an empty path.
            foreach (var pair in (from f in this.FolderList
                                  where !newKeys.Contains(f.Key)
                                  select f).ToList())
            {
                this.tracer.TraceInformation("Remove [{0}] {1}", pair.Key, pair.Value);
                DeleteDirectory(pair.Value);
                this.FolderList.Remove(pair.Key);
            }
            foreach (var key in newKeys)
            {
                this.tracer.TraceInformation("Add [{0}]", key);
                if (!this.FolderList.ContainsKey(key))
                {
                    // An empty path marks a key with no folder yet. DeleteDirectory skips empty
                    // paths, so removing such a key touches no disk.
                    this.FolderList[key] = "";
                }
            }
        }
        #endregion
        #endregion

        #region 内部メソッド
        /// <summary>
        /// 分離ストレージが使用しているフォルダを削除する
        /// </summary>
        /// <param name="oldFolder"></param>
        protected void DeleteDirectory(string oldFolder)
        {
            this.tracer.TraceInformation("DeleteDirectory: folder={0}", oldFolder);

            try
            {
                // Deletion is recursive. Failures are written to Trace and swallowed, so callers
                // go on to update the map even when a folder could not be removed.
                if (!string.IsNullOrEmpty(oldFolder)
                    && Directory.Exists(oldFolder))
                {
                    Directory.Delete(oldFolder, true);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        #endregion

        #region Load/Save
        public virtual string RootNodeString
        {
            get { return "SilverlightStorageDirectory"; }
        }

        public virtual void Load(XmlNode listNode)
        {
            // Entries are merged into the existing map rather than replacing it. A Folder element
            // without a Name attribute throws inside the try and is skipped, as is one with an
            // empty name.
            foreach (XmlNode folder in listNode.SelectNodes("Folder"))
            {
                try
                {
                    var name = folder.Attributes["Name"].Value;
                    var value = folder.InnerText;
                    if (!string.IsNullOrEmpty(name)) FolderList[name] = value;
                }
                catch (Exception)
                {
                }
            }
        }

        public virtual XmlNode Save(XmlDocument document)
        {
            // Each entry becomes a Folder element with the path as text and the key in a Name
            // attribute, the shape that Load reads back.
            var node = document.CreateElement(RootNodeString);
            foreach (var pair in FolderList)
            {
                var item = XmlIOHelper.AppendChild(node, "Folder", pair.Value);
                XmlIOHelper.AppendAttribute(item, "Name", pair.Key);

                node.AppendChild(item);
            }
            return node;
        }
        #endregion

    }

    /// <summary>
    /// <see cref="SilverlightStorageDirectory"/> の拡張メソッド
    /// </summary>
    public static class SilverlightStorageDirectoryExtension
    {
        /// <summary>
        /// Items with no working folder name are left out, so UpdateKeys removes their existing
        /// entries and folders.
        /// </summary>
        public static void UpdateKeys(this SilverlightStorageDirectory isoDic, IEnumerable deviceInfoList)
        {
            var newKeys = new List<string>();
            foreach (var item in deviceInfoList.AsQueryable())
            {
                var key = GetWorkingFolderName(item);
                if (!string.IsNullOrEmpty(key))
                {
                    newKeys.Add(key);
                }
            }
            isoDic.UpdateKeys(newKeys);
        }

        public static void AddFolder(this SilverlightStorageDirectory isoDic, object deviceInfo, DirectoryInfo phyFolder)
        {
            if (deviceInfo == null) return;
            if (phyFolder == null) return;

            string key;
            // A string is taken as the key itself, and any other object goes through
            // GetWorkingFolderName. A null or empty key adds nothing.
            if( deviceInfo is string)
            {
                key = deviceInfo as string;
            }
            else
            {
                key = GetWorkingFolderName(deviceInfo);
            }

            if (!string.IsNullOrEmpty(key))
            {
                isoDic.AddFolder(key, phyFolder.FullName);
            }
        }

        /// <summary>
        /// デバイスハードウェアに紐付いた作業フォルダ名の取得
        /// </summary>
        /// <param name="deviceInfo">デバイスハードウェアの情報</param>
        /// <returns>作業フォルダ名。もしくはnull</returns>
        public static string GetWorkingFolderName(object deviceInfo)
        {
            // ICombinedDeviceInfo is checked first. It is read by reflection as a public instance
            // property named WorkingFolderName on the runtime type, and the value is cast to
            // string. Objects implementing neither interface give null.
            if (deviceInfo is ICombinedDeviceInfo)
            {
                const string name = "WorkingFolderName";
                const BindingFlags flags = BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public;

                var deviceInfoType = deviceInfo.GetType();
                return (string)deviceInfoType.InvokeMember(name, flags, null, deviceInfo, null);
            }
            if (deviceInfo is IReferenceDeviceInfo)
            {
                return ((IReferenceDeviceInfo)deviceInfo).WorkingFolderName;
            }
            return null;
        }
    }
}
