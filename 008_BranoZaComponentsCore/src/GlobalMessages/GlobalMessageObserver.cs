/*
 * Keeps a local copy of the global message file up to date and publishes it as a parsed
 * GlobalMessage. A 15-minute auto-reset timer, or UpdateLatestInfoManager through
 * OnUpdateLatestInformation, calls DoUpdateGlobalMessage. That call asks the server for the file's
 * last-modified time, downloads the file when the local write time differs, and then reloads it. A
 * 404 from the server deletes the local copy and publishes an empty message. Setting a different
 * GlobalMessage instance raises GlobalMessageChanged on the thread doing the update, which for
 * timer ticks is a thread-pool thread.
 */
using System;
using System.Timers;
using System.Net;
using System.Text;
using System.IO;
using System.Diagnostics;
using BranoZa.Common;

using GMessages = BranoZa.Components.Core.Status.GlobalMessages;

namespace BranoZa.Components.Core.GlobalMessages
{
    public class GlobalMessageObserver : UpdateLatestInfoManager.IInvokable
    {
        private const string GlobalMessageFileName = "GlobalMessage.xml";
        private System.Timers.Timer _timer;
        /// <summary>
        /// Fifteen minutes, converted to milliseconds for the timer's Interval.
        /// </summary>
        private TimeSpan _interval = TimeSpan.FromMinutes(15);

        /// <summary>
        /// Lets DoUpdateGlobalMessage refuse to start while a timer tick or a manual refresh is
        /// already updating.
        /// </summary>
        private readonly object _updatingLocker = new object();

        private GMessages.GlobalMessage _globalMessage;

        public event EventHandler GlobalMessageChanged;

        public GlobalMessageObserver()
        {
            _timer = new Timer()
            {
                AutoReset = true,
                Interval = _interval.TotalMilliseconds
            };

            _timer.Elapsed += (s, e) =>
            {
                this.OnTimerElapsed(e);
            };
        }

        public string DataFolder { get; set; }

        public ContentPage GlobalMessagePage { get; set; }

        private string FilePath
        {
            // DataFolder must be non-null here, or Path.Combine throws.
            get { return Path.Combine(this.DataFolder, GlobalMessageFileName); }
        }

        public GMessages.GlobalMessage GlobalMessage
        {
            get { return _globalMessage; }
            private set
            {
                // Compares references. Each load builds a new object, so reloading an unchanged
                // file still raises the event.
                if (_globalMessage != value)
                {
                    _globalMessage = value;
                    // Copying the delegate first means an unsubscribe between the null check and
                    // the call cannot turn the call into a null invocation.
                    var handler = this.GlobalMessageChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public UpdateLatestInfoManager.PermitType PermitType
        {
            get { return UpdateLatestInfoManager.PermitType.NeedInstallationID; }
        }

        private void OnTimerElapsed(ElapsedEventArgs e)
        {
            this.DoUpdateGlobalMessage();
        }

        public void OnUpdateLatestInformation()
        {
            this.DoUpdateGlobalMessage();
        }

        /// <summary>
        /// Cancellation requests are ignored; an update in progress runs to completion.
        /// </summary>
        public void OnUpdateLatestInformationCanceling()
        {

        }

        public void OnUpdateLatestInformationCanceled()
        {

        }

        public void Start()
        {
            // Throws when DataFolder is null or empty; GlobalMessagePage is not checked here.
            if (string.IsNullOrEmpty(this.DataFolder))
            {
                throw new InvalidOperationException("DataFolder が未設定です。");
            }

            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public bool DoUpdateGlobalMessage()
        {
            // Uses a zero timeout: if another update holds the lock, this call returns false at
            // once instead of waiting.
            var lockTaken = System.Threading.Monitor.TryEnter(_updatingLocker, 0);

            if (lockTaken)
            {
                try
                {
                    // From here on the flag reports whether the message was refreshed, not whether
                    // the lock was taken.
                    lockTaken = this.UpdateGlobalMessage();
                }
                catch (Exception e)
                {
                    Trace.WriteLine("GlobalMessageObserver::DoUpdateGlobalMessage: 処理中に例外が発生しました。");
                    Trace.WriteLine(string.Format("[{0}] {1}", e.GetType().Name, e.Message));
                    lockTaken = false;
                }
                finally
                {
                    System.Threading.Monitor.Exit(_updatingLocker);
                }
            }

            // True only when the lock was taken and UpdateGlobalMessage returned true; false when
            // the lock was busy, the file was unchanged, or something threw.
            return lockTaken;
        }

        private bool UpdateGlobalMessage()
        {
            try
            {
                // False means the server time matched the local file's write time, so nothing is
                // reloaded.
                bool lastModifiedTimeChanged = this.GetGlobalMessageIfUpdated();
                if (lastModifiedTimeChanged == false)
                {
                    return lastModifiedTimeChanged;
                }
            }
            catch (WebException webEx)
            {
                HttpWebResponse response = webEx.Response as HttpWebResponse;
                // A 404 means the server has no message: the cached file is removed and an empty
                // GlobalMessage is published.
                if (response != null && response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    try
                    {
                        if (File.Exists(FilePath))
                        {
                            File.Delete(FilePath);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    var e = new GMessages.GlobalMessage();
                    this.GlobalMessage = e;
                    return true;
                }

                // Other web errors, such as timeouts or other status codes, leave the current
                // message unchanged.
                return false;
            }
            catch (Exception e)
            {
                // Non-web failures are traced and fall through, so the cached local file is still
                // loaded.
                Trace.WriteLine("GlobalMessageObserver::UpdateGlobalMessage: ダウンロード中に例外が発生しました。");
                Trace.WriteLine(string.Format("[{0}] {1}", e.GetType().Name, e.Message));
            }

            // Reached after a fresh download or after a non-web failure; LoadGlobalMessage does
            // nothing when the file is absent.
            this.LoadGlobalMessage();
            return true;
        }

        protected bool GetGlobalMessageIfUpdated()
        {
            var address = this.GlobalMessagePage.ServerUrl;
            var localFilePath = this.FilePath;

            if (this.IsMessageDownloadRequied(address, localFilePath, out DateTime serverFileTime) == false)
            {
                return false;
            }

            this.DownloadMessage(address, localFilePath, serverFileTime);
            return true;
        }

        /// <summary>
        /// Sends a GET to address with Action=GetLastModified added to the query string. The reply
        /// is parsed with DateTime.Parse under the current culture, so an unparsable reply throws
        /// FormatException to the caller.
        /// </summary>
        protected virtual bool IsMessageDownloadRequied(string address, string localPath, out DateTime lastModifiedTime)
        {
            using (var webClient = new WebClient())
            {
                webClient.Encoding = Encoding.UTF8;
                webClient.QueryString["Action"] = "GetLastModified";

                var result = webClient.DownloadString(address);
                lastModifiedTime = DateTime.Parse(result);
            }

            // The server's time is asked for first, so that a first download is stamped with it too.
            if (File.Exists(localPath) == false || File.GetLastWriteTime(localPath) != lastModifiedTime)
            {
                // Compares for exact equality, so any difference, earlier or later, triggers a
                // download.
                return true;
            }

            return false;
        }

        protected virtual void DownloadMessage(string address, string localFilePath, DateTime serverFileTime)
        {
            try
            {
                using (var webClient = new WebClient())
                {
                    webClient.Encoding = Encoding.UTF8;
                    var data = webClient.DownloadData(address);
                    File.WriteAllBytes(localFilePath, data);
                    // Stamps the local file with the server's time so that the next check compares
                    // equal and skips the download.
                    File.SetLastWriteTime(localFilePath, serverFileTime);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// ローカルフォルダからグローバルメッセージをロードして
        /// GlobalMessage プロパティに読み込んだデータを設定します。
        /// </summary>
        internal void LoadGlobalMessage()
        {
            // A missing file leaves the current message as it is.
            if (File.Exists(this.FilePath) == false)
            {
                return;
            }

            GMessages.GlobalMessage gm = new GMessages.GlobalMessage();
            // Errors here, such as malformed XML, propagate; when called through
            // DoUpdateGlobalMessage they are caught and traced there.
            gm.Load(this.FilePath);

            this.GlobalMessage = gm;
        }
    }
}
