namespace Jaltavel
{
    /// <summary>
    /// ルートクラスです。
    /// </summary>
    public abstract class Root : IRoot, ICreateFileSystem
    {
        #region 変数
        /// <summary>
        /// Null until a subclass assigns it. Name dereferences it directly and throws
        /// NullReferenceException until it is set.
        /// </summary>
        protected IDirectory rootDirectory;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// <see cref="Root"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        protected Root()
        {
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// ルートディレクトリを取得します。
        /// </summary>
        public IDirectory RootDirectory
        {
            get { return rootDirectory; }
        }

        /// <summary>
        /// ルートディレクトリ名を取得または設定します。
        /// </summary>
        public virtual string Name
        {
            get { return rootDirectory.Name; }
            // Renaming the root renames the root directory object itself.
            set { rootDirectory.Name = value; }
        }

        #endregion
        #region 実装

        /// <summary>
        /// ディレクトリを作成します。
        /// </summary>
        /// <param name="name">ディレクトリ名</param>
        /// <param name="parent">親ディレクトリ</param>
        /// <returns>生成したディレクトリ</returns>
        public abstract IDirectory CreateDirectory(string name, IDirectory parent);

        /// <summary>
        /// ファイルを作成します。
        /// </summary>
        /// <param name="name">ファイル名</param>
        /// <param name="parent">親ディレクトリ</param>
        /// <returns>生成したファイル</returns>
        public abstract IFile CreateFile(string name, IDirectory parent);

        /// <summary>
        /// クリアします。
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// ファイルシステムを取得します。
        /// </summary>
        /// <param name="name">ファイルシステム名</param>
        /// <returns>取得したファイルシステム</returns>
        public abstract IFileSystem[] Find(string name);

        /// <summary>
        /// ファイルシステムを取得します。
        /// </summary>
        /// <param name="name">ファイルシステム名</param>
        /// <param name="topDirectory">起点となるディレクトリ</param>
        /// <returns>取得したファイルシステム</returns>
        public abstract IFileSystem[] Find(string name, IDirectory topDirectory);

        /// <summary>
        /// ファイルを取得します。
        /// </summary>
        /// <param name="name">ファイル名</param>
        /// <param name="topDirectory">起点となるディレクトリ</param>
        /// <param name="recursive">再起的検索フラグ</param>
        /// <returns>取得したファイル</returns>
        public abstract IFile[] FindFiles(string name, IDirectory topDirectory, bool recursive);

        /// <summary>
        /// ファイルを取得します。
        /// </summary>
        /// <param name="extension">ファイルの拡張子</param>
        /// <param name="topDirectory">起点となるディレクトリ</param>
        /// <param name="recursive">再起的検索フラグ</param>
        /// <returns>取得したファイル</returns>
        public abstract IFile[] FindFilesByExtension(string extension, IDirectory topDirectory, bool recursive);

        /// <summary>
        /// ディレクトリを取得します。
        /// </summary>
        /// <param name="name">ディレクトリ名</param>
        /// <param name="topDirectory">起点となるディレクトリ</param>
        /// <param name="recursive">再起的検索フラグ</param>
        /// <returns>取得したディレクトリ</returns>
        public abstract IDirectory[] FindDirectories(string name, IDirectory topDirectory, bool recursive);

        /// <summary>
        /// サイズをバイトで取得します。
        /// </summary>
        public abstract long Size
        {
            // The size is in bytes, unlike TypeParser.Sizeof, which returns bits.
            get;
        }
        #endregion
    }
}
