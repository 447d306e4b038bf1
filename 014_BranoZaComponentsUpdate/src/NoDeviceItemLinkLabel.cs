/*
 * Provides a link label placed over the first data row of a grid, and a base downloader that
 * fetches files from a web server. The synchronous methods each hand the URL and local path to a
 * fresh WebClientEx through DownloadFileIfModified. The asynchronous path stores a temporary path
 * and a destination path, starts one shared WebClientEx and forwards its progress events. On
 * completion it moves the temp file onto the destination, copies the Last-Modified header into the
 * file's write time, deletes any leftover temp file, raises DownloadFileCompleted and then clears
 * the client. CancelDownloadAsync reaches that same client under the same lock.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using System.Net;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;

namespace BranoZa.Components.Update
{
    /// <summary>
    /// Link label whose bounds come from the attached grid's layout rather than from its own text
    /// size.
    /// </summary>
    public class NoDeviceItemLinkLabel : DataGridViewNoItemLinkLabel
    {
        #region プロパティ

        public CombinedDeviceInfoList CombinedDeviceInfoList
        {
            get;
            set;
        }

        #endregion // プロパティ

        #region コンストラクタ

        public NoDeviceItemLinkLabel(DataGridView dataGridView)
            : base(dataGridView)
        {
            // AutoSize is off so the bounds set in dataGridView_Layout are kept. Until the first
            // layout the label is one font line high.
            this.AutoSize = false;
            this.TextAlign = ContentAlignment.MiddleCenter;
            this.Height = this.Font.Height;
        }

        #endregion // コンストラクタ

        #region プロテクテッドメソッド

        /// <summary>
        /// 現在の表示状態が適切な状態かどうかを返す。
        /// </summary>
        /// <returns></returns>
        protected override bool IsAvalable()
        {
            // Reports the label as suitable in every state, without checking rows or data.
            return true;
        }

        /// <summary>
        /// 行が変更した際に発生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
        }

        /// <summary>
        /// リンクラベルのレイアウトを変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void dataGridView_Layout(object sender, LayoutEventArgs e)
        {
            // The label always covers row 0, the first data row.
            const int LinkDataGridRowIndex = 0;

            // Returns without moving the label when no grid is attached or the grid has no rows,
            // so the previous bounds stay.
            if (attachedDataGridView == null)
            {
                return;
            }

            if (LinkDataGridRowIndex >= attachedDataGridView.Rows.Count)
            {
                return;
            }

            var dataGridView = this.attachedDataGridView;
            var dataGridRow = dataGridView.Rows[LinkDataGridRowIndex];

            var bounds = new Rectangle();
            bounds.X = 0;
            // Starts just below the column headers and spans the grid's full width, not the column
            // widths. For example, with a header height of 23, a grid width of 400 and a row
            // height of 22, the bounds are (0, 23, 400, 22).
            bounds.Y = dataGridView.ColumnHeadersHeight;
            bounds.Width = dataGridView.Width;
            bounds.Height = dataGridRow.Height;

            this.Bounds = bounds;
        }

        #endregion // プロテクテッドメソッド
    }

    /// <summary>
    /// Supplies the trace source name. Its constructor traces a message after the base constructor
    /// has created the source.
    /// </summary>
    public class ResourceDownloaderEU : ResourceDownloader
    {
        public ResourceDownloaderEU()
        {
            Tracer.TraceInformation("TRACE有効状態");
        }

        protected override string TraceName
        {
            get { return "ResourceDownloaderEU"; }
        }
    }

    /// <summary>
    /// Only one asynchronous download is tracked at a time, because its paths and client live in
    /// single fields.
    /// </summary>
    public abstract class ResourceDownloader : IDisposable
    {
        protected TraceSource Tracer;

        // CancelDownloadAsyncがAsyncCompletedEventArgsでキャンセルできないため自前で用意する
        private WebClientEx _workingClient;

        /// <summary>
        /// Read by the base constructor before any derived constructor body runs, so an override
        /// must not depend on fields of the derived class.
        /// </summary>
        protected abstract string TraceName { get; }

        public ResourceDownloader()
        {
            // The source is created with its level set to Off.
            Tracer = new TraceSource(TraceName, SourceLevels.Off);
        }

        #region DownloadProgressChanged

        public event DownloadProgressChangedEventHandler DownloadProgressChanged;

        protected void RaiseDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            // Copies the delegate to a local first, so an unsubscribe between the null check and
            // the call cannot lead to invoking null.
            var handler = DownloadProgressChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion // DownloadProgressChanged

        #region DownloadFileCompleted

        public event AsyncCompletedEventHandler DownloadFileCompleted;

        protected void RaiseDownloadFileCompleted(AsyncCompletedEventArgs e)
        {
            var handler = DownloadFileCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Builds arguments with no error and no user state. It is used when no download was
        /// needed.
        /// </summary>
        protected void RaiseDownloadFileCompleted(bool cancelled)
        {
            var handler = DownloadFileCompleted;
            if (handler != null)
            {
                handler(this, new AsyncCompletedEventArgs(null, cancelled, null));
            }
        }

        #endregion // DownloadFileCompleted

        private string _downloadTempFilePath;

        private string _downloadDestFilePath;

        /// <summary>
        /// Passes the client's arguments through unchanged, with this downloader as the sender.
        /// </summary>
        private void WebClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            RaiseDownloadProgressChanged(e);
        }

        private void WebClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var client = (WebClient)sender;
            try
            {
                // The destination is touched only on success. On error or cancel, e is passed on
                // unchanged and only the temp file is cleaned up.
                if (e.Error == null && e.Cancelled == false)
                {
                    // Download OK
                    // rename to destination path
                    if (File.Exists(_downloadDestFilePath))
                    {
                        // File.Move throws if the destination exists, so an older copy is removed
                        // first.
                        File.Delete(_downloadDestFilePath);
                    }
                    File.Move(_downloadTempFilePath, _downloadDestFilePath);

                    // Gives the local file the server's modification time when the response
                    // carries a Last-Modified header.
                    if (client.ResponseHeaders != null && client.ResponseHeaders[HttpResponseHeader.LastModified] != null)
                    {
                        // Set LastModifiedTime
                        var lastModified = DateTime.Parse(client.ResponseHeaders[HttpResponseHeader.LastModified]);
                        File.SetLastWriteTime(_downloadDestFilePath, lastModified);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while deleting, moving or parsing the date replaces the arguments, so
                // subscribers see an error instead of success.
                e = new AsyncCompletedEventArgs(ex, false, null);
            }
            finally
            {
                //  delete temp file
                try
                {
                    // Runs on every path. After a successful move the temp file no longer exists,
                    // so nothing is deleted.
                    if (File.Exists(_downloadTempFilePath))
                    {
                        File.Delete(_downloadTempFilePath);
                    }
                }
                catch (Exception)
                {
                    // 削除できなというオチしかない。。。
                }
            }

            // Raised only after temp cleanup, with either the original or the replacement
            // arguments.
            RaiseDownloadFileCompleted(e);

            // The client is cleared only after subscribers have run, so a cancel request made
            // during the event still finds it.
            lock (this)
            {
                _workingClient = null;
            }
        }

        #region Webからのダウンロード処理

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// 更新データ情報保存用ファイルのダウンロード
        /// </summary>
        /// <param name="resourceInfoUrl"></param>
        /// <param name="localFilePath"></param>
        /// <returns>true:ダウンロードします / false:ストレージ上のファイルのほうが新しいためダウンロードしません</returns>
        public virtual bool DownloadUpdateResourceInfo(string resourceInfoUrl, string localFilePath)
        {
            Tracer.TraceInformation("DownloadUpdateResourceInfo");
            Tracer.TraceInformation("  ServerUrl : {0}", resourceInfoUrl);
            Tracer.TraceInformation("  LocalPath : {0}", localFilePath);

            var result = DownloadFileIfModified(resourceInfoUrl, localFilePath);

            Tracer.TraceInformation("  -> {0}", result);
            return result;
        }

        /// <summary>
        /// 更新内容説明ファイルのダウンロード
        /// </summary>
        /// <param name="updateResource"></param>
        /// <param name="serverBaseUri"></param>
        /// <param name="localFilePath"></param>
        /// <returns>true:ダウンロードします / false:ストレージ上のファイルのほうが新しいためダウンロードしません</returns>
        public virtual bool DownloadReleaseNote(UpdateResource updateResource, Uri serverBaseUri, string localFilePath)
        {
            // The relative path is resolved against the base URI. A base ending in ".../upd/" with
            // "a.txt" gives ".../upd/a.txt", while a base ending in ".../upd" without the slash
            // has "upd" replaced.
            var serverUrl = new Uri(serverBaseUri, updateResource.CurrentUpdateInfoFilePath).AbsoluteUri;

            Tracer.TraceInformation("");
            Tracer.TraceInformation("DownloadReleaseNote");
            Tracer.TraceInformation("  ServerUrl : {0}", serverUrl);
            Tracer.TraceInformation("  LocalPath : {0}", localFilePath);

            var result = DownloadFileIfModified(serverUrl, localFilePath);

            Tracer.TraceInformation("  -> {0}", result);
            return result;
        }

        /// <summary>
        /// アップデータのダウンロード
        /// </summary>
        /// <param name="updateResource"></param>
        /// <param name="serverUrl"></param>
        /// <param name="localFilePath"></param>
        /// <returns>true:ダウンロードします / false:ストレージ上のファイルのほうが新しいためダウンロードしません</returns>
        public virtual bool DownloadUpdaterFile(UpdateResource updateResource, string serverUrl, string localFilePath)
        {
            Tracer.TraceInformation("");
            Tracer.TraceInformation("DownloadUpdaterFile");
            Tracer.TraceInformation("  ServerUrl : {0}", serverUrl);
            Tracer.TraceInformation("  LocalPath : {0}", localFilePath);

            var result = DownloadFileIfModified(serverUrl, localFilePath);

            Tracer.TraceInformation("  -> {0}", result);
            return result;
        }

        private bool DownloadFileIfModified(string serverUrl, string localFilePath)
        {
            // Uses a separate client for each call, so it shares no state with the asynchronous
            // download.
            return new WebClientEx().DownloadFileIfModified(serverUrl, localFilePath);
        }

        /// <summary>
        /// Webからのダウンロード処理を非同期で開始する。
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="localFilePath"></param>
        public void DownloadFileAsync(string serverUrl, string localFilePath)
        {
            lock (this)
            {
                // For example, "x.zip" is written to "x.zip.download" and moved to "x.zip" only on
                // success, so a partial download never replaces the destination. A second call
                // replaces these paths and the client.
                _downloadTempFilePath = localFilePath + ".download";
                _downloadDestFilePath = localFilePath;

                // Handlers are attached before the download starts, so no progress or completion
                // event is missed.
                _workingClient = new WebClientEx();
                _workingClient.DownloadProgressChanged += WebClient_DownloadProgressChanged;
                _workingClient.DownloadFileCompleted += WebClient_DownloadFileCompleted;
                _workingClient.DownloadFileAsync(new Uri(serverUrl), _downloadTempFilePath);
            }
        }

        public void DownloadFileAsyncIfModified(string serverUrl, string localFilePath)
        {
            Tracer.TraceInformation("");
            Tracer.TraceInformation("DownloadFileAsyncIfModified");
            Tracer.TraceInformation("  ServerUrl : {0}", serverUrl);
            Tracer.TraceInformation("  LocalPath : {0}", localFilePath);

            // A positive result starts the asynchronous download. Zero or negative raises
            // completion at once on the caller's thread, with no error and not cancelled.
            var comp = WebClientEx.CompareTime(serverUrl, localFilePath);
            if (0 < comp)
            {
                DownloadFileAsync(serverUrl, localFilePath);
            }
            else
            {
                Tracer.TraceInformation("  更新がありませんでした。");
                RaiseDownloadFileCompleted(false);
            }
        }

        /// <summary>
        /// Overridable entry point that forwards to the two-argument version.
        /// </summary>
        public virtual void DownloadFileAsyncIfModified(UpdateResource updateResource, string serverUrl, string localFilePath)
        {
            DownloadFileAsyncIfModified(serverUrl, localFilePath);
        }

        /// <summary>
        /// Webからのダウンロード処理の中止
        /// </summary>
        public void CancelDownloadAsync()
        {
            lock (this)
            {
                // Does nothing when no download is running. Otherwise the completion handler later
                // receives Cancelled and removes the temp file.
                if (_workingClient != null)
                {
                    _workingClient.CancelAsync();
                }
            }
        }

        #endregion // Webからのダウンロード処理
    }
}
