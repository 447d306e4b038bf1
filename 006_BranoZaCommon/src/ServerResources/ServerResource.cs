/*
 * Models server resource settings as a fixed set of Contents sections, each holding ContentPage
 * entries, and saves, loads and upgrades them as XML. The constructor builds every section with
 * built-in paths, so Load and Create only overwrite what the XML contains. Section constructors
 * read the static EditionMode to pick paths, and ToElement reads it to decide which sections to
 * write, so it must be set before a ServerResource is created. UpdateNewVersion pairs the sections
 * of two instances by runtime type and lets each section copy pages from its counterpart.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BranoZa.Common.ServerResources
{
    public class ServerResource
    {
        /// <summary>
        /// With these flag values All sets both bits, and a section belongs to the current edition
        /// when its Edition shares a bit with EditionMode.
        /// </summary>
        [Flags]
        public enum EditionType
        {
            EndUser =       0b01,
            FieldService =  0b10,
            All = EndUser | FieldService,
        }
        /// <summary>
        /// Process-wide setting that General and Account read when constructed and ToElement reads
        /// when saving. Changing it later does not alter paths that were already built.
        /// </summary>
        public static EditionType EditionMode = EditionType.All;

        public const string NODE_NAME = "ServerResource";

        /// <summary>
        /// <para>サーバーリソース設定を更新する際に使用するバージョン番号です。</para>
        /// <para>※サーバーリソース設定を更新する場合は必ず変更してください。</para>
        /// </summary>
        public static readonly Version ServerResourceVersion = new Version("1.5.0.4");

        /// <summary>
        /// 各カテゴリ情報一覧
        /// </summary>
        List<Contents> contentsList;
        /// <summary>
        /// 各カテゴリ情報一覧の取得、設定
        /// </summary>
        public List<Contents> ContentsList
        {
            get
            {
                return contentsList;
            }
            set
            {
                contentsList = value;
            }
        }

        /// <summary>
        /// サーバーリソース設定のバージョン
        /// </summary>
        public Version Version
        {
            get;
            set;
        }

        /// <summary>
        /// DefaultURLの取得、設定
        /// </summary>
        public string DefaultServer
        {
            get;
            set;
        }

        /// <summary>
        /// 共通関連の情報
        /// </summary>
        public General General
        {
            get;
            set;
        }

        /// <summary>
        /// BrivaVo ID 関連の情報
        /// </summary>
        public BrivaVoId BrivaVoId
        {
            get;
            set;
        }

        /// <summary>
        /// アカウント関連の情報
        /// </summary>
        public Account Account
        {
            get;
            set;
        }

        /// <summary>
        /// デバイス管理関連の情報
        /// </summary>
        public DeviceManagement Device
        {
            get;
            set;
        }

        public ReferenceDevice ReferenceDevice
        {
            get;
            set;
        }

        /// <summary>
        /// 顧客管理関連の情報
        /// </summary>
        public CustomerManagement CustomerManagement
        {
            get;
            set;
        }

        /// <summary>
        /// Hotニュース情報に関連情報
        /// </summary>
        public HotNews HotNews
        {
            get;
            set;
        }

        /// <summary>
        /// 製品インフォメーション情報関連情報
        /// </summary>
        public ProductInfo ProductInfo
        {
            get;
            set;
        }

        /// <summary>
        /// オンサポメール関連情報
        /// </summary>
        public BranoZaMail BranoZaMail
        {
            get;
            set;
        }

        /// <summary>
        /// 更新管理部関連情報
        /// </summary>
        public ResourceUpdater ResourceUpdater
        {
            get;
            set;
        }

        /// <summary>
        /// 装置情報ダイアログ関連情報
        /// </summary>
        public DeviceInfo DeviceInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 診断機能関連情報
        /// </summary>
        public Diagnosis Diagnosis
        {
            get;
            set;
        }

        /// <summary>
        /// リモート診断関連情報
        /// </summary>
        public RemoteDiagnosis RemoteDiagnosis
        {
            get;
            set;
        }

        /// <summary>
        /// 履歴データ関連情報
        /// </summary>
        public History History
        {
            get;
            set;
        }

        /// <summary>
        /// 統計情報関連情報
        /// </summary>
        public Statistics Statistics
        {
            get;
            set;
        }

        /// <summary>
        /// ソフトウェアセンター関連情報
        /// </summary>
        public SoftwareCenter SoftwareCenter
        {
            get;
            set;
        }

        /// <summary>
        /// リモート機能関連情報
        /// </summary>
        public RemoteService RemoteService
        {
            get;
            set;
        }

        /// <summary>
        /// サービスマン用関連情報
        /// </summary>
        public FieldService FieldService
        {
            get;
            set;
        }

        /// <summary>
        /// サーバリソースの他のウエブサービス関連情報
        /// </summary>
        public BranoZaWebService BranoZaWebService
        {
            get;
            set;
        }

        /// <summary>
        /// Each section is both assigned to its property and added to the list, so the property and
        /// the list share one object and edits made through either show up in ToElement.
        /// </summary>
        public ServerResource()
		{
            // 各要素設定初期化
            this.Version = (Version)ServerResourceVersion.Clone();

            List<Contents> contents = new List<Contents>();

            this.General = new General();
            contents.Add(this.General);

            this.BrivaVoId = new BrivaVoId();
            contents.Add(this.BrivaVoId);

            this.Account = new Account();
            contents.Add(this.Account);

            this.Device = new DeviceManagement();
            contents.Add(this.Device);

            this.ReferenceDevice = new ReferenceDevice();
            contents.Add(this.ReferenceDevice);

            // CustomerManagement and BranoZaMail are created but not added to contentsList, so
            // they are never saved, loaded or upgraded.
            this.CustomerManagement = new CustomerManagement();

            this.HotNews = new HotNews();
            contents.Add(this.HotNews);

            this.ProductInfo = new ProductInfo();
            contents.Add(this.ProductInfo);

            this.BranoZaMail = new BranoZaMail();

            this.ResourceUpdater = new ResourceUpdater();
            contents.Add(this.ResourceUpdater);

            this.DeviceInfo = new DeviceInfo();
            contents.Add(this.DeviceInfo);

            this.Diagnosis = new Diagnosis();
            contents.Add(this.Diagnosis);

            this.RemoteDiagnosis = new RemoteDiagnosis();
            contents.Add(this.RemoteDiagnosis);

            this.History = new History();
            contents.Add(this.History);

            this.Statistics = new Statistics();
            contents.Add(this.Statistics);

            this.SoftwareCenter = new SoftwareCenter();
            contents.Add(this.SoftwareCenter);

            this.RemoteService = new RemoteService();
            contents.Add(this.RemoteService);

            this.FieldService = new FieldService();
            contents.Add(this.FieldService);

            this.BranoZaWebService = new BranoZaWebService();
            contents.Add(this.BranoZaWebService);

            this.contentsList = contents;
        }

        /// <summary>
        /// サーバーリソース設定をXMLエレメントにして返します。
        /// </summary>
        /// <returns>変換されたXml element</returns>
        public XElement ToElement()
        {
            XElement element;

            // The root carries Version, Edition and an optional DefaultServer. Edition is written
            // as the enum name, for example "All", and Load does not read it back.
            element = new XElement(NODE_NAME);

            //Version
            element.Add(new XAttribute("Version", this.Version));

            // Edition
            element.Add(new XAttribute("Edition", ServerResource.EditionMode));

            // DefaultServer
            if (!string.IsNullOrEmpty(this.DefaultServer))
            {
                element.Add(new XAttribute("DefaultServer", this.DefaultServer));
            }

            XElement el;
            foreach (Contents c in this.contentsList)
            {
                // A section is written only if its Edition shares a bit with EditionMode. With
                // EditionMode FieldService (0b10), BrivaVoId (EndUser, 0b01) gives 0 and is left
                // out, while a section with Edition All (0b11) gives 0b10 and is written.
                if ((EditionMode & c.Edition) > 0)
                {
                    el = c.ToElement();
                    // If an override of ToElement returns null, nothing is added for that section.
                    if (el != null)
                    {
                        element.Add(el);
                    }
                }
            }

            return element;
        }

        /// <summary>
        /// サーバーリソース設定を指定されたXMLエレメントから読み込みます。
        /// </summary>
        /// <param name="element">読み込み元 Xml element</param>
        public void Load(XElement element)
        {
            XAttribute attr;

            attr = element.Attribute("Version");
            // Without the attribute, Version becomes 0.0, which is lower than
            // ServerResourceVersion. A malformed value throws from the Version constructor.
            if (attr != null)
            {
                this.Version = new Version(attr.Value);
            }
            else
            {
                this.Version = new Version();
            }

            // Without the attribute DefaultServer keeps its current value, which is null on a
            // freshly constructed instance.
            attr = element.Attribute("DefaultServer");
            if (attr != null)
            {
                this.DefaultServer = attr.Value;
            }

            // Every section receives the root DefaultServer before reading its own element, so a
            // section element can override it with its own DefaultServer attribute. Sections with
            // no element keep their built-in pages but still take the root server.
            foreach (Contents c in this.contentsList)
            {
                c.DefaultServer = this.DefaultServer;
                XElement subElement = element.Element(c.NodeName);
                if (subElement != null)
                {
                    c.Load(subElement);
                }
            }
        }

        /// <summary>
        /// 指定された XML element からサーバーリソース設定の新しいインスタンスを作成して返します。
        /// </summary>
        /// <param name="element">XML element</param>
        /// <returns>サーバーリソース設定</returns>
        public static ServerResource Create(XElement element)
        {
            // Because a full default instance is built first, any section or page missing from the
            // XML keeps its constructor path.
            ServerResource settings = new ServerResource();
            settings.Load(element);
            return settings;
        }

        /// <summary>
        /// サーバーリソース設定をファイルに保存します。
        /// </summary>
        /// <param name="fileName">保存先ファイルへのフルパス</param>
        public void Save(string fileName)
        {
            // ToElement applies the EditionMode filter, so the file holds only the sections of the
            // current edition, written with tab indentation by XmlLinqHelper.Save.
            XElement element;

            // XMLエレメントの設定生成
            element = this.ToElement();

            // ファイルの書き出し(XML)
            XmlLinqHelper.Save(fileName, element);
        }

        /// <summary>
        /// 指定されたファイルをサーバーリソース設定として読み込みます。
        /// </summary>
        /// <param name="fileName">読み込み元のサーバーリソース設定ファイルへのフルパス</param>
        /// <returns>生成されたServerResourceインスタンス。読み込みに失敗した場合はnull。</returns>
        public static ServerResource Load(string fileName)
        {
            ServerResource resource = null;

            // 指定ファイルの読み込み(XML)
            XElement element = XElement.Load(fileName);
            if (element != null)
            {
                resource = ServerResource.Create(element);
            }

            return resource;
        }

        /// <summary>
        /// 新しいバージョンのリソースで、ローカルのリソースを更新します。
        /// </summary>
        /// <param name="newResource">新しいバージョンのリソース</param>
        public void UpdateNewVersion(ServerResource newResource)
        {
            // バージョン情報を更新
            this.Version = (Version)newResource.Version.Clone();

            // 存在するリソース項目に対して、新バージョンのリソースを読み込み
            foreach (Contents c in newResource.contentsList)
            {
                // Contentsの型で判断
                Type t = c.GetType();
                // Each section of the new resource updates the first section here with the same
                // runtime type. A type present in only one of the two lists is left unchanged, and
                // Version is taken from newResource even if no section matched.
                foreach (Contents m in this.contentsList)
                {
                    if (m.GetType() == t)
                    {
                        m.UpdateNewVersion(c);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Base of every section. NodeName comes from the runtime class name, so General is stored as a
    /// "General" element, and Edition defaults to All until a subclass constructor narrows it.
    /// Subclasses register pages through AddContentPage, and ToElement, Load, DefaultServer and
    /// UpdateNewVersion all work on that page list.
    /// </summary>
    public abstract class Contents
    {
        /// <summary>
        /// コンテンツ生成
        /// </summary>
        public Contents()
        {
            // GetType() returns the derived type even inside the base constructor, so renaming a
            // section class changes its element name, and existing XML then no longer matches it.
            this.NodeName = this.GetType().Name;
            this.Edition = ServerResource.EditionType.All;
        }

        /// <summary>
        /// XML生成や解析に使われる名前ノードの名前
        /// </summary>
        public string NodeName
        {
            get;
            protected set;
        }

        /// <summary>
        /// ServerResource.EditionTypeのうち、どの種類の資源に属しているか保持する。
        /// </summary>
        public ServerResource.EditionType Edition
        {
            get;
            protected set;
        }

        /// <summary>
        /// コンテンツのドメインNO
        /// </summary>
        public string DefaultServer
        {
            get
            {
                return _defaultServer;
            }
            set
            {
                // Setting the server also overwrites slot 0 of Servers on every page registered so
                // far; pages added later do not receive it.
                _defaultServer = value;
                foreach (ContentPage page in ContentPageList)
                {
                    page.Servers[0] = value;
                }
            }
        }

        private string _defaultServer;

        /// <summary>
        /// コンテンツパス定義リスト
        /// </summary>
        public List<ContentPage> ContentPageList
        {
            get
            {
                return contentPageList;
            }
            set
            {
                contentPageList = value;
            }
        }
        /// <summary>
        /// Initialized at declaration so the list exists before subclass constructors call
        /// AddContentPage.
        /// </summary>
        List<ContentPage> contentPageList = new List<ContentPage>();

        /// <summary>
        /// サーバーリソースをXMLに変換
        /// </summary>
        /// <returns>変換されたリソース設定</returns>
        public virtual XElement ToElement()
        {
            // Only the pages are written; the section's own DefaultServer is not emitted as an
            // attribute here.
            XElement element = new XElement(NodeName);

            XElement e;
            foreach (ContentPage page in ContentPageList)
            {
                e = page.ToXElement();
                if (e != null)
                {
                    element.Add(e);
                }
            }

            return element;
        }

        /// <summary>
        /// 要素からサーバーリソースを読み込み
        /// </summary>
        /// <param name="element">対象の子要素</param>
        public virtual void Load(XElement element)
        {
            XAttribute attr;
            // If the attribute is absent, DefaultServer keeps the value ServerResource.Load pushed
            // in beforehand.
            attr = element.Attribute("DefaultServer");
            if (attr != null)
            {
                this.DefaultServer = attr.Value;
            }
            foreach (ContentPage page in ContentPageList)
            {
                // Slot 0 is reset from DefaultServer before LoadMyPage, so each page starts from
                // the section's server before reading its own data from the element.
                page.Servers[0] = this.DefaultServer;
                page.LoadMyPage(element);
            }
        }

        /// <summary>
        /// サブカテゴリのページ情報を追加し、インスタンスを返します。
        /// </summary>
        /// <param name="name">ページの名前</param>
        /// <returns>ページ情報</returns>
        protected ContentPage AddContentPage(string name)
        {
            // Adding the page to ContentPageList is what makes it part of save, load and upgrade.
            // The subclass also keeps the returned object in a property, so both refer to the same
            // page.
            ContentPage page = new ContentPage(name);
            ContentPageList.Add(page);
            return page;
        }

        /// <summary>
        /// 新しいバージョンのリソースで、自クラスのリソースを更新します。
        /// </summary>
        /// <param name="newContents">新しいバージョンのリソース(クラスは自クラスと同じものを指定すること)</param>
        internal virtual void UpdateNewVersion(Contents newContents)
        {
            // Pages are matched only by name below, so this check stops pages of one section type
            // from being copied into another.
            if (this.GetType() != newContents.GetType())
            {
                throw new ArgumentException("引数の型が異なります。");
            }

            foreach (ContentPage page in this.ContentPageList)
            {
                // Only pages with an empty ServerUrl are refreshed from the new version; a page
                // whose ServerUrl is set keeps its local values.
                bool changed = true;

                // ContentPageがURIを持たないものはPath以外のサーバUri情報を保持しない
                //   (それ以前のバージョンで、補助情報としてURIを保持していた情報が入っているケースは考慮せず)
                if (string.IsNullOrEmpty(page.ServerUrl))
                {
                    changed = false;
                }

                if (!changed)
                {
                    // 同じページ名を見つけて更新
                    foreach (ContentPage newPage in newContents.ContentPageList)
                    {
                        // The first new page with the same PageName is copied in through
                        // CloneFrom. A local page with no counterpart, or a new page with no local
                        // match, is left as it is.
                        if (page.PageName == newPage.PageName)
                        {
                            // ページ情報のコピー
                            page.CloneFrom(newPage);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 共通情報のリソース情報
    /// </summary>
    public class General : Contents
    {
        /// <summary>
        /// 性能改善の連絡用HTML
        /// </summary>
        public ContentPage GlobalMessage
        { get; set; }

        /// <summary>
        /// インストーラ更新情報連絡用XML
        /// </summary>
        public ContentPage InstallerInfo { get; set; }

        /// <summary>
        /// Belongs to every edition, and InstallerInfo uses the same path whatever EditionMode is.
        /// </summary>
        public General()
        {
            this.Edition = ServerResource.EditionType.All;
            this.GlobalMessage = this.AddContentPage("GlobalMessage");
            // EndUser and All use the BranoZaServer path and FieldService uses the
            // FieldServiceServer path. Any other value, such as 0, throws NotImplementedException,
            // which also makes new ServerResource() throw.
            switch (ServerResource.EditionMode)
            {
                case ServerResource.EditionType.EndUser:
                case ServerResource.EditionType.All:
                    this.GlobalMessage.Path = "/BranoZaServer/GetGlobalMessage.ashx";
                    break;
                case ServerResource.EditionType.FieldService:
                    this.GlobalMessage.Path = "/FieldServiceServer/GetGlobalMessage.ashx";
                    break;
                default:
                    throw new NotImplementedException();
            }
            this.InstallerInfo = this.AddContentPage("InstallerInfo");
            this.InstallerInfo.Path = "/BranoZaServer/Public/InstallerInfo/InstallerInfo.xml";
        }
    }

    public class BrivaVoId : Contents
    {
        /// <summary>
        /// 認証
        /// </summary>
        public ContentPage Authentication
        { get; set; }

        /// <summary>
        /// パスワードの再定義
        /// </summary>
        public ContentPage ChangePassword
        { get; set; }

        /// <summary>
        /// パスワードリセット
        /// </summary>
        public ContentPage ResetPassword
        { get; set; }

        /// <summary>
        /// 新規登録入力
        /// </summary>
        public ContentPage RegistrationWelcome
        { get; set; }

        public BrivaVoId()
        {
            // Marked EndUser only, so ToElement skips this section when EditionMode is
            // FieldService.
            this.Edition = ServerResource.EditionType.EndUser;
            this.Authentication = this.AddContentPage("Authentication");
            this.Authentication.Path = "/BranoZaServer/BrivaVoId_Read/Authentication.aspx";

            this.ChangePassword = this.AddContentPage("ChangePassword");
            this.ChangePassword.Path = "/BranoZaServer/BrivaVoId_Read/ChangePassword.aspx";

            this.ResetPassword = this.AddContentPage("ResetPassword");
            this.ResetPassword.Path = "/BranoZaServer/BrivaVoId_Write/ResetPassword.aspx";

            this.RegistrationWelcome = this.AddContentPage("RegistrationWelcome");
            this.RegistrationWelcome.Path = "/BranoZaServer/BrivaVoId_Write/RegistrationForm.aspx";
        }
    }

    public class Account : Contents
    {
        /// <summary>
        /// アカウントサービス
        /// </summary>
        public ContentPage AccountService { get; set; }

        public Account()
        {
            this.AccountService = this.AddContentPage("AccountService");
            // Uses the same edition switch as General, with the same exception for other values.
            // Edition stays All from the base constructor.
            switch (ServerResource.EditionMode)
            {
                case ServerResource.EditionType.EndUser:
                case ServerResource.EditionType.All:
                    this.AccountService.Path = "/BranoZaServer/BrivaVoId/AccountService.svc";
                    break;
                case ServerResource.EditionType.FieldService:
                    this.AccountService.Path = "/FieldServiceServer/Account/AccountService.svc";
                    break;
                default:
                    throw new NotImplementedException();
            }
        }
    }

    public class DeviceManagement : Contents
    {
        /// <summary>
        /// リモート可否判定
        /// </summary>
        public ContentPage QueryRemoteInfo
        { get; set; }

        /// <summary>
        /// リモート可否設定
        /// </summary>
        public ContentPage SetRemoteManagementInfo
        { get; set; }

        /// <summary>
        /// 履歴管理
        /// </summary>
        public ContentPage UploadDeviceHistory
        { get; set; }

        /// <summary>
        /// VersaWorks機器情報注意事項
        /// </summary>
        public ContentPage RvwManagementService
        { get; set; }

        /// <summary>
        /// 履歴管理・サービスマン版
        /// </summary>
        public ContentPage ManagementServiceFS
        { get; set; }

        /// <summary>
        /// Edition stays All and every path is fixed whatever EditionMode is, including the
        /// FieldServiceServer path in ManagementServiceFS.
        /// </summary>
        public DeviceManagement()
        {
            this.QueryRemoteInfo = this.AddContentPage("QueryRemoteInfo");
            this.QueryRemoteInfo.Path = "/BranoZaServer/DeviceManagement/QueryRemoteInfo.aspx";
            this.SetRemoteManagementInfo = this.AddContentPage("SetRemoteManagementInfo");
            this.SetRemoteManagementInfo.Path = "/BranoZaServer/DeviceManagement/SetRemoteManagementInfo.aspx";
            this.UploadDeviceHistory = this.AddContentPage("UploadDeviceHistory");
            this.UploadDeviceHistory.Path = "/BranoZaServer/DeviceManagement/UploadDeviceHistory.aspx";
            this.RvwManagementService = this.AddContentPage("RvwManagementService");
            this.RvwManagementService.Path = "/LicenseServiceServer/VersaWorks/VersaWorksService.svc";
            this.ManagementServiceFS = this.AddContentPage("ManagementServiceFS");
            this.ManagementServiceFS.Path = "/FieldServiceServer/DeviceManagement/DeviceManagementService.svc";
        }
    }
}
