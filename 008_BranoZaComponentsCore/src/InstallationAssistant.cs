/*
 * Obtains an installation ID and a server resource from a list of publish servers and keeps the
 * resource in a local XML file. StartInstallationWork runs on a BackgroundWorker: without an ID it
 * requests one; with an ID and a valid local file it needs no server call; otherwise it refreshes
 * the resource. The resulting flag reaches InstallationWorkCompleted. Server calls go through
 * GetInstallationInfo, which tries each server in list order and sends the nation geo ID and the
 * current installation ID as headers. The single serverResource object is updated in place by
 * loading XML into it.
 */
using System;
using System.Xml.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.ComponentModel;
using BranoZa.Common.ServerResources;
using BranoZa.Common;

namespace BranoZa.Components.Core
{
    public abstract class InstallationAssistant
    {
        /// <summary>
        /// Page path appended to each publish server address. It begins with a slash, which is why
        /// server entries lose their trailing slashes before the two are joined.
        /// </summary>
        public const string DEFAULT_REGISTRATION_PAGE = "/BranoZaServer/CustomerManagement/ClientRegistration.aspx";

        /// <summary>
        /// InstallationAssistnatのインスタンスは、アプリケーションで一つである。
        /// new を使い独自のインスタンスを生成したときは、新規インスタンスで置き換えをおこない、古いインスタンスについてはメモリリークを許容する
        /// </summary>
        private InstallationAssistant instance;

        /// <summary>
        /// The text of uint.MaxValue marks a missing ID. HasInstallationId compares against it, and
        /// the constructor starts installationId at the same text.
        /// </summary>
        public static readonly string InvalidInstallationId = uint.MaxValue.ToString();
        protected string installationId;

        protected ServerResource serverResource;
        /// <summary>
        /// Replaced by a new worker on each StartInstallationWork call, so InstallationIsBusy and
        /// CancelInstallationWork act on the most recent run.
        /// </summary>
        protected BackgroundWorker installationWorker = new BackgroundWorker();

        // 参考：
        // 国または地域情報: GEOCLASS 列挙型 http://msdn.microsoft.com/ja-jp/library/cc231863.aspx
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        protected static extern IntPtr GetUserGeoID(SYSGEOCLASS geoClass);

        /// <summary>
        /// Nation is the geo class whose ID is sent in the GeographicID header.
        /// </summary>
        protected enum SYSGEOCLASS : uint
        {
            GEOCLASS_NATION = 16,
        }

        public InstallationAssistant()
        {
            if (instance != null)
            {
                throw new Exception("インストールアシスタントはアプリケーションに１つしか存在できません。");
            }
            instance = this;
            // Defaults are the standard registration page, an empty server list (so server calls
            // find nothing until the list is set) and no installation ID.
            ClientRegistrationPage = DEFAULT_REGISTRATION_PAGE;
            InstallationIDPublishServerList = new string[0];

            installationId = uint.MaxValue.ToString();

            serverResource = new ServerResource();
        }

        /// <summary>
        /// IsServerResourceValid rejects a local resource whose version is lower than this.
        /// </summary>
        public abstract Version RequireServerResourceVersion { get; }

        #region インストールID取得

        public string InstallerInfoFilePath
        {
            get;
            set;
        }

        public string ClientRegistrationPage { get; set; }

        public string[] InstallationIDPublishServerList { get; set; }

        public virtual string InstallationId
        {
            get { return installationId; }
            set
            {
                installationId = value;
            }
        }

        public virtual bool HasInstallationId
        {
            get
            {
                // This is a plain string comparison, so any text other than the marker counts as
                // an ID.
                if (this.InstallationId != InvalidInstallationId)
                {
                    return true;
                }
                return false;
            }
        }

        #region 非同期処理

        public event RunWorkerCompletedEventHandler InstallationWorkCompleted;

        public virtual void StartInstallationWork()
        {
            installationWorker = new BackgroundWorker();
            installationWorker.DoWork += new DoWorkEventHandler(installationWorker_DoWork);
            installationWorker.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(installationWorker_RunWorkerCompleted);
            installationWorker.RunWorkerAsync();
        }

        void installationWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Three cases. With no ID, the work requests one, which also stores the resource. With
            // an ID and a valid local file, no network call is made. With an ID but a missing or
            // outdated file, it asks the server for a newer resource.
            e.Result = false;
            if (!HasInstallationId)
            {
                e.Result = GetInstallationIdFromServer();
            }
            else if (IsServerResourceValid() == true)
            {
                e.Result = true;
            }
            else
            {
                e.Result = GetServerResourceFromServer();
            }
        }

        void installationWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Forwards the worker's completion arguments. Their Result holds the bool from DoWork,
            // and Error holds any exception thrown there.
            if (InstallationWorkCompleted != null)
                InstallationWorkCompleted(this, e);
        }

        protected virtual void OnInstallationWorkCompleted(RunWorkerCompletedEventArgs e)
        {
            if (InstallationWorkCompleted != null)
                InstallationWorkCompleted(this, e);
        }

        public virtual void CancelInstallationWork()
        {
            // CancelAsync throws unless WorkerSupportsCancellation is true, so the flag is set
            // first.
            installationWorker.WorkerSupportsCancellation = true;
            installationWorker.CancelAsync();
        }

        public virtual bool InstallationIsBusy
        {
            get { return installationWorker.IsBusy; }
        }

        #endregion

        /// <summary>
        /// インストールIDをサーバから取り、保存する。
        /// </summary>
        public bool GetInstallationIdFromServer()
        {
            InstallationInfoResponse response = null;

            //取得済み
            if (HasInstallationId) return true;

            // 取得
            response = GetInstallationInfo();
            // On success, the ID is taken from the response, and the resource goes through the
            // ServerResource setter, which merges it into the existing object and writes the file.
            if (response != null)
            {
                installationId = response.InstallationID.ToString();

                // コードを簡潔に保つため setter のコードをわざと使う
                this.ServerResource = response.ServerResource;
                return true;
            }
            return false;
        }


        /// <summary>
        /// リモートの ServerResource が新しい場合、サーバから要求する
        /// installationId が存在することが前提
        /// </summary>
        public bool GetServerResourceFromServer()
        {
            // Without an ID this reports failure at once, before any server call.
            if (!HasInstallationId) return false;

            var response = GetInstallationInfo();
            if (response != null)
            {
                // The server copy is handed to UpdateNewVersion on the current object, and then
                // the file is rewritten.
                this.ServerResource.UpdateNewVersion(response.ServerResource);
                SaveServerResource();
                return true;
            }
            return false;
        }

        protected virtual InstallationInfoResponse GetInstallationInfo()
        {
            InstallationInfoResponse response = null;

            //サーバからの取得する【ネットワーク接続あり、インストールIDあり】
            XElement document = null;

            // With no network available this returns null at once, which both callers treat as
            // failure.
            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                TraceInformation("ネットワーク接続が無効な状態：サーバからインストール情報の取得を行いません。");
                return null;
            }

            var webClient = new WebClientEx();
            SetGeoIDHeader(webClient);
            // Sent on every attempt; before an ID exists, the header carries the marker text.
            webClient.Headers["InstallationId"] = InstallationId;

            TraceInformation("■サーバからインストール情報の取得 [ 開始 ]");
            // Servers are tried in list order until one returns a document. A null document or an
            // exception moves on to the next server, and an empty list leaves document null.
            for (var i = 0; i < InstallationIDPublishServerList.Length; i++)
            {
                try
                {
                    // TrimEnd removes every trailing slash, so the leading slash of the page path
                    // is not doubled.
                    var infoUri = InstallationIDPublishServerList[i].TrimEnd('/') + ClientRegistrationPage;
                    TraceInformation("要求先[{0}]：{1}", i, infoUri);
                    document = webClient.DownloadElement(infoUri);
                    if (document != null)
                    {
                        TraceInformation("情報のダウンロード完了");
                        break;
                    }
                    else
                    {
                        TraceInformation("ダウンロード情報が不正！");
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }

            // Conversion failures are logged and leave response null instead of propagating.
            try
            {
                if (document != null)
                {
                    TraceInformation("ダウンロードした情報を変換");
                    response = InstallationInfoResponse.Create(document);
                }
            }
            catch (Exception ex)
            {
                TraceInformation("ダウンロードした情報の変換に失敗！");
                Trace.WriteLine(ex.Message);
            }

            if (response != null)
            {
                TraceInformation("取得ID：{0}", response.InstallationID);
            }
            else
            {
                TraceInformation("情報取得に失敗");
            }

            TraceInformation("■サーバからインストール情報の取得 [ 終了 ]");
            return response;
        }

        protected void TraceInformation(string message)
        {
            // Passing the message as the argument of a {0} format keeps braces inside it from
            // being read as format items.
            TraceInformation("{0}", message);
        }

        protected void TraceInformation(string format, params object[] args)
        {
            string message = string.Format(format, args);
            Trace.WriteLine("InstallationAssistant：" + message);
        }

        protected void SetGeoIDHeader(WebClient client)
        {
            // The geo ID comes back as a pointer-sized value and is sent as its decimal text.
            IntPtr geoId = GetUserGeoID(SYSGEOCLASS.GEOCLASS_NATION);
            client.Headers.Add("GeographicID", geoId.ToString());
        }

        #endregion

        #region ServerResource 取得

        /// <summary>
        /// すべてのサーバで取得失敗した場合、デフォルト値を返す。
        /// メモリ内部のキャッシュから取得。ファイルへは書き出ししない。
        /// </summary>
        public virtual ServerResource ServerResource
        {
            get
            {
                return serverResource;
            }
            protected set
            {
                // Copies by serializing the given resource and loading that XML into the existing
                // object, so holders of the old reference see the new values; the file is then
                // saved.
                var resourceElement = value.ToElement();
                this.serverResource.Load(resourceElement);
                SaveServerResource();
            }
        }

        /// <summary>
        /// サーバーリソースのファイルパスを取得/設定
        /// </summary>
        public virtual string ServerResourceFilePath { get; set; }

        /// <summary>
        /// ローカルのサーバーリソースを読み込む。
        /// </summary>
        public virtual bool LoadServerResource()
        {
            try
            {
                string filePath = ServerResourceFilePath;
                // A missing file is not an error: the in-memory resource is left as it is and true
                // is returned.
                if (System.IO.File.Exists(filePath))
                {
                    var xmlServerResource = ServerResource.Load(filePath);

                    // 公開URLとDefaultServer(DataSyncServer)のアドレスが整合をとれてない状態はおかしいです。
                    if (string.IsNullOrEmpty(xmlServerResource.DefaultServer))
                    {
                        // Takes the first publish server. With an empty list, the index throws and
                        // the catch below turns that into false.
                        var defaultServer = InstallationIDPublishServerList[0];
                        xmlServerResource.DefaultServer = defaultServer;
                    }
                    var resourceElement = xmlServerResource.ToElement();
                    // Loaded into the existing object, as in the ServerResource setter, instead of
                    // replacing the reference.
                    this.serverResource.Load(resourceElement);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ローカルのサーバーリソースを書き換える
        /// </summary>
        public virtual bool SaveServerResource()
        {
            // A resource with no authentication path is treated as placeholder content; it is not
            // written, and false is returned.
            if (IsServerResourceContentDummy())
            {
                return false;
            }
            try
            {
                string filePath = ServerResourceFilePath;
                if (serverResource != null)
                {
                    this.serverResource.Save(filePath);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return false;
            }
            return true;
        }

        protected virtual bool IsServerResourceContentDummy()
        {
            if (string.IsNullOrEmpty(serverResource.BrivaVoId.Authentication.Path))
                return true;
            return false;
        }

        /// <summary>
        /// ローカルに保存されているServerResourceファイル有効性。
        /// サーバとの通信では、バージョンの比較などは行わないという理由から、独自メソッドになっています。
        /// </summary>
        protected virtual bool IsServerResourceValid()
        {
            // 本来はUpdateロジックがあるが、簡略化している。
            // RequireServerResourceVersion 以上のバージョンか
            if (!System.IO.File.Exists(ServerResourceFilePath))
            {
                Trace.WriteLine($"InstallationAssistant: サーバーリソースが存在しません。");
                return false;
            }

            // Only a strictly lower version fails this check; a version equal to
            // RequireServerResourceVersion passes.
            if (serverResource.Version < RequireServerResourceVersion)
            {
                Trace.WriteLine($"InstallationAssistant: サーバーリソース({serverResource.Version}) は要求リソースバージョン {RequireServerResourceVersion} 未満です。");
                return false;
            }

            return true;
        }

        #endregion
    }
}
