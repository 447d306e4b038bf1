/*
 * Runs installation against the first publisher server: it fetches an installation ID when none is
 * stored, then requests the server resource only if it has changed. StartInstallationWork starts a
 * BackgroundWorker whose DoWork runs ProcessInstallation on a dedicated foreground thread held in
 * _installationThread, so CancelInstallationWork can abort it. The outcome returns as the worker's
 * Result, and ProcessInstallationWorkEnd handles completion. Every exception from
 * ProcessInstallation, an abort included, is logged and becomes a false result. A 404 on the
 * resource request falls back to the base class's full retrieval unless the local file is already
 * valid.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Xml.Linq;
using BranoZa.Common;
using BranoZa.Common.ServerResources;

namespace BranoZa.Components.Core
{
    ///
    /// <summary>サーバの情報取得を伴う インストールサポートの基底クラス</summary>
    ///
    public abstract class InstallationAssistant3 : InstallationAssistant
    {
        #region public メソッド
        public override Version RequireServerResourceVersion { get { return new Version("1.5.0.3"); } }

        #region 作業スレッドの生成と管理
        /// <summary>
        /// Set only while the worker waits on it, and cleared after Join, so a later cancel does
        /// nothing.
        /// </summary>
        private Thread _installationThread;

        private void OnInstallationWorkStart(DoWorkEventArgs e)
        {
            bool result = false;

            _installationThread = new Thread(obj =>
            {
                try
                {
                    TraceInformation("■サーバからインストール情報の取得 [ 開始 ]");
                    result = ProcessInstallation();
                }
                catch (ThreadAbortException)
                {
                    // The abort is only logged; without ResetAbort the runtime rethrows it after
                    // this block. The finally block still logs, and result keeps false.
                    TraceInformation("インストール情報の取得がキャンセルされました。");
                }
                catch (Exception ex)
                {
                    TraceInformation("インストール情報の取得中に例外が発生しました。");
                    TraceInformation("{0}: {1}", ex.GetType().FullName, ex.Message);
                    result = false;
                }
                finally
                {
                    TraceInformation("■サーバからインストール情報の取得 [ 終了 ]");
                }
            })
            {
                Name = GetType().Name,
                IsBackground = false,
            };

            _installationThread.Start();
            _installationThread.Join();    // 呼び出し元はブロックされる
            _installationThread = null;    // キャンセル要請に備えて参照をクリア

            // Exceptions from ProcessInstallation never leave the worker thread, so the completion
            // args carry a Boolean Result rather than an Error.
            e.Result = result;
        }

        private void OnInstallationWorkEnd(RunWorkerCompletedEventArgs e)
        {
            TraceInformation("■インストール作業終了処理[ 開始 ]");
            ProcessInstallationWorkEnd(e);
            TraceInformation("■インストール作業終了処理[ 終了 ]");
        }

        public override void StartInstallationWork()
        {
            installationWorker = new BackgroundWorker();
            installationWorker.DoWork += (s, e) =>
            {
                OnInstallationWorkStart(e);
            };
            installationWorker.RunWorkerCompleted += (s, e) =>
            {
                OnInstallationWorkEnd(e);
            };

            installationWorker.RunWorkerAsync();
        }

        public override void CancelInstallationWork()
        {
            if (_installationThread != null)
            {
                _installationThread.Abort();
                // There is no Join here; the worker's Join in OnInstallationWorkStart waits for
                // the aborted thread and then reports false.
                _installationThread = null;
            }
        }
        #endregion

        protected virtual bool ProcessInstallation()
        {
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                TraceInformation("ネットワーク接続が無効な状態：サーバからインストール情報の取得を行いません。");
                return false;
            }

            // Only the first server is used. An empty list throws, which the worker thread logs as
            // a false result.
            string requestFromServer = InstallationIDPublishServerList[0];
            TraceInformation("要求先サーバー：{0}", requestFromServer);
            if (!HasInstallationId)
            {
                string id = GetInstallationId(requestFromServer);
                // A null or empty ID, whether from a failed download or a failed parse, stops the
                // run before any resource request.
                if (string.IsNullOrEmpty(id))
                    return false;

                TraceInformation("取得ID：{0}", id);
                InstallationId = id;
            }

            try
            {
                // Its Boolean result is not used, so an unchanged resource still counts as
                // success.
                DownloadServerResource(requestFromServer);
            }
            catch (WebException webEx)
            {
                // Only a 404 falls back to local or full resource retrieval; any other HTTP error,
                // or no answer at all, is rethrown.
                if ((webEx.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                    return GetServerResourceFromServerIfNeedle();
                else
                    throw;
            }
            return true;
        }

        protected virtual string GetInstallationId(string serverAddress)
        {
            TraceInformation("■インストールIDの取得");
            // A base address without a trailing slash loses its last path segment when resolved,
            // and a page path starting with '/' replaces the base path entirely.
            Uri uri = new Uri(new Uri(serverAddress), ClientRegistrationPage);
            TraceInformation("要求先：{0}", uri);

            XElement element = null;
            try
            {
                using (var client = new WebClientEx())
                {
                    element = client.DownloadElement(uri);
                    TraceInformation("情報のダウンロード完了");
                }
            }
            catch (Exception e)
            {
                TraceInformation("ダウンロード情報が不正！");
                TraceInformation(e.Message);
                return null;
            }

            // Download failures and conversion failures are logged separately, and both return
            // null.
            try
            {
                return InstallationInfoResponse.Create(element).InstallationID.ToString();
            }
            catch (Exception e)
            {
                TraceInformation("ダウンロードした情報の変換に失敗！");
                TraceInformation(e.Message);
                return null;
            }
        }

        protected virtual bool DownloadServerResource(string serverAddress)
        {
            TraceInformation("サーバーリソースの取得");
            Uri uri = new Uri(new Uri(serverAddress), "BranoZaServer/GetServerResource.ashx");
            var getFileClient = new GetFileContentsClient();
            // When this returns true the resource is reloaded into memory; otherwise the loaded
            // state is left as is.
            bool result = getFileClient.DownloadIfModified(uri.AbsoluteUri, ServerResourceFilePath);
            if (result)
            {
                TraceInformation("サーバーリソースを更新しました。");
                LoadServerResource();
                return result;
            }
            TraceInformation("サーバーリソースの更新はありません。");
            return result;
        }

        // 待ち時間なし版。ローカルにファイルがない場合はいきなりサーバを参照
        private bool GetServerResourceFromServerIfNeedle()
        {
            // A valid local resource avoids any request.
            if (IsServerResourceValid())
                return true;

            bool result = GetServerResourceFromServer();

            // ファイルを再生成した場合、サーバ未検温状態を示す日付に設定する
            if (result && File.Exists(ServerResourceFilePath))
            {
                // サーバ上のファイル形式を2014/1/1 0:00とし、サーバを検温した状態を示す日付情報とする
                var dummyValue = new DateTime(2014, 1, 1);
                // The file's last write time is set to a fixed value rather than the time it was
                // regenerated.
                File.SetLastWriteTime(ServerResourceFilePath, dummyValue);
            }
            return result;
        }

        protected virtual void ProcessInstallationWorkEnd(RunWorkerCompletedEventArgs e)
        {
            // Overridable completion step; the default only forwards the worker args.
            OnInstallationWorkCompleted(e);
        }
        #endregion

    }
}
