/*
 * Opens the document behind a clicked link. It first works out the document's server URL and local
 * path, then downloads it on a BackgroundWorker when the server copy is newer. Once the worker
 * finishes, it shows the file on a thread-pool thread, either in the embedded browser, in an
 * external application or by bringing an already open window to the front. The current worker is
 * kept under a lock so a second click is ignored while one download runs. A manual-reset event
 * lets CancelDownloadDocumentAsync end the download's wait early. Steps that touch controls go
 * through the dispatcher helper, whose invoker Initialize sets to View.
 */
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.ProductInfo.Views;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace BranoZa.Components.ProductInfo.Controllers
{
	/// <summary>製品情報パネル コントローラー。</summary>
	public class ProductInfoPanelController
	{
        #region コンストラクタ

		/// <summary>ProductInfoPanelController クラスの新しいインスタンスを初期化します。</summary>
		public ProductInfoPanelController()
		{
            // The trace source takes the runtime type's name, so a derived controller traces under
            // its own name.
            this._tracer = new TraceSource( this.GetType().Name );
		}

        #endregion

        #region プロパティ

        /// <summary>内容表示パネルを取得・設定します。</summary>
        public ProductInfoPanel View { get; set; }

        /// <summary>文書を表示するブラウザを取得・設定します。</summary>
        /// <value>WebBrowser</value>
        public WebBrowser DocumentBrowser { get; set; }

        /// <summary>
        /// ドキュメント ダウンロード中か否かを取得します。
        /// ダウンロード中は、True を返します。
        /// </summary>
        public bool IsDocumentDownloading
        {
            get
            {
                // The same lock guards the assignment in DownloadDocumentAsync, so this read sees
                // either the old worker or the new one, never a torn state.
                lock ( this._downloadWorkerLocker )
                {
                    // Before the first download the field is null, which reads as not downloading.
                    return this._downloadWorker != null && this._downloadWorker.IsBusy;
                }
            }
        }

        #endregion

        #region 操作メソッド

        /// <summary>コントローラーを初期化します。</summary>
        public void Initialize()
        {
            // Hands the panel to the dispatcher helper as the control it uses for UI-thread calls
            // made from the worker and pool threads.
            this._dispatcherHelper.Invoker = this.View;
        }

        /// <summary>リンクのクリック時動作。</summary>
		/// <param name="e">イベント詳細データ。</param>
		public void ExecuteLinkClick(
			LinkLabelLinkClickedEventArgs	e
		)
		{
			string	serverUrl = string.Empty;
			string	localPath = string.Empty;

            // A click during a running download is dropped, not queued, and its link is not marked
            // visited.
            if ( this.IsDocumentDownloading )
            {
                return;
            }

			// 表示する文書 URL とローカル パスを求めます。
			DocumentLibrary.Translation	translation = e.Link.LinkData as DocumentLibrary.Translation;
			// MakeDocumentUrl dereferences translation at once, so the link's LinkData must hold a
			// Translation.
			MakeDocumentUrl( translation, out serverUrl, out localPath );

            // The callback ignores its completion data, so the document is shown after a skipped,
            // failed or cancelled download as well. ShowDocument then falls back to the
            // no-contents page when no local file exists.
            this.DownloadDocumentAsync( serverUrl, localPath, ( e1 ) =>
                {
                    // 文書を表示させます。
                    this.ShowDocumentAsync( localPath, e );
                }
            );
		}

		/// <summary>
		/// ファイル名、言語、機種名から URL とローカル パスを求めます。
		/// </summary>
		/// <param name="translation">文書の訳情報。</param>
		/// <param name="serverUrl">サーバー上の URL を受け取る変数。</param>
		/// <param name="localPath">PC 上のローカルパスを受け取る変数。</param>
		public void MakeDocumentUrl(
            DocumentLibrary.Translation      translation,
			out string		serverUrl,
			out string		localPath
		)
		{
            this._tracer.TraceInformation( "MakeDocumentUrl()" );

            // The series is two owner steps up from the translation, and both the local path and
            // the URL are built from that series plus the translation's file name.
            DocumentLibrary.Series series = translation.Owner.Owner;
            this._tracer.TraceInformation( "対象[{0}]：{1}", translation.Language.Name, series.SeriesName );
            localPath = this.View.FindSeriesAbsolutePath( series, translation.FileName );
            this._tracer.TraceInformation( "Local: " + localPath );

            // ローカル マシンの文書サーバー名 (IP アドレス) を取得する
            string documentServerName = this.View.DocumentLibraryFileUrl;

            Uri url = DocumentLibrary.MakeResourceUrl( documentServerName, series, translation.FileName );
            // AbsoluteUri gives the escaped form of the URL, which is the string later handed back
            // to new Uri in DownloadDocument.
            serverUrl = url.AbsoluteUri;
            this._tracer.TraceInformation( "URL  : " + serverUrl);

		}

        /// <summary>
        /// Returns as soon as the worker is started. downloadCompleted runs from
        /// RunWorkerCompleted, where an exception thrown by DownloadDocument arrives as e.Error
        /// instead of being rethrown.
        /// </summary>
        public void DownloadDocumentAsync( string serverUrl, string localPath, Action<AsyncCompletedEventArgs> downloadCompleted )
        {
            this._tracer.TraceInformation( "ExecuteShowDocument()" );
            this._tracer.TraceInformation( "  server: {0}", serverUrl );
            this._tracer.TraceInformation( "  local : {0}", localPath );

            // A cancel of an earlier download ends only that one.
            this._cancelDownloadDocumentEvent.Reset();

            // ドキュメントをダウンロードする BackgroundWorker を作成します。
            BackgroundWorker newDownloadWorker = new BackgroundWorker();
            newDownloadWorker.DoWork += ( s, e ) =>
                {
                    // サーバーからローカル フォルダにダウンロードします。
                    this.DownloadDocument( serverUrl, localPath );
                };
            newDownloadWorker.RunWorkerCompleted += (s,e) =>
                {
                    downloadCompleted.Invoke( e );
                };

            lock ( this._downloadWorkerLocker )
            {
                // The worker is published before it starts, and the field is never cleared, so
                // IsDocumentDownloading falls back to the worker's IsBusy.
                this._downloadWorker = newDownloadWorker;
            }

            // ダウンロードと表示の処理は、新しい BackgroundWorker に行わせます。
            // BackgroundWorker.RunWorkerAsync() は即座に制御を返却します。
            newDownloadWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and blocks it until the transfer completes or a cancel
        /// arrives, which keeps the worker busy for the whole download.
        /// </summary>
        private void DownloadDocument( string serverUrl, string localPath )
        {
            // ファイル日時を比較。サーバーの日付が新しければ
            // ローカルにダウンロードします。
            try
            {
                // Only a positive result starts a download. When the comparison throws, for
                // example because the server cannot be reached, the download is skipped silently
                // and whatever local copy exists is shown.
                if ( WebClientEx.CompareTime( serverUrl, localPath ) <= 0 )
                {
                    this._tracer.TraceInformation( "ファイル更新無し" );
                    return;
                }
            }
            catch ( Exception )
            {
                return;
            }

            WebClientEx client = new WebClientEx();
            // compEvent is set only by the completion handler, and WaitAny below waits on it.
            var compEvent = new System.Threading.ManualResetEvent( false );
            // ダウンロード待受開始
            client.DownloadProgressChanged += (s,e) =>
                {
                    this._tracer.TraceInformation( "downloading ... {0}%", e.ProgressPercentage );
                    // Each progress event sends the percentage on to the panel's status display.
                    this.NotifyDownloadProgress( e.ProgressPercentage );
                };
            client.DownloadFileCompleted += (s,e) =>
                {
                    this._tracer.TraceInformation( "downloaded: {0}", e.Error );
                    // Completion resets the status to idle before waking the waiting thread, and
                    // it does so on success, error and cancel alike.
                    this.NotifyDownloadCompleted();
                    compEvent.Set();
                };

            // ダウンロード開始。Uri は year/manual/language/filename の構造です。
            client.DownloadFileAsyncEx( new Uri( serverUrl ), localPath );

            // WaitAny returns the lowest index among the set events. So if the transfer has
            // finished and a cancel has also arrived, the result is 0 and the download counts as
            // complete. A cancel set after the Reset in DownloadDocumentAsync, even during the
            // time check, makes this return 1 at once.
            int compIndex = WaitHandle.WaitAny( new ManualResetEvent[] { compEvent, this._cancelDownloadDocumentEvent } );
            switch ( compIndex )
            {
                case 0:
                    this._tracer.TraceInformation( "download ok" );
                    break;
                case 1:
                    this._tracer.TraceInformation( "download canceled" );
                    // Stop ends the transfer too, so no late completion replaces the file.
                    client.CancelAsync();
                    break;
            }

            // The completion handler calls Set on compEvent even after a cancel, so the event is
            // not closed here.
            client.Dispose();
        }

        /// <summary>
        /// Setting the event only affects a DownloadDocument that reaches or sits in WaitAny. With
        /// no download running it has no effect until DownloadDocumentAsync resets it.
        /// </summary>
        public void CancelDownloadDocumentAsync()
        {
            // The cancel event is manual-reset: it stays set until the next download starts.
            this._cancelDownloadDocumentEvent.Set();
        }

        private void ShowDocumentAsync( string localPath, LinkLabelLinkClickedEventArgs e )
        {
            // Display runs on a pool thread so that the process query and process start do not
            // block the thread that raised the completion. Exceptions are traced here, because one
            // escaping a pool thread would end the process.
            ThreadPool.QueueUserWorkItem( o =>
                {
                    try
                    {
                        this.ShowDocument( localPath, e );
                    }
                    catch ( Exception ex ) 
                    {
                        Trace.WriteLine( "ShowDocumentAsync: ドキュメント表示中に例外が発生しました。" );
                        Trace.WriteLine( string.Format( "file: {0}", localPath ) );
                        Trace.WriteLine( ex );
                    }
                }
            );
        }

        private void ShowDocument( string localPath, LinkLabelLinkClickedEventArgs e )
        {
            this._tracer.TraceInformation( "ローカルのファイルを表示" );

            // A null, empty or missing path switches the panel to the document view with the
            // browser's no-contents page.
            if ( string.IsNullOrEmpty( localPath ) || !System.IO.File.Exists( localPath ) )
            {
                this._tracer.TraceInformation( "ローカルのファイルがない" );
                this.SetNoContentsDocument();
                return;
            }

            // The extension is lower-cased, so "Guide.CHM" gives ".chm" and takes the CHM route;
            // every other extension takes the PDF route.
            string ext = System.IO.Path.GetExtension( localPath ).ToLower();

            // ZIP ファイル
            if ( ext == ".zip" )
            {
                this.ShowPdfDocument( localPath, e );
                return;
            }

            // CHM ファイル
            if ( ext == ".chm" )
            {
                this.ShowChmDocument( localPath, e );
                return;
            }

            // それ以外はすべて pdf として扱う
            this.ShowPdfDocument( localPath, e );
        }

        private void ShowPdfDocument( string localPath, LinkLabelLinkClickedEventArgs e )
        {
            // Navigate both opens the file and marks the link visited. The panel is switched to
            // the document view only when the file went into the embedded browser, not when it
            // went to an external application.
            this.Navigate( localPath, e );
            // adobe reader が使えない場合は戻る
            if ( !PdfEnvironment.IsAdobePdfReaderAddOnEnabled )
            {
                return;
            }

            // pdf 表示用に UI を切り替える
            this.SetViewState( ProductInfoPanel.ViewState.Document );
        }

        private void ShowChmDocument( string localPath, LinkLabelLinkClickedEventArgs e )
        {
            Process process = null;

            // 既にそのファイルを開いているプロセスがあるか探す
            try
            {
                // Every process is queried, and the first one whose command line contains the
                // local path counts as already showing this file.
                using ( ManagementClass processClass = new ManagementClass( "Win32_Process" ) )
                {
                    uint pid = processClass.GetInstances().OfType<ManagementBaseObject>()
                        .Where( o =>
                            {
                                string commandLine = o[ "CommandLine" ] as string;

                                if ( commandLine == null )
                                {
                                    return false;
                                }
                                return commandLine.Contains( localPath );
                            }
                        )
                        .Select( o => (uint)o[ "ProcessId" ] )
                        .FirstOrDefault();

                    // FirstOrDefault yields 0 when no process matched, so 0 means open a new
                    // window.
                    if ( pid != 0 )
                    {
                        try
                        {
                            // The process may end between the query and this lookup; process then
                            // stays null and the file is started again.
                            process = Process.GetProcessById( (Int32)pid );
                        }
                        catch ( Exception )
                        {
                            ; // exit/delete 要求中に参照すると、例外が発生します。
                        }
                    }
                }
            }
            catch ( NotImplementedException )
            {
                // Host guard: WMI is not implemented under Mono, so no open window is found and
                // the file is opened anew.
            }

            if ( process != null )
            {
                WindowHelper.BringToFront( process );
            }
            else
            {
                this.StartDocument( localPath );
            }

            // The link is marked visited whether an existing window was raised or a new one
            // started.
            this.SetAsVisited( e );
        }

        /// <summary>
        /// ドキュメントをブラウザで表示します。
        /// ドキュメントは、このメソッド呼び出し前にダウンロード済みであり、
        /// このメソッド内でダウンロードする事は想定しません。
        /// </summary>
        /// <param name="localPath">ローカル上のファイル パス。</param>
        /// <param name="e">リンク クリック時のイベント データ。</param>
        private void Navigate( string localPath, LinkLabelLinkClickedEventArgs e )
        {
            this._dispatcherHelper.CheckInvokeOnUI( () =>
                {
                    // 文書を表示します。
                    if ( PdfEnvironment.IsAdobePdfReaderAddOnEnabled )
                    {
                        // The add-on flag is read here on the UI thread and again in
                        // ShowPdfDocument, so both decisions normally agree.
                        this.DocumentBrowser.Navigate( localPath );
                    }
                    else
                    {
                        this.StartDocument( localPath );
                    }

                    e.Link.Visited = true;
                    DocumentLibrary.Translation translation = e.Link.LinkData as DocumentLibrary.Translation;
                    // Remove returns true only if the translation was still listed as updated, so
                    // the settings are saved once, on the first click after an update.
                    if ( this.View.ProductInfoPanelStatus.UpdateTranslationInfoList.Remove( translation ) )
                    {
                        // 更新情報から削除したので、設定を保存します。
                        this.View.SaveContentPanelSettings();
                    }
                }
            );
        }

        /// <summary>ファイルを関連付けられたアプリケーションで開きます。</summary>
        private void StartDocument( string localPath )
        {
            try
            {
                // This hands the path to the shell, which opens it with the application associated
                // with its file type.
                Process.Start( localPath );
            }
            catch ( Win32Exception ) when ( Environment.OSVersion.Platform == PlatformID.Unix )
            {
                // Host guard: Mono 6 refuses to shell-execute a document ("Access denied",
                // mono/mono#17204) instead of handing it to the desktop's opener, which is started
                // here as it would have been.
                Process.Start( "xdg-open", "\"" + localPath + "\"" );
            }
        }

        /// <summary>
        /// Repeats the visited and update-list handling of Navigate for documents that do not pass
        /// through the browser.
        /// </summary>
        private void SetAsVisited( LinkLabelLinkClickedEventArgs e )
        {
            this._dispatcherHelper.CheckInvokeOnUI( () =>
                {
                    e.Link.Visited = true;
                    DocumentLibrary.Translation translation = e.Link.LinkData as DocumentLibrary.Translation;
                    if ( this.View.ProductInfoPanelStatus.UpdateTranslationInfoList.Remove( translation ) )
                    {
                        // 更新情報から削除したので、設定を保存します。
                        this.View.SaveContentPanelSettings();
                    }
                }
            );
        }

        private void SetNoContentsDocument()
        {
            this._dispatcherHelper.CheckInvokeOnUI( () =>
                {
                    // The panel is switched to the document view even though only the placeholder
                    // page is shown.
                    this.DocumentBrowser.SetNoContentsDocument();
                    this.View.SetViewState( ProductInfoPanel.ViewState.Document );
                }
            );
        }

        private void SetViewState( ProductInfoPanel.ViewState state )
        {
            this._dispatcherHelper.CheckInvokeOnUI( () =>
                {
                    this.View.SetViewState( state );
                }
            );
        }

        private string MakeHtmlDirectory( string filename )
        {
            string drive = string.Empty;
            // With drive empty, the outer path is the directory plus the file name without its
            // extension, e.g. "docs\a\guide.pdf" gives "docs\a\guide".
            return System.IO.Path.Combine(
                System.IO.Path.Combine( drive, System.IO.Path.GetDirectoryName( filename ) ),
                System.IO.Path.GetFileNameWithoutExtension( filename ) );
        }

        private void NotifyDownloadProgress( Int32 percentage )
        {
            OperationStatus status = OperationStatus.BusyServerToPC;
            // The busy status carries the percentage to the panel; null is passed as the status's
            // second argument on every call.
            status.ProgressPercentage = percentage;
            this.View.UpdateStatus( status, null );
        }

        private void NotifyDownloadCompleted()
        {
            this.View.UpdateStatus( OperationStatus.Idle, null );
        }

        #endregion

        #region フィールド

        private TraceSource _tracer;
        private DispatcherHelper _dispatcherHelper = new DispatcherHelper();

        /// <summary>
        /// Holds the most recently started worker; it is read and written only under
        /// _downloadWorkerLocker.
        /// </summary>
        private BackgroundWorker _downloadWorker;
        private readonly object _downloadWorkerLocker = new object();

        /// <summary>
        /// The event starts unset and is shared by every download this controller runs, each of
        /// which resets it when it starts.
        /// </summary>
        private readonly ManualResetEvent _cancelDownloadDocumentEvent = new ManualResetEvent( false );

        #endregion
	}
}
