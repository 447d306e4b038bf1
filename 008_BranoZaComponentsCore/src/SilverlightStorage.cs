/*
 * Locates the current user's Silverlight isolated storage folder and copies files out of it. The
 * root path is computed once in the constructor and can be replaced through
 * IsolatedStorageRootPath. FindMarkDirectory searches under that root for a named folder, and
 * GetDirectory then picks a sibling of that folder. CopyFiles copies files between two existing
 * folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// Silverlight連携を実現するユーティリティクラス
    /// </summary>
    public class SilverlightStorage
    {
        public SilverlightStorage()
        {
            // Tracing is off by default. The path is resolved during construction, so a subclass
            // override of GetIsolatedStorageRootPath runs before the subclass constructor body.
            this.Tracer = new TraceSource(this.GetType().Name, SourceLevels.Off);
            IsolatedStorageRootPath = GetIsolatedStorageRootPath();
        }

        public virtual string IsolatedStorageRootPath
        {
            get;
            set;
        }

        /// <summary>
        /// 分離ストレージのルートパスを取得します。
        /// </summary>
        public virtual string GetIsolatedStorageRootPath()
        {
            string path;

            var subPath = @"Microsoft\Silverlight\is";
            Tracer.TraceInformation("Current OS: {0}", Environment.OSVersion.VersionString);
            // OS major version 5 or lower uses LocalApplicationData directly. Later versions
            // append Low to that path string first, so ...\AppData\Local becomes
            // ...\AppData\LocalLow, and then add Microsoft\Silverlight\is.
            if (Environment.OSVersion.Version.Major <= 5) // Windows XP?
            {
                Tracer.TraceInformation("Windows XP");
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                path = Path.Combine(path, subPath);
            }
            else // Vista or later
            {
                Tracer.TraceInformation("Windows Vista, 7, or later");
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                path += "Low";
                path = Path.Combine(path, subPath);
            }

            Tracer.TraceInformation(path);

            return path;
        }

        #region Tracer
        public TraceSource Tracer;
        #endregion

        public virtual DirectoryInfo FindMarkDirectory(string markDirectoryName)
        {
            Tracer.TraceInformation("分離ストレージの検索：{0}", IsolatedStorageRootPath);

            var root = new DirectoryInfo(IsolatedStorageRootPath);
            // A missing root throws, while a missing mark folder only returns null. The search
            // covers every subfolder and returns the first match in enumeration order.
            if (!root.Exists) throw new Exception("分離ストレージが存在しません。");
            return root.GetDirectories(markDirectoryName, SearchOption.AllDirectories).FirstOrDefault();
        }
        public virtual DirectoryInfo GetDirectory(string markDirectoryName, string directoryName)
        {
            var markDir = FindMarkDirectory(markDirectoryName);
            if (markDir == null)
            {
                Tracer.TraceInformation("マークフォルダが見つかりません。{0}", markDirectoryName);
                return null;
            }
            // The wanted folder is looked up beside the mark folder, in its parent, and only one
            // level deep. The result is null when either folder is missing.
            return markDir.Parent.GetDirectories(directoryName, SearchOption.TopDirectoryOnly).FirstOrDefault();
        }

        /// <summary>
        /// フォルダ内の全てのファイルをコピーします
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="dstDir"></param>
        public void CopyFiles(string srcDir, string dstDir)
        {
            CopyFiles(srcDir, null, dstDir);
        }


        /// <summary>
        /// フォルダ内の指定パターンに合致する全てのファイルをコピーします
        /// </summary>
        /// <param name="srcDir"></param>
        /// <param name="searchPattern"></param>
        /// <param name="dstDir"></param>
        public virtual void CopyFiles(string srcDir, string searchPattern, string dstDir)
        {
            Tracer.TraceInformation("■CopyFiles");
            Tracer.TraceInformation("　srcDir = {0}", srcDir);
            Tracer.TraceInformation("　pattern= {0}", searchPattern);
            Tracer.TraceInformation("　dstDir = {0}", dstDir);

            // If either folder does not exist, the method only traces and returns, so callers get
            // no error.
            var srcs  = new DirectoryInfo(srcDir);
            var dsts = new DirectoryInfo(dstDir);

            // Check Directories
            if (!srcs.Exists || !dsts.Exists) {
                Tracer.TraceInformation("コピー元、もしくはコピー先フォルダが存在しない。");
                return;
            }

            FileInfo[] files;
            // A null or empty pattern copies every file. Only the top level of srcDir is copied,
            // not its subfolders.
            if (string.IsNullOrEmpty(searchPattern))
            {
                files = srcs.GetFiles();
            }
            else
            {
                files = srcs.GetFiles(searchPattern);
            }

            // Copy each file.
            foreach (var file in files)
            {
                Tracer.TraceInformation("　copy {0} ...", file.Name);
                var dst = Path.Combine(dsts.FullName, file.Name);
                // Files already present in dstDir are left untouched rather than overwritten.
                if (!File.Exists(dst)) File.Copy(file.FullName, dst);
            }

            Tracer.TraceInformation("　done.");
        }
    }
}
