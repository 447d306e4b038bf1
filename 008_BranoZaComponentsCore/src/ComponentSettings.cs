/*
 * Saves and loads a component's settings as one XML file. The file has a root element named by
 * RootNodeString, stamped with Version and Edition attributes, and holds one child element per
 * IXmlIO object. SaveSettings asks each object for its node and writes the document through
 * SaveAsRcf. LoadSettings reads the file through RcfCodecFile.LoadRcfOrPlain and hands each object
 * the child whose name matches that object's RootNodeString. MakeSettingsFilename builds the usual
 * path under the owner's application data folder, so "SampleComponent" becomes
 * Component.Sample.settings; every "Component" in the name is removed before the prefix is added.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BranoZa.Common;
using BranoZa.Components.Core.Cryptography;
using BranoZa.Cryptography;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// コンポーネントで使用する設定をまとめたクラス
    /// </summary>
    public class ComponentSettings
    {
        #region 定数
        public const string XML_ROOT_VERIOSN_ATTR = "Version";
        public const string XML_ROOT_EDITION_ATTR = "Edition";
        #endregion
        #region デフォルトコンストラクタ
        public ComponentSettings() { }
        #endregion
        #region 値
        public Version Version { get; set; }
        public BranoZaEdition Edition { get; set; }
        #endregion
        #region 設定ファイル
        public string RootNodeString { get; set; }
        public virtual string SettingsFilename { get; set; }

        /// <summary>
        /// 指定された設定ファイル要素を設定ファイルに書き出す
        /// </summary>
        /// <param name="settings">保存したい設定</param>
        public virtual void SaveSettings(IXmlIO[] settings)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", ""));
            XmlNode rootNode = document.CreateElement(RootNodeString);
            document.AppendChild(rootNode);
            AppendVersionAttribute(document, rootNode);

            //
            // XmlNodeに書き出す
            //
            bool needSave = false;
            foreach (IXmlIO xmlIO in settings)
            {
                // 保存すべきノードがない場合だと、ファイルの書き出しを行わないようにする
                if(xmlIO == null)
                    continue;

                // needSave is set for every non-null entry, even one whose Save then returns null,
                // so such an entry alone still writes a file holding just the stamped root. An
                // empty or all-null array writes nothing and leaves any existing file untouched.
                needSave = true;

                XmlNode node = xmlIO.Save(document);

                // 送られてきたノードがヌルだった場合は、XMLに出力しない
                if (node == null)
                    continue;

                rootNode.AppendChild(node);
            }

            if (!needSave)
                return;

            //
            // 書き出す
            //
            document.SaveAsRcf(SettingsFilename);
        }

        /// <summary>
        /// Adds Version and then Edition to the root, using their ToString forms, and returns the
        /// Edition attribute; overrides can add further attributes to the same root.
        /// </summary>
        protected virtual XmlAttribute AppendVersionAttribute(XmlDocument document, XmlNode rootNode)
        {
            XmlAttribute versionAttr = document.CreateAttribute(XML_ROOT_VERIOSN_ATTR);
            versionAttr.Value = Version.ToString();
            rootNode.Attributes.Append(versionAttr);

            XmlAttribute editionAttr = document.CreateAttribute(XML_ROOT_EDITION_ATTR);
            editionAttr.Value = Edition.ToString();
            rootNode.Attributes.Append(editionAttr);

            return editionAttr;
        }

        /// <summary>
        /// 指定された設定ファイル要素に設定ファイルから設定を読み込む
        /// </summary>
        /// <param name="settings">設定の保管先</param>
        public virtual void LoadSettings(IXmlIO[] settings)
        {
            // 必要文字列が未設定の場合、終了する
            if (string.IsNullOrEmpty(SettingsFilename))
                throw new InvalidOperationException("SettingsFilename が未設定です。");

            if (string.IsNullOrEmpty(RootNodeString))
                throw new InvalidOperationException("RootNodeString が未設定です。");

            // XmlDocumentを作る
            XmlDocument document = RcfCodecFile.LoadRcfOrPlain(SettingsFilename);

            // 開けなかった場合、終了する
            if (document == null)
                return;

            // The XPath is evaluated on the document itself, so only a top-level element with
            // exactly this name matches. A file with a different root is ignored without error,
            // and no object is loaded.
            XmlNode rootNode = document.SelectSingleNode(RootNodeString);
            if (rootNode == null)
                return;

            foreach (IXmlIO xmlIO in settings)
            {
                if (xmlIO == null)
                    continue;

                //
                // 設定のノードを探して、取り込む
                //
                XmlNode node = rootNode.SelectSingleNode(xmlIO.RootNodeString);

                // Objects whose child element is missing are skipped and keep their current
                // values.
                if (node == null)
                    continue;

                xmlIO.Load(node);
            }
        }
        #endregion
        #region ユーティリティメソッド
        /// <summary>
        /// 設定ファイル名を返すユーティリティメソッド
        /// </summary>
        /// <param name="name">コンポーネント名</param>
        /// <param name="owner">コンポーネントのオーナ</param>
        /// <returns>name から "Component" を除き、Component.name.settings としたパス</returns>
        public static string MakeSettingsFilename(string name, BranoZaContext owner)
        {
            // 末尾の設定ファイル名から Component の文字を削除する
            name = name.Replace("Component", "");

            // これは、フォルダを見やすく仕分けするための設計。より具体的な名前にしたいときはこのままにしないこと
            name = "Component." + name;

            // 最後尾に、.settings を付加する
            return Path.Combine(owner.ApplicationDataPath, name + ".settings");
        }
        #endregion
    }
}
