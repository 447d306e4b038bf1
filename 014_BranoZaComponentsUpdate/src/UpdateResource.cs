/*
 * Models one downloadable update of type application, driver, firmware or device, as described in
 * the update-info XML. Load fills the latest version, the updater path and a language-keyed map of
 * update-info paths from an element. Subclasses add their own fields and supply ResourceName.
 * CurrentUpdateInfoFilePath picks one path for the static CurrentCulture, and
 * MakeCurrentUpdateInfoFilePath resolves it against a server base address.
 */
using BranoZa.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BranoZa.Components.Update
{
    public abstract class UpdateResource
    {
        #region Enum定義
        /// <summary>
        /// リソースタイプを示します。
        /// </summary>
        public enum ResourceType
        {
            Application,
            Driver,
            Firmware,
            Device
        }

        /// <summary>
        /// リソースの場所を示す。（BranoZaかFieldServiceか）
        /// </summary>
        public enum ResourceLocation
        {
            BranoZa,
            FieldService
        }
        #endregion Enum定義

        #region XML Node
        public const String XML_FIRMWARERESOURCE_NODE = "FirmwareResource";
        public const String XML_APPLICATIONRESOURCE_NODE = "ApplicationResource";
        public const String XML_DRIVERRESOURCE_NODE = "DriverResource";
        public const String XML_DEVICERESOURCE_NODE = "DeviceResource";
        #endregion XML Node

        #region 抽象メンバ
        public abstract string ResourceName { get; set; }
        #endregion 抽象メンバ

        public UpdateResource(ResourceType type_)
        {
            this.UpdateInfoFilePaths = new Dictionary<string, string>();
            this.Type = type_;
        }

        /// <summary>
        /// 更新情報ファイルを言語に応じて検索するために使用されるCulture Info.
        /// MUST BE CORRECT
        /// </summary>
        public static CultureInfo CurrentCulture { get; set; }

        #region ResourceType Typeプロパティ
        ResourceType _type;
        /// <summary>
        /// リソースのタイプ(ファーム、アップデーター)を取得、設定する。
        /// リソースの生成時に設定され、変更されない。
        /// </summary>
        public ResourceType Type
        {
            get { return this._type; }
            protected set { this._type = value; }
        }
        #endregion ResourceType Typeプロパティ

        #region ResourceLocation Locationプロパティ
        private ResourceLocation type;
        /// <summary>
        /// Set by callers only; the constructor leaves the default, the first member, BranoZa.
        /// </summary>
        public ResourceLocation Location
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        #endregion ResourceLocation Typeプロパティ

        #region string LatestVersionプロパティ
        string _latestVersion;
        /// <summary>
        /// リソースの最新バージョンを取得、設定する
        /// </summary>
        public virtual string LatestVersion
        {
            get { return this._latestVersion; }
            set { this._latestVersion = value; }
        }
        #endregion string LatestVersionプロパティ

        #region string UpdaterFilePathプロパティ
        string _updaterFilePath;
        public string UpdaterFilePath
        {
            get { return this._updaterFilePath; }
            set { this._updaterFilePath = value; }
        }
        #endregion UpdaterFilePathプロパティ

        #region Dictionary<string, string> UpdateInfoFilePathsプロパティ
        Dictionary<string, string> _updateInfoFilePaths;
        /// <summary>
        /// Keyを言語IDをとした更新情報ファイル場所のDictinoaryを取得する。
        /// </summary>
        public Dictionary<string, string> UpdateInfoFilePaths
        {
            get { return this._updateInfoFilePaths; }
            private set { this._updateInfoFilePaths = value; }
        }
        #endregion Dictionary<string, string> UpdateInfoFilePathsプロパティ

        #region string CurrentUpdateInfoFilePathプロパティ
        /// <summary>
        /// このUpdateCollectionによって表現される現在の言語での更新情報のURL
        /// (UpdateInfoFilePathsから、言語に応じて検索、返す)
        /// </summary>
        public string CurrentUpdateInfoFilePath
        {
            get
            {
                // Falls back from the culture's two-letter code to "en", then to the "" key, then
                // to an empty string. For example, keys {"ja","en"} with a French culture give the
                // "en" path. Backslashes are turned into forward slashes for use in a URI.
                string filePath = string.Empty;
                string languageId = CurrentCulture.TwoLetterISOLanguageName;

                if (this.UpdateInfoFilePaths.Keys.Contains(languageId))
                {
                    filePath = this.UpdateInfoFilePaths[languageId];
                }
                else if (this.UpdateInfoFilePaths.Keys.Contains("en"))
                {
                    filePath = this.UpdateInfoFilePaths["en"];
                }
                else if (this.UpdateInfoFilePaths.Keys.Contains(""))
                {
                    filePath = this.UpdateInfoFilePaths[""];
                }
                else
                {
                    filePath = "";
                }

                filePath = filePath.Replace("\\", "/");
                return filePath;
            }
        }


        /// <summary>
        /// 言語設定に対応する更新情報URLを得る
        /// </summary>
        public string GetUpdateInfoFilePathOfLanguage(String languageId)
        {
            // Exact lookup with no fallback; returns null when the language has no entry.
            if (this.UpdateInfoFilePaths.Keys.Contains(languageId))
            {
                return this.UpdateInfoFilePaths[languageId];
            }
            else
            {
                return null;
            }
        }
        #endregion string CurrentUpdateInfoFilePathプロパティ

        public string MakeCurrentUpdateInfoFilePath(string baseFolderUrl)
        {   // server/xml/... .xml
            // The path resolves by URI rules: the last segment of the base is replaced unless the
            // base ends with '/', and a path starting with '/' replaces the whole base path. A
            // base that is not an absolute URI throws UriFormatException.
            Uri relUri = new Uri(baseFolderUrl);
            string path = this.CurrentUpdateInfoFilePath;
            Uri uri = new Uri(relUri, path);
            return uri.AbsoluteUri;
        }

        #region virtual method from Xml
        public virtual void Load(XElement rootElement)
        {
            this.LatestVersion = XmlLinqHelper.GetElementStringValue(rootElement, XName.Get("LatestVersion"));
            this.UpdaterFilePath = XmlLinqHelper.GetElementStringValue(rootElement, XName.Get("UpdaterFilePath"));

            #region UpdateInfoFilePaths
            // <UpdateInfoFilePath Language="">server/xml/updateXml/Welsalio_BranoZa-v0.1.0.0-Update.xml</UpdateInfoFilePath>
            IEnumerable<XElement> locations = rootElement.Elements(XName.Get("UpdateInfoFilePath"));
            foreach (XElement element in locations)
            {
                string language = XmlLinqHelper.GetAttributeStringValue(element, XName.Get("Language"));
                // Maps "jp" to "ja", so the key matches TwoLetterISOLanguageName lookups.
                if (language == "jp") language = "ja";

                // Dictionary.Add throws ArgumentException on a repeated language, including "jp"
                // and "ja" together or a second call to Load on the same resource.
                this.UpdateInfoFilePaths.Add(language, element.Value);
            }
            #endregion UpdateInfoFilePaths
        }

        #endregion virtual method from Xml


        /// <summary>
        /// Returns ResourceName, which is null until a subclass sets it.
        /// </summary>
        public override string ToString()
        {
            return this.ResourceName;
        }
    }




    /// <summary>
    /// Firmware resource whose ResourceName reads and writes MibNameList.
    /// </summary>
    class FirmwareReosurce : UpdateResource
    {
        #region string MibNameList プロパティ
        private string mibNameList;
        public string MibNameList
        {
            get { return this.mibNameList; }
            set { this.mibNameList = value; }
        }
        #endregion string MibNameList プロパティ

        #region public override string ResourceName { get; set; }
        public override string ResourceName
        {
            get { return this.MibNameList; }
            set { this.MibNameList = value; }
        }
        #endregion public override string ResourceName { get; set; }

        #region other overrides
        public override void Load(XElement rootElement)
        {
            base.Load(rootElement);
            // Read after the base fields, so ResourceName comes from the MibNameList element.
            this.MibNameList = XmlLinqHelper.GetElementStringValue(rootElement, XName.Get("MibNameList"));
        }
        #endregion other overrides

        public FirmwareReosurce(ResourceType type_)
            : base(type_)
        {
        }
    }
}
