/*
 * Holds the shared state of a file-system entry: its name, attribute flags and three timestamps.
 * It leaves deletion, full path, extension, existence and byte size to subclasses. Name and
 * Attributes can be changed through virtual properties. The timestamps are read-only here, so only
 * derived classes can change them, through the protected fields.
 */
using System;
using System.IO;

namespace Jaltavel
{
    /// <summary>
    /// 抽象ファイルシステムクラスです。
    /// </summary>
    public abstract class FileSystem : IFileSystem
    {
        #region 変数
        protected string name = string.Empty;
        protected FileAttributes attributes;
        /// <summary>
        /// Each timestamp comes from its own DateTime.Now call on the local clock. The field
        /// initializers run before the constructor body, so the three values may differ by a few
        /// ticks.
        /// </summary>
        protected DateTime creationTime = DateTime.Now;
        protected DateTime lastAccessTime = DateTime.Now;
        protected DateTime lastWriteTime = DateTime.Now;

        #endregion
        #region コンストラクタ
        /// <summary>
        /// <see cref="FileSystem"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="name">ファイルシステム名</param>
        protected FileSystem(string name)
        {
            // The name is stored as given, so a null argument replaces the empty-string default
            // with null.
            this.name = name;
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// ファイルシステム名を取得または設定します。
        /// </summary>
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 属性を取得または設定します。
        /// </summary>
        public virtual FileAttributes Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        /// <summary>
        /// 読み取り専用を取得します。
        /// </summary>
        public virtual bool IsReadOnly
        {
            // Only the ReadOnly bit is tested, so other flags do not matter: ReadOnly | Hidden
            // gives true, and Hidden alone gives false.
            get { return (attributes & FileAttributes.ReadOnly) != 0; }
        }

        /// <summary>
        /// 作成時間を取得します。
        /// </summary>
        public virtual DateTime CreationTime
        {
            get { return creationTime; }
        }

        /// <summary>
        /// 最終アクセス時間を取得します。
        /// </summary>
        public virtual DateTime LastAccessTime
        {
            get { return lastAccessTime; }
        }

        /// <summary>
        /// 最終書込み時間を取得します。
        /// </summary>
        public virtual DateTime LastWriteTime
        {
            get { return lastWriteTime; }
        }

        #endregion
        #region 実装

        /// <summary>
        /// 削除します。
        /// </summary>
        public abstract void Delete();

        /// <summary>
        /// フルパスを取得します。
        /// </summary>
        public abstract string FullName
        {
            get;
        }

        /// <summary>
        /// 拡張子を取得します。
        /// </summary>
        public abstract string Extension
        {
            get;
        }

        /// <summary>
        /// 存在性を取得します。
        /// </summary>
        public abstract bool Exists
        {
            get;
        }

        /// <summary>
        /// サイズをバイトで取得します。
        /// </summary>
        public abstract long Length
        {
            get;
        }
        #endregion
    }
}
