/*
 * Runs installation registration against a list of servers to obtain an installation ID and the
 * server resource file. StartInstallationWork starts a BackgroundWorker whose DoWork runs
 * InstallationWorkStart. That method runs ExecuteInstallation on a dedicated thread held in
 * installationThread, so CancelInstallationWork can abort it. The server loop stops at the first
 * server that succeeds. The per-URL overload uses HasInstallationId and IsServerResourceValid to
 * decide whether to register or only fetch the resource, and subclasses supply the page and the
 * request itself.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Text;
using BranoZa.Common;
using BranoZa.Common.ServerResources;

namespace BranoZa.Components.Core
{
    ///
    /// <summary>サーバの情報取得を伴う インストールサポートの基底クラス</summary>
    ///
    public abstract class InstallationAssistant2 : InstallationAssistant
    {
        /// <summary>
        /// Register asks for a new ID together with the resource. ResourceOnly is used when an ID
        /// exists but the resource is missing or invalid.
        /// </summary>
        protected enum RequestType
        {
            Register,
            ResourceOnly,
        }

        #region protected properties and methods

        protected Thread installationThread;

        protected abstract string RegistrationRelativeUrl { get; }

        protected abstract bool GetInstallationInfo(string url, RequestType requestType, out string id, out ServerResource serverResource);

        protected abstract bool GetInstallationInfo(string url, RequestType requestType, out string id, out string serverResource);

        #endregion

        #region public properties and methods

        public InstallationAssistant2()
        {
            // This is a virtual call in the constructor: the subclass property runs before the
            // subclass constructor body, so it must not rely on fields that the subclass
            // constructor sets.
            ClientRegistrationPage = this.RegistrationRelativeUrl;
        }

        public virtual bool IsInstallationCompleted
        {
            get
            {
                if (!HasInstallationId)
                    return false;
                return IsServerResourceValid();
            }
        }

        protected override bool IsServerResourceContentDummy()
        {
            return false;
        }

        public override void StartInstallationWork()
        {
            installationWorker = new BackgroundWorker();
            installationWorker.DoWork += (s, e) =>
            {
                e.Result = InstallationWorkStart();
            };
            installationWorker.RunWorkerCompleted += (s, e) =>
            {
                InstallationWorkEnd(e);
            };

            installationWorker.RunWorkerAsync();
        }

        protected virtual bool InstallationWorkStart()
        {
            bool result = false;
            Exception error = null;
            ThreadStart procedure = () =>
                {
                    try
                    {
                        TraceInformation("■サーバからインストール情報の取得 [ 開始 ]");
                        result = ExecuteInstallation();
                        TraceInformation("■サーバからインストール情報の取得 [ 終了 ]");
                    }
                    catch (ThreadAbortException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // The failure is stored here and rethrown on the worker thread after Join,
                        // so it reaches the BackgroundWorker's completion instead of escaping a
                        // bare thread.
                        error = ex;
                    }
                };
            installationThread = new Thread(procedure)
            {
                Name = this.GetType().Name,
                IsBackground = false,
            };
            installationThread.Start();
            installationThread.Join();    // 呼び出し元はブロックされる
            // After an abort, error stays null and result keeps false, so a cancelled run
            // completes as a plain failure.
            if (error != null)
                throw error;

            return result;
        }

        protected virtual void InstallationWorkEnd(RunWorkerCompletedEventArgs e)
        {
            OnInstallationWorkCompleted(e);
        }

        protected bool ExecuteInstallation()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                TraceInformation("ネットワーク接続が無効な状態：サーバからインストール情報の取得を行いません。");
                return false;
            }

            bool hasInfo = false;
            // Servers are tried in list order, and the loop stops at the first success; an empty
            // list returns false. Trailing slashes are trimmed before the page is appended, so
            // "srv//" and "/reg" give "srv/reg".
            foreach (string publisher in InstallationIDPublishServerList)
            {
                // 情報取得のための URL を構築する
                string url = publisher.TrimEnd('/') + ClientRegistrationPage;
                TraceInformation("要求先：{0}", url);

                // 情報取得を実行
                hasInfo = ExecuteInstallation(url);

                // 情報が取れた場合、ループを抜けて完了する
                if (hasInfo)
                {
                    TraceInformation("情報のダウンロード完了");
                    break;
                }

                TraceInformation("情報のダウンロード失敗");
            }

            return hasInfo;
        }

        protected bool ExecuteInstallation(string url)
        {
            bool hasInfo = false;

            if (IsInstallationCompleted)
                return true;

            var hasId = this.HasInstallationId;
            var hasResource = IsServerResourceValid();

            RequestType requestType;
            if (!hasId)
            {
                requestType = RequestType.Register;
            }
            else if (!hasResource)
            {
                requestType = RequestType.ResourceOnly;
            }
            else
            {
                return true;
            }

            string id;
            string resourceXml;
            hasInfo = GetInstallationInfo(url, requestType, out id, out resourceXml);

            if (!hasInfo)
                return false;

            // For ResourceOnly the returned id is ignored and the stored InstallationId is kept.
            // In both cases the resource text is written to the file and then reloaded.
            if (requestType == RequestType.Register)
            {
                TraceInformation("取得ID：{0}", id);
                InstallationId = id;
            }
            SaveServerResourceToFile(resourceXml);
            LoadServerResource();

            return hasInfo;
        }

        protected void SaveServerResourceToFile(string text)
        {
            // Overwrites the whole file; Encoding.UTF8 also writes a byte order mark.
            File.WriteAllText(ServerResourceFilePath, text, Encoding.UTF8);
        }

        public override void CancelInstallationWork()
        {
            if (installationThread != null)
            {
                installationThread.Abort();
                installationThread.Join();
                installationThread = null;
            }
        }

        protected override InstallationInfoResponse GetInstallationInfo()
        {
            // This class gets installation data through the URL-taking overloads, so this base
            // hook must not be reached.
            throw new InvalidOperationException("GetInstallationInfo() は使用しません。");
        }

        protected static GeoLocation GetRegionCode()
        {
            var geoId = GetUserGeoID(SYSGEOCLASS.GEOCLASS_NATION);
            var nationId = geoId.ToString();
            // The nation GeoID is parsed from its decimal string, so a number with no named
            // GeoLocation member still converts to that raw value.
            var location = (GeoLocation)Enum.Parse(typeof(GeoLocation), nationId);
            return location;
        }
        #endregion
    }
}
