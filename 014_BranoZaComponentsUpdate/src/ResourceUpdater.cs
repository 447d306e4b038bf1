/*
 * Downloads an updater executable on a worker thread, optionally followed by a second updater held
 * in DeviceResourceUpdater, then launches them as processes and reports each stage through events.
 * StartUpdate stores the paths in PathParameters and starts Update on a new thread. Update calls
 * DownloadUpdaterFile, which blocks on a ManualResetEvent until the downloader made by
 * CreateResourceDownloader signals completion, and then runs the downloaded file. Progress of the
 * two downloads is folded into one 0–100 range: the first half for this updater and the second
 * half for the device one. Only UpdateIsEnd is marshalled through SynchronizeObject; every other
 * event fires on the worker thread.
 */
using System;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using BranoZa.Components.DeviceSetting;

namespace BranoZa.Components.Update
{
    /// <summary>
    /// 更新機能クラス
    /// </summary>
    internal class ResourceUpdater
    {
        #region フィールド

        /// <summary>
        /// Factory called once per download to get a fresh ResourceDownloader, which is disposed
        /// when that download ends. If it is null, the call throws and Update ends with
        /// FailToDownlaodUpdater.
        /// </summary>
        internal Func<ResourceDownloader> CreateResourceDownloader;

        #endregion // フィールド

        #region プロパティ

        /// <summary>
        /// StartUpdate sets this for this instance. DeviceResourceUpdater never goes through
        /// StartUpdate here, so the caller must assign its PathParameters before its download and
        /// run read them.
        /// </summary>
        public ResourcePaths PathParameters
        {
            get;
            set;
        }

        /// <summary>
        /// Optional second updater, downloaded and run after this one. When it is non-null, this
        /// download reports 0–50 and its download reports 50–100. Its updater runs only if this
        /// updater exited with code 0 or was not awaited.
        /// </summary>
        public ResourceUpdater DeviceResourceUpdater
        {
            get;
            set;
        }

        /// <summary>
        /// リソース
        /// </summary>
        public UpdateResource UpdateResource
        {
            get;
            set;
        }

        #endregion // プロパティ

        /// <summary>
        /// Forwards progress of this instance's own download. A repeat of the last raw percentage
        /// is dropped. When a device download follows, the value is halved with integer division,
        /// e.g. 75 becomes 37, so this stage never reports beyond 50.
        /// </summary>
        void ResourceDownloader_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            lock (sender)
            {
                if (e.ProgressPercentage == _workingDownloaderProgress)
                {
                    return;
                }

                const int Divider = 2;

                var v = e.ProgressPercentage;
                if (DeviceResourceUpdater != null)
                {
                    v /= Divider;
                }

                if (DownloadProgressChanged != null)
                {
                    DownloadProgressChanged(this, new ProgressChangedEventArgs(v, null));
                }

                // Stores the raw, unscaled percentage, since the duplicate check compares raw
                // values.
                _workingDownloaderProgress = e.ProgressPercentage;
            }
        }

        /// <summary>
        /// Downloader in use while DownloadUpdaterFile waits, kept so CancelDownloadAsync on
        /// another thread can reach it; null otherwise.
        /// </summary>
        private ResourceDownloader _workingDownloader;

        /// <summary>
        /// Last raw percentage forwarded. It is reset to 0 before each download, so a new stage's
        /// first value counts as a duplicate only if it is 0.
        /// </summary>
        private int _workingDownloaderProgress;

        /// <summary>
        /// Receives the progress already forwarded by DeviceResourceUpdater (sender is that
        /// updater) and maps it onto 50–100: 40 becomes 50 + 20 = 70, and 100 becomes 100.
        /// </summary>
        private void DeviceResourceUpdater_DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lock (sender)
            {
                if (e.ProgressPercentage == _workingDownloaderProgress)
                {
                    return;
                }

                const int Divider = 2;
                var addValue = e.ProgressPercentage / Divider;

                var v = 50 + addValue;

                if (DownloadProgressChanged != null)
                {
                    DownloadProgressChanged(this, new ProgressChangedEventArgs(v, null));
                }

                _workingDownloaderProgress = e.ProgressPercentage;
            }
        }

        #region 更新終了イベント

        /// <summary>
        /// Outcome passed in UpdateIsEndEventArgs; None is used when a download was cancelled.
        /// </summary>
        public enum EndType
        {
            None,

            /// <summary>
            /// 正常終了
            /// </summary>
            Completed,
            
            /// <summary>
            /// アップデータのダウンロードに失敗した場合
            /// </summary>
            FailToDownlaodUpdater,

            /// <summary>
            /// アップデータの実行に失敗した場合
            /// </summary>
            FailToExecuteUpdater,
        }

        /// <summary>
        /// Raised only when SynchronizeObject is also set, and then on that object's thread.
        /// Setting both also makes the worker wait for the updater process to exit.
        /// </summary>
        public event UpdateIsEndEventHander UpdateIsEnd;

        /// <summary>
        /// Carries the outcome and the AttachedObject value at the time the event is raised.
        /// </summary>
        public class UpdateIsEndEventArgs : EventArgs
        {
            private EndType type;
            public UpdateIsEndEventArgs(EndType type_, object attachedObject_)
            {
                this.Type = type_;
                this.AttachedObject = attachedObject_;
            }

            public EndType Type
            {
                get { return type; }
                set { type = value; }
            }

            private object attachedObject;
            public object AttachedObject
            {
                get { return attachedObject; }
                set { attachedObject = value; }
            }
        }

        public delegate void UpdateIsEndEventHander(object sender, UpdateIsEndEventArgs e);

        #endregion

        #region ダウンロード開始/終了イベント

        public event EventHandler DownloadFileStarted;
        public event EventHandler DownloadFileCompleted;

        #endregion // ダウンロード開始/終了イベント

        #region ダウンロード進捗イベント

        public event ProgressChangedEventHandler DownloadProgressChanged;

        #endregion // ダウンロード進捗イベント

        #region アップデータ開始/完了イベント

        public event EventHandler UpdaterStarting;
        public event EventHandler UpdaterStarted;

        #endregion // アップデータ開始完了イベント

        #region アップデータ起動中止イベント

        public event EventHandler UpdaterProcessStartCanceled;

        #endregion // アップデータ起動中止イベント

        /// <summary>
        /// Idle is restored each time InvokeUpdateIsEndEvent runs, whether or not the event is
        /// delivered.
        /// </summary>
        public enum UpdaterStatus
        {
            /// <summary>
            /// アップデータが動作していない状態
            /// </summary>
            Idle,

            /// <summary>
            /// アップデータをダウンロード中
            /// </summary>
            DownlaodingUpdater,

            /// <summary>
            /// アップデート中
            /// </summary>
            Updating,
        }

        private UpdaterStatus status = UpdaterStatus.Idle;
        public UpdaterStatus Status
        {
            get { return this.status; }
        }

        /// <summary>
        /// Target used to marshal UpdateIsEnd onto another thread.
        /// </summary>
        private ISynchronizeInvoke synchronizeObject;
        public ISynchronizeInvoke SynchronizeObject
        {
            get { return synchronizeObject; }
            set { synchronizeObject = value; }
        }

        private object attachedObject;
        public object AttachedObject
        {
            get { return attachedObject; }
            set { attachedObject = value; }
        }

        /// <summary>
        /// Native error code carried by the Win32Exception from Process.Start when the launch is
        /// cancelled; Update handles it apart from other start failures.
        /// </summary>
        private const int WIN32_ERROR_CANCELLED = 1223;

        /// <summary>
        /// Returns at once. The work runs on a new foreground thread, and results come back only
        /// through the events.
        /// </summary>
        public void StartUpdate(string downloadFolderPathClient, string updaterPathServer, string updateInfoPathServer, string updaterCommandLineArguments)
        {
            var t = new Thread(this.Update);

            // Assigned before the thread starts because DownloadUpdaterFile and ExecuteUpdaterFile
            // read PathParameters rather than the argument passed to Update.
            PathParameters = new ResourcePaths(downloadFolderPathClient, updaterPathServer, updateInfoPathServer, updaterCommandLineArguments);

            t.Start(PathParameters);
        }

        /// <summary>
        /// Paths as given to StartUpdate: a local download folder, the updater location on the
        /// server (whose file name also names the local copy), an update-info path and the
        /// updater's arguments.
        /// </summary>
        internal class ResourcePaths
        {
            string downloadFolderPath;
            public string DownloadFolderPath
            {
                get { return downloadFolderPath; }
            }

            string updaterPath;
            public string UpdaterPath
            {
                get { return updaterPath; }
            }

            string updateInfoPath;
            public string UpdateInfoPath
            {
                get { return updateInfoPath; }
                set { updateInfoPath = value; }
            }

            string updaterCommandLineArguments;
            public string UpdaterCommandLineArguments
            {
                get { return updaterCommandLineArguments; }
                set { updaterCommandLineArguments = value; }
            }

            public ResourcePaths(string downloadFolderPathOnClient, string updaterPathOnServer, string updateInfoPathOnServer, string updaterCommandLineArguments_)
            {
                downloadFolderPath = downloadFolderPathOnClient;
                updaterPath = updaterPathOnServer;
                updateInfoPath = updateInfoPathOnServer;
                updaterCommandLineArguments = updaterCommandLineArguments_;
            }

        }


        /// <summary>
        /// 更新の実行
        /// </summary>
        /// <param name="obj"></param>
        void Update(object obj)
        {
            // Runs on the worker thread: the download or downloads, then starting the updater, an
            // optional wait for it, then the device updater. Every failure or cancel path returns
            // early after raising its events, so Completed is raised only when all steps succeed.
            this.status = UpdaterStatus.DownlaodingUpdater;

            var paths = obj as ResourcePaths;
            var updaterFileName = paths.DownloadFolderPath + "\\" + Path.GetFileName(paths.UpdaterPath);

            try
            {
                if (this.DownloadFileStarted != null)
                {
                    DownloadFileStarted(this, EventArgs.Empty);
                }

                bool cancelled;

                // スタンドアローンの更新
                this.DownloadUpdaterFile(true, out cancelled);
                // A cancelled download ends with EndType.None and no updater is started;
                // DownloadFileCompleted still fires from the finally block.
                if (cancelled)
                {
                    InvokeUpdateIsEndEvent(EndType.None);
                    return;
                }

                // 各デバイスの更新
                if (this.DeviceResourceUpdater != null)
                {
                    // Subscribed here so the device download reports on 50–100. The counter is
                    // reset because it still holds the first download's last value, e.g. 100,
                    // which would otherwise suppress a matching device value.
                    this.DeviceResourceUpdater.DownloadProgressChanged += DeviceResourceUpdater_DownloadProgressChanged;
                    this._workingDownloaderProgress = 0;

                    // Uses the device instance's own PathParameters, UpdateResource and
                    // CreateResourceDownloader; any error it rethrows lands in the catch below.
                    this.DeviceResourceUpdater.DownloadUpdaterFile(true, out cancelled);
                    if (cancelled)
                    {
                        InvokeUpdateIsEndEvent(EndType.None);
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // Any download error, including one from DeviceResourceUpdater, reports the start
                // as cancelled and then ends with FailToDownlaodUpdater.
                RaiseUpdaterProcessStartCanceled();
                InvokeUpdateIsEndEvent(EndType.FailToDownlaodUpdater);
                return;
            }
            finally
            {
                // Fires on success, cancel and failure alike, before the process stage or the end
                // event.
                if (DownloadFileCompleted != null)
                {
                    DownloadFileCompleted(this, EventArgs.Empty);
                }
            }

            var updaterProc = new Process();
            updaterProc.StartInfo.FileName = updaterFileName;
            updaterProc.StartInfo.Arguments = paths.UpdaterCommandLineArguments;

            try
            {
                if (UpdaterStarting != null)
                {
                    UpdaterStarting(this, EventArgs.Empty);
                }

                updaterProc.Start();

                if (UpdaterStarted != null)
                {
                    UpdaterStarted(this, EventArgs.Empty);
                }

                this.status = UpdaterStatus.Updating;
            }
            catch (Win32Exception e)
            {
                Trace.WriteLine(e.ToString());

                // A cancelled start raises only UpdaterProcessStartCanceled, so UpdateIsEnd is not
                // raised on that path; other Win32 errors end with FailToExecuteUpdater.
                if (e.NativeErrorCode == WIN32_ERROR_CANCELLED)
                {
                    RaiseUpdaterProcessStartCanceled();
                }
                else
                {
                    InvokeUpdateIsEndEvent(EndType.FailToExecuteUpdater);
                }
                return;
            }
            catch (Exception)
            {
                InvokeUpdateIsEndEvent(EndType.FailToExecuteUpdater);
                return;
            }

            // Waits only when the end event has a receiver; otherwise the worker moves on while
            // the updater is still running.
            if (this.UpdateIsEnd != null && this.SynchronizeObject != null)
            {
                updaterProc.WaitForExit();
            }

            if (this.DeviceResourceUpdater != null)
            {
                // The exit code is read only if the process has already exited, which may not be
                // so when there was no wait. A non-zero code skips the device updater.
                if (updaterProc.HasExited && updaterProc.ExitCode != 0)
                {
                    RaiseUpdaterProcessStartCanceled();
                    InvokeUpdateIsEndEvent(EndType.FailToExecuteUpdater);
                    return;
                }

                try
                {
                    // The returned exit code is not checked here; any exception from starting it
                    // ends with FailToExecuteUpdater.
                    this.DeviceResourceUpdater.ExecuteUpdaterFile();
                }
                catch (Exception e)
                {
                    Trace.WriteLine("ResourceUpdater() デバイス情報リソースアップデータの実行中に例外が発生しました。");
                    Trace.WriteLine(e.Message);
                    InvokeUpdateIsEndEvent(EndType.FailToExecuteUpdater);
                    return;
                }
            }

            InvokeUpdateIsEndEvent(EndType.Completed);
        }

        /// <summary>
        /// Blocking download to the same destination as the other overload, through the
        /// downloader's DownloadUpdaterFile, with no progress, cancellation or completion events.
        /// </summary>
        private void DownloadUpdaterFile()
        {
            var paths = PathParameters;
            var destFilePath = paths.DownloadFolderPath + "\\" + Path.GetFileName(paths.UpdaterPath);

            using (var downloader = CreateResourceDownloader())
            {
                var updateResource = this.UpdateResource;
                downloader.DownloadUpdaterFile(updateResource, paths.UpdaterPath, destFilePath);
            }
        }


        /// <summary>
        /// アップデータファイルのダウンロード
        /// ダウンロードの進捗を用いる場合はtrue、用いない場合はfalse
        /// </summary>
        /// <param name="useProgressChangedCallback"></param>
        /// <param name="cancelled"></param>
        private void DownloadUpdaterFile(bool useProgressChangedCallback, out bool cancelled)
        {
            // Turns the downloader's asynchronous download into a blocking call: the completion
            // handler stores its arguments and sets the event this thread waits on. An error
            // reported by the downloader is rethrown to the caller; otherwise cancelled tells
            // whether the download was cancelled.
            var paths = PathParameters;
            // Path.Combine adds a separator only when the folder lacks one. When the folder has no
            // trailing separator, this gives the same file that Update and ExecuteUpdaterFile
            // build by plain concatenation.
            var destFilePath = Path.Combine(paths.DownloadFolderPath, Path.GetFileName(paths.UpdaterPath));

            AsyncCompletedEventArgs result = null;

            using (var downloader = CreateResourceDownloader())
            {
                var completedEvent = new ManualResetEvent(false);

                if (useProgressChangedCallback)
                {
                    downloader.DownloadProgressChanged += ResourceDownloader_DownloadProgressChanged;
                }

                downloader.DownloadFileCompleted += (s, e) =>
                {
                    result = e;
                    completedEvent.Set();
                };

                try
                {
                    // Published before the download starts so CancelDownloadAsync can cancel it,
                    // and cleared in finally before the downloader is disposed.
                    _workingDownloader = downloader;

                    _workingDownloaderProgress = 0;

                    downloader.DownloadFileAsyncIfModified(this.UpdateResource, paths.UpdaterPath, destFilePath);
                    // Waits with no timeout and returns only once DownloadFileCompleted fires,
                    // which also guarantees that result is set.
                    completedEvent.WaitOne();
                }
                finally
                {
                    _workingDownloader = null;
                }
            }

            // An error takes precedence over the cancelled flag.
            if (result.Error != null)
            {
                throw result.Error;
            }

            cancelled = result.Cancelled;
        }


        /// <summary>
        /// 各デバイスのアップデータファイルの実行
        /// </summary>
        /// <returns></returns>
        private int? ExecuteUpdaterFile()
        {
            // Starts this instance's downloaded updater and returns its exit code, or null when it
            // was not waited for; start failures are traced and rethrown. Unlike Update, it raises
            // UpdaterStarted but not UpdaterStarting.
            int? code = null;

            var paths = PathParameters;
            var updaterFileName = paths.DownloadFolderPath + "\\" + Path.GetFileName(paths.UpdaterPath);

            var updaterProc = new Process();
            updaterProc.StartInfo.FileName = updaterFileName;
            updaterProc.StartInfo.Arguments = paths.UpdaterCommandLineArguments;

            try
            {
                updaterProc.Start();

                var h = UpdaterStarted;
                if (h != null)
                {
                    h(this, EventArgs.Empty);
                }

                this.status = UpdaterStatus.Updating;

                // Same wait rule as in Update, but checked against this instance's own UpdateIsEnd
                // and SynchronizeObject.
                if (this.UpdateIsEnd != null && this.SynchronizeObject != null)
                {
                    updaterProc.WaitForExit();
                    code = updaterProc.ExitCode;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("ResourceUpdater.ExecuteUpdaterFile()");
                Trace.WriteLine("  " + e.Message);
                Trace.WriteLine("  filename : " + updaterProc.StartInfo.FileName);
                Trace.WriteLine("  arguments: " + updaterProc.StartInfo.Arguments);
                throw;
            }
            return code;
        }

        /// <summary>
        /// Webからのダウンロード処理を中止する。
        /// </summary>
        public void CancelDownloadAsync()
        {
            // Each check finds a downloader only while that instance's DownloadUpdaterFile is
            // waiting, so a call before or after the downloads does nothing.
            if (this._workingDownloader != null)
            {
                this._workingDownloader.CancelDownloadAsync();
            }
            // While the device resource file downloads, the device updater's downloader works.
            if (this.DeviceResourceUpdater != null)
            {
                this.DeviceResourceUpdater.CancelDownloadAsync();
            }
        }

        private void InvokeUpdateIsEndEvent(EndType type)
        {
            // Reset even when no handler can be reached, so Status returns to Idle on every path
            // that calls this.
            status = UpdaterStatus.Idle;

            if (UpdateIsEnd != null && SynchronizeObject != null)
            {
                var arg = new UpdateIsEndEventArgs(type, AttachedObject);

                // ISynchronizeInvoke.Invoke runs the handlers on the target's thread and blocks
                // the worker until they return.
                SynchronizeObject.Invoke(UpdateIsEnd, new object[] { this, arg });
            }
        }

        /// <summary>
        /// Raised directly on the calling thread, not through SynchronizeObject.
        /// </summary>
        private void RaiseUpdaterProcessStartCanceled()
        {
            var h = UpdaterProcessStartCanceled;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }
    }
}
