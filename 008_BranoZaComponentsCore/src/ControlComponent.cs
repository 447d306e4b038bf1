/*
 * Base class for components that own a ControlPanel. Initialize builds a per-component settings
 * file path under the owner's application data folder and then passes that path to
 * RcfCodecFile.MigrateToRcf. Localize and Active forward to the panel when one exists.
 * LoadSettings and SaveSettings hand off to a freshly built ComponentSettings that carries the
 * component's version, edition, name and settings path. Because these settings calls read
 * SettingsFilename, they depend on Initialize, or a subclass that sets the property, having run
 * first.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// UI(Panel)を持つComponent(ベースクラス)
    /// </summary>
    public abstract class ControlComponent : Component
    {
        /// <summary>
        /// バージョンとエディションをXmlRootに記録する際に使用する属性名
        /// </summary>
        const string XML_ROOT_VERIOSN_ATTR = "Version";
        const string XML_ROOT_EDITION_ATTR = "Edition";




        /// <summary>
        /// Component機能を実行するための画面(Panel)へのプロパティ
        /// </summary>
        public abstract ControlPanel Panel { get; }

        /// <summary>
        /// ハードウェア制御可能なとき、trueを設定する
        /// </summary>
        public abstract bool Visible { get; set; }

        /// <summary>
        /// タスクトレイアイコンのメニューの活性／非活性を扱う。
        /// falseならメニュー機能は実行できないが、Panelの表示を確認できる。
        /// Disable状態ではメニュー全体を不活性にする。
        /// この中のAutoシーケンスは、メニュー全体が不活性となるため無効
        /// Disableの理由：
        /// 初期設定値等が不適切で、本来動作すべきデバイス機能を活性できなかった場合(1)
        /// </summary>
        public abstract bool Enabled { get; set; }

        /// <summary>
        /// keyの設定値情報を含んだXmlの格納場所
        /// </summary>
        public virtual string SettingsFilename { get; set; }

        /// <summary>
        /// ControlComponentの新しいインスタンスを初期化します。
        /// </summary>
        public ControlComponent()
        {
        }

        /// <summary>
        /// Initialize実装(setupコード記述ルールによる)
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="owner"></param>
        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            // The base call comes first because the settings path below is built from Name and the
            // owner.
            base.Initialize(assembly, owner);
            // Every occurrence of "Component" is removed from Name before the prefix is added. For
            // example, a Name of "CameraComponent" becomes "Component.Camera", giving
            // ApplicationDataPath\Component.Camera.settings.
            string temp = Name.Replace("Component", "");
            temp = "Component." + temp;
            this.SettingsFilename = Path.Combine(owner.ApplicationDataPath, temp + ".settings");

            // This runs only after SettingsFilename is assigned, because the migration call
            // receives that path.
            Migrate_ConvertSettingsFileToRcf();
        }

        /// <summary>
        /// Localize実装(PanelのLocalizationルールによる)
        /// </summary>
        public override void Localize()
        {
            // A component without a panel has nothing to localize.
            if (Panel != null)
            {
                Panel.Localize();
            }
        }

        /// <summary>
        /// タスクトレイアイコンのメニューの活性／非活性を扱う。
        /// falseならメニュー機能は実行できないが、Panelの表示を確認できる。
        /// Disable状態ではメニュー全体を不活性にする。
        /// この中のAutoシーケンスは、メニュー全体が不活性となるため無効
        /// Disableの理由：
        /// 初期設定値等が不適切で、本来動作すべきデバイス機能を活性できなかった場合(2)
        /// </summary>
        public virtual bool Active
        {
            get
            {
                // Reads as false when there is no panel.
                return Panel != null && this.Panel.Active;
            }
            set
            {
                // With no panel the assignment is dropped, so a later get still returns false.
                if (Panel != null)
                {
                    Panel.Active = value;
                }
            }
        }


        /// <summary>
        /// XmlDocumentのルートノードにComponent名のXmlNodeを追加し、
        /// 引数として渡されるオブジェクトが持つノード群を追加する
        /// </summary>
        /// <param name="settings"></param>
        protected virtual void SaveSettings(params IXmlIO[] settings)
        {
            // A new ComponentSettings is built on every call, so changes to Version, Name or
            // SettingsFilename take effect on the next save.
            CreateComponentSettings()
                .SaveSettings(settings);

        }
        /// <summary>
        /// Adds Version and Edition attributes to rootNode. The Version text comes from
        /// Version.ToString() and the Edition text from the owner's EditionName. The returned
        /// attribute is the Edition one, the second appended.
        /// </summary>
        protected virtual XmlAttribute AppendVersionAttribute(XmlDocument document, XmlNode rootNode)
        {
            XmlAttribute attribute;
            attribute = document.CreateAttribute(XML_ROOT_VERIOSN_ATTR);
            attribute.Value = Version.ToString();

            rootNode.Attributes.Append(attribute);

            attribute = document.CreateAttribute(XML_ROOT_EDITION_ATTR);
            attribute.Value = this.owner.EditionName;

            rootNode.Attributes.Append(attribute);

            return attribute;
        }

        /// <summary>
        /// XmlDocument中、XpathによりXmlが見つけたら、対応するIXmlIOノード(XmlSetting)を得る。
        /// Name中、Xpathを用いて、XmlSettingに対応する。XmlSettingから、Valueを得てセットする。
        /// </summary>
        /// <param name="settings"></param>
        protected virtual void LoadSettings(params IXmlIO[] settings)
        {
            // Mirrors SaveSettings: an equally fresh ComponentSettings reads the file for the
            // given items.
            CreateComponentSettings()
                .LoadSettings(settings);
        }

        /// <summary>
        /// コンポーネント設定の生成
        /// </summary>
        /// <returns></returns>
        protected virtual ComponentSettings CreateComponentSettings()
        {
            // Name becomes the root node string and Edition comes from owner.Edition, whereas
            // AppendVersionAttribute writes owner.EditionName.
            return new ComponentSettings()
            {
                Version = this.Version,
                Edition = this.owner.Edition,
                RootNodeString = this.Name,
                SettingsFilename = this.SettingsFilename,
            };

        }

        /// <summary>
        /// Virtual, so a subclass can replace or skip the conversion; the base passes the current
        /// SettingsFilename to RcfCodecFile.MigrateToRcf.
        /// </summary>
        protected virtual void Migrate_ConvertSettingsFileToRcf()
        {
            Cryptography.RcfCodecFile.MigrateToRcf(SettingsFilename);
        }
    }
}
