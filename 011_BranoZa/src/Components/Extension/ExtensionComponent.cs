/*
 * Defines the shared base for extensions and builds them from disk. LoadExtensions scans each
 * subdirectory of a root folder. LoadExtension reads that folder's extension.xml and creates a
 * BrowserExtensionComponent with its name, icon and document root filled in. A folder whose
 * definition cannot be read or is incomplete yields null and is left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

namespace BranoZa.Components.Extension
{
    /// <summary>
    /// 拡張機能のインターフェイスを提供する。
    /// </summary>
    [Core.CreateInstance(Core.CreateInstanceType.Singleton)]
    public abstract class ExtensionComponent : Core.ContentPanelComponent
    {
        #region 具象プロパティのオーバーライド

        /// <summary>
        /// Set only by LoadExtension's object initializer. Because it is a private field of this
        /// class, that static method can assign it, but derived classes cannot.
        /// </summary>
        private string name;

        /// <summary>コンポーネント名</summary>
        public override string Name
        {
            get { return name; }
        }
        #endregion

        #region パブリックプロパティ

        /// <summary>
        /// ドキュメントルートのパス（フルパス）
        /// </summary>
        public string DocumentRoot { get; private set; }

        /// <summary>
        /// アイコン
        /// </summary>
        public System.Drawing.Image Icon { get; private set; }

        #endregion

        #region 具礎メソッドのオーバーライド

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public override void Initialize(Assembly assembly, Core.BranoZaContext owner)
        {
            base.Initialize(assembly, owner);
        }

        public override void Terminate()
        {
        }

        #endregion

        #region パブリックメソッド

        /// <summary>
        /// 指定したディレクトリから、拡張機能を組み立てる
        /// </summary>
        /// <param name="root">拡張機能のルートディレクトリ</param>
        /// <returns></returns>
        static public IEnumerable<ExtensionComponent> LoadExtensions(string root)
        {
            List<ExtensionComponent> result = new List<ExtensionComponent>();
            // A missing root gives an empty list rather than an error. Only the immediate
            // subdirectories are examined, not nested ones.
            if (System.IO.Directory.Exists(root))
            {
                foreach (string dir in System.IO.Directory.GetDirectories(root))
                {
                    var x = LoadExtension(dir);
                    if (x != null)
                    {
                        result.Add(x);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 拡張機能の定義フルパスから、初期化し、拡張機能コンポーネントを返却
        /// 
        /// 拡張機能の定義に誤りがあった場合にはnull。
        /// </summary>
        /// <param name="dir">拡張機能定義のディレクトリ</param>
        /// <returns></returns>
        static public ExtensionComponent LoadExtension(string dir)
        {
            ExtensionComponent result = null;
            try
            {
                // 構成ファイルを読み込み、初期化
                var root = XDocument.Load(System.IO.Path.Combine(dir, "extension.xml"));
                // If the Extension, Name, Icon or DocumentRoot element is missing, Element returns
                // null and the Value access throws. The catch below then turns that into a null
                // result.
                string name = root.Element("Extension").Element("Name").Value;
                string iconstr = root.Element("Extension").Element("Icon").Value;
                var icon = System.Drawing.Image.FromFile(System.IO.Path.Combine(dir, iconstr));
                string documentroot = root.Element("Extension").Element("DocumentRoot").Value;
                // Both the icon and the document root are relative to the extension folder: for
                // dir "ext\foo" and DocumentRoot "index.html" the result is "ext\foo\index.html".
                string extensionpath = System.IO.Path.Combine(dir, documentroot);

                result = new BrowserExtensionComponent()
                {
                    name = name,
                    Icon = icon,
                    DocumentRoot = extensionpath
                };
            }
            catch (Exception)
            {

            }
            return result;
        }

        #endregion
    }
}
