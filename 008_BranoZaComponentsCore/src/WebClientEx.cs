/*
 * Extends WebClient with a per-request timeout, cache bypass and UTF-8 decoding. It adds helpers
 * that compare a remote resource's last-modified time with a local file and download only when a
 * chosen condition holds. The instance download path calls the static CompareTime, which makes its
 * own HEAD request through GetUpdateTime. It then downloads to a temporary file, swaps it into
 * place and stamps the server's Last-Modified time on the result. The server-list overloads repeat
 * this for each address until one completes without a WebException, and further static helpers
 * test reachability and extract a host name.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Xml.Linq;


namespace BranoZa.Components.Core
{
    /// <summary>
    /// タイムアウト値の変更を可能にした拡張WebClient
    /// </summary>
    public class WebClientEx : WebClient
    {
        /// <summary>
        /// Timeoutのデフォルト値。
        /// </summary>
        public const int DefaultTimeout_ms = 30000;

        /// <summary>
        /// WebClientの新しいインスタンスを初期化します。
        /// </summary>
        public WebClientEx()
        {
            // Every new client starts at 30 seconds. NoCacheNoStore keeps responses from being
            // served from or stored in a cache, and UTF-8 is what DownloadString uses to decode
            // the bytes.
            Timeout_ms = DefaultTimeout_ms;
            CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
            this.Encoding = Encoding.UTF8;
            
        }

        /// <summary>
        /// リクエストがタイムアウトになるまでの時間
        /// </summary>
        /// <seealso cref="System.Net.WebRequest.Timeout"/>
        public int Timeout_ms { get; set; }

        /// <summary>
        /// WebRequestを返します。
        /// 返されたWebRequestは、Timeout_msプロパティに設定された値で、
        /// WebRequest.Timeoutを設定します
        /// </summary>
        /// <returns>Timeoutが設定されたWebRequest</returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // WebClient calls this for each request, so a change to Timeout_ms affects the next
            // request made by this instance.
            WebRequest req = base.GetWebRequest(address);
            req.Timeout = this.Timeout_ms;
            return req;
        }

        /// <summary>
        /// 指定したURIからリソースをダウンロードして、返します。
        /// </summary>
        /// <param name="address">リソースのURIを表すStirng文字列</param>
        /// <returns>ダウンロードされたリソースを表すXElement型のオブジェクト</returns>
        public XElement DownloadElement(string address)
        {
            return DownloadElement(new Uri(address));
        }

        /// <summary>
        /// 指定したURIからリソースをダウンロードして、返します。
        /// </summary>
        /// <param name="address">ダウンロードする文字列リソースのURI。</param>
        /// <returns>ダウンロードされたリソースを表すXElement型のオブジェクト</returns>
        public XElement DownloadElement(Uri address)
        {
            // The whole response is read as a string using the client's Encoding and parsed at
            // once; text that is not well-formed XML makes XElement.Load throw.
            return XElement.Load(new StringReader(DownloadString(address)));
        }


        /// <summary>
        /// バイト値配列を文字列に変換します。
        /// </summary>
        /// <param name="array">変換元のバイト配列</param>
        /// <returns>UTF-8フォーマットで記述された文字列</returns>
        public static string ByteArrayToString(byte[] array)
        {
            // Always decodes as UTF-8, because this static method has no access to any client's
            // Encoding setting.
            return Encoding.UTF8.GetString(array, 0, array.Length);
        }

        /// <summary>
        /// ローカルパスのタイムスタンプと、URIのリソースのタイムスタンプを比較し、ローカルファイルが古い場合に
        /// localFilePathに保存します。
        /// 保存に先立ち、一時ファイルにダウンロードします。
        /// </summary>
        /// <param name="address">リソースのURIを表すString文字列</param>
        /// <param name="localFilePath">ローカルのパスのディレクトリ名、ファイル名</param>
        /// <returns>更新された場合にはtrue,そうでない場合にはfalseを返します。</returns>
        public bool DownloadFileIfModified(string address, string localFilePath)
        {
            // Uses the Later condition, so it downloads only when the remote copy is newer or the
            // local file is missing.
            return DownloadFileIfModified(address, localFilePath,
                WebClientEx.DownloadFileIfModifiedCondition.Later);
        }

        /// <summary>
        /// ローカルパスのタイムスタンプと、URIのリソースのタイムスタンプを比較し、ローカルファイルが古い場合に
        /// localFilePathに保存します。
        /// 保存に先立ち、一時ファイルにダウンロードします。
        /// </summary>
        /// <param name="address"></param>
        /// <param name="localFilePath"></param>
        /// <returns></returns>
        public bool DownloadFileIfModified(Uri address, string localFilePath)
        {
            // The Uri is turned back into its absolute string form for the string overload.
            return DownloadFileIfModified(address.AbsoluteUri, localFilePath);
        }

        /// <summary>
        /// DownloadFileIfModified()のmodifiedConditionを保持する列挙型
        /// </summary>
        public enum DownloadFileIfModifiedCondition
        {
            Later,      //より新しい
            NotEqual,   //等しくない
        }

        /// <summary>
        /// ローカルパスのタイムスタンプと、URIのリソースのタイムスタンプを比較し、更新判定条件を満たす場合に
        /// localFilePathに保存します。
        /// 保存に先立ち、一時ファイルにダウンロードします。
        /// </summary>
        /// <param name="address">リソースのURIを表すString文字列</param>
        /// <param name="localFilePath">ローカルのパスのディレクトリ名、ファイル名</param>
        /// <param name="modifiedCondition">更新判定条件</param>
        /// <returns>更新された場合にはtrue,そうでない場合にはfalse </returns>
        public bool DownloadFileIfModified(string address, string localFilePath, DownloadFileIfModifiedCondition modifiedCondition)
        {
            // For a missing local file, CompareTime returns 1 without contacting the server.
            // Otherwise it makes a HEAD request with the default timeout and cache level, not this
            // instance's Timeout_ms.
            int comp = CompareTime(address, localFilePath);
            // Example: remote 10:05 and local 10:00 give 1, so both conditions download. Remote
            // 09:00 and local 10:00 give -1, so Later returns false while NotEqual downloads the
            // older server copy.
            switch (modifiedCondition)
            {
                case DownloadFileIfModifiedCondition.Later:
                    if (comp <= 0)
                    {
                        return false;
                    }
                    break;
                case DownloadFileIfModifiedCondition.NotEqual:
                    if (comp == 0)
                    {
                        return false;
                    }
                    break;
            }

            // Downloading beside the target keeps the existing file intact if the transfer fails.
            // The target is deleted only after the full download, because File.Move refuses to
            // overwrite an existing file.
            string tempFileName = localFilePath + ".download";
            try
            {
                this.DownloadFile(address, tempFileName);
                //成功した場合のみ、リリースする。
                if (File.Exists(localFilePath))
                {
                    File.Delete(localFilePath);
                }
                File.Move(tempFileName, localFilePath);
            }
            catch (WebException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                //テンポラリファイルの削除
                if (File.Exists(tempFileName))
                {
                    // This runs on success and failure alike. After a successful move the temp
                    // file is gone, so this only clears a partial download, and any exception
                    // still propagates.
                    File.Delete(tempFileName);
                }
            }

            // The local file gets the server's Last-Modified time, so the next CompareTime returns
            // 0 instead of triggering another download. Without that header (absent or
            // unparsable) the file keeps its local write time.
            if (ResponseHeaders != null && DateTime.TryParse(this.ResponseHeaders[HttpResponseHeader.LastModified], out DateTime lastModified))
            {
                // ResponseHeaders belong to the GET made by DownloadFile, not to CompareTime's
                // HEAD request.
                File.SetLastWriteTime(localFilePath, lastModified);
            }
            // true means the file was replaced, whether or not its timestamp could be set.
            return true;
        }

        /// <summary>
        /// HTTP Headにあるうち、LastModifiedの値をDateTime型で返します。
        /// </summary>
        /// <param name="address">LastModifiledの値を取得するためのリソースのURIを表す文字列</param>
        /// <returns>LastModifiedの値を表すDateTime型オブジェクト</returns>
        public static DateTime GetUpdateTime(string address)
        {
            // Uses the 30-second default timeout.
            return GetUpdateTime(address, DefaultTimeout_ms);
        }

        /// <summary>
        /// HTTP Headにあるうち、LastModifiedの値をDateTime型で返します。
        /// </summary>
        /// <param name="address">LastModifiledの値を取得するためのリソースのURIを表す文字列</param>
        /// <param name="timeout_ms">タイムアウト[ミリ秒]</param>
        /// <returns>LastModifiedの値を表すDateTime型オブジェクト</returns>
        public static DateTime GetUpdateTime(string address, int timeout_ms)
        {
            // Bypasses caches so the server's current value is read.
            RequestCacheLevel cacheLevel = RequestCacheLevel.NoCacheNoStore;
            return GetUpdateTime(address, timeout_ms, cacheLevel);
        }

        /// <summary>
        /// HTTP Headにあるうち、LastModifiedの値をDateTime型で返します。
        /// </summary>
        /// <param name="address">LastModifiledの値を取得するためのリソースのURIを表す文字列</param>
        /// <param name="timeout_ms">タイムアウト[ミリ秒]</param>
        /// <param name="cacheLevel">HTTPサーバの状態取得に際してのキャッシュレベル</param>
        /// <returns>LastModifiedの値を表すDateTime型オブジェクト</returns>
        public static DateTime GetUpdateTime(string address, int timeout_ms, System.Net.Cache.RequestCacheLevel cacheLevel)
        {
            // WebRequest.Create picks the request type from the URI scheme. http and https give
            // HttpWebRequest, file gives FileWebRequest, and any other scheme reaches the
            // ArgumentException below.
            WebRequest req = WebRequest.Create(address);
            if (req is HttpWebRequest)
            {
                // HEAD asks for headers only, so no body is transferred.
                req.Method = "HEAD";
                req.PreAuthenticate = true;
                req.Timeout = timeout_ms;
                req.CachePolicy = new RequestCachePolicy(cacheLevel);
                // A non-success status makes GetResponse throw a WebException, which propagates to
                // the caller. If the server sends no Last-Modified header,
                // HttpWebResponse.LastModified reports the current time.
                HttpWebResponse resp = (HttpWebResponse)(req).GetResponse();
                // LastModified is read before the response is closed; a closed response refuses it.
                DateTime lastModified = resp.LastModified;
                resp.Close();
                return lastModified;
            }
            else if (req is FileWebRequest)
            {
                Uri uri = new Uri(address);
                // For file: URIs the file system time of the unescaped local path is used.
                return File.GetLastWriteTime(uri.LocalPath);
            }
            else
            {
                throw new ArgumentException("Address is Invalid.", address);
            }
        }

        /// <summary>
        /// リソースの更新時刻をローカルファイルの更新時刻を比較お
        /// 1: ローカルファイルが存在しないか、古い
        /// 0: 同じ
        /// -1: localの方が新しい
        /// </summary>
        public static int CompareTime(string address, string localFileName)
        {
            // A missing local file always counts as outdated, so no request is made.
            if (!File.Exists(localFileName))
            {
                return 1;
            }
            DateTime sourceTime = GetUpdateTime(address);
            DateTime localTime = File.GetLastWriteTime(localFileName);
            // DateTime.CompareTo compares ticks and gives -1, 0 or 1. A whole-second server time
            // therefore equals a local time mainly when that local time was set from it, as
            // DownloadFileIfModified does.
            return sourceTime.CompareTo(localTime);
        }

        /// <summary>
        /// 指定したサーバーに接続できるか？
        /// </summary>
        /// <param name="address">接続先リソースのURIを表す文字列</param>
        /// <param name="timeout_ms">Time Out時間(ミリ秒)</param>
        /// <returns>應答ができた場合はtrueを返します。</returns>
        public static bool IsServerReachable(string address, int timeout_ms)
        {
            bool result = false;
            try
            {
                // Any exception counts as unreachable, including a WebException for an HTTP error
                // status and the ArgumentException for an unsupported scheme. A successful HEAD is
                // enough, whatever time it reports.
                GetUpdateTime(address, timeout_ms); //時刻取得できたらサーバを到達可能とみなす、一致を含む
                result = true;
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// addressからDnsSafeHostを取り出す。
        /// </summary>
        /// <param name="address">リソースのURIを表す文字列</param>
        /// <returns>DnsSafeHost</returns>
        public static string GetDnsHost(string address)
        {
            // Any parse failure, including a null or relative address, yields an empty string
            // instead of an exception.
            string result = string.Empty;
            try
            {
                Uri uri = new Uri(address);
                result = uri.DnsSafeHost;
            }
            catch (Exception)
            {

            }
            return result;
        }

        #region Master Slave 対応
        /// <summary>
        /// DownloadFileIfModified(アドレス, ローカルファイル) のマスタースレーブ版
        /// サーバアドレスの配列を最初から順に試行し、
        /// 繋がらない時は次のサーバアドレスを試行し、最初に接続できたサーバアドレスで処理を終了する。 
        /// </summary>
        /// <param name="serverUrlList">サーバアドレスのリスト</param>
        /// <param name="localFilePath"></param>
        /// <param name="lastAccessIndex">最後に接続を試みたserverURL配列のindex, </param>
        /// <returns>更新された場合はtrue, そうでない場合はfalse</returns>
        public bool DownloadFileIfModified(string[] serverUrlList, string localFilePath, out int lastAccessIndex)
        {
            // Server-list form with the Later condition.
            return DownloadFileIfModified(serverUrlList, localFilePath,
                WebClientEx.DownloadFileIfModifiedCondition.Later, out lastAccessIndex);
        }

        /// <summary>
        /// DownloadFileIfModified(アドレス, ローカルファイル) のマスタースレーブ版
        /// サーバアドレスの配列を最初から順に試行し、
        /// 繋がらない時は次のサーバアドレスを試行し、最初に接続できたサーバアドレスで処理を終了する。 
        /// </summary>
        /// <param name="serverUrlList">サーバアドレスのリスト</param>
        /// <param name="localFilePath"></param>
        /// <param name="modifiedConfition"></param>
        /// <param name="lastAccessIndex">最後に接続を試みたserverURL配列のindex, </param>
        /// <returns>更新された場合はtrue, そうでない場合はfalse </returns>
        public bool DownloadFileIfModified(string[] serverUrlList, string localFilePath, WebClientEx.DownloadFileIfModifiedCondition modifiedConfition, out int lastAccessIndex)
        {
            // Servers are tried in array order, and lastAccessIndex tracks the one being tried.
            int N = serverUrlList.Length;
            bool result = false;
            int i;
            lastAccessIndex = -1;
            for (i = 0; i < N; i++)
            {
                lastAccessIndex = i;
                string url = serverUrlList[i];
                try
                {
                    // A WebException from the time check or the download moves on to the next
                    // address; any other exception leaves the loop and reaches the caller.
                    result = DownloadFileIfModified(url, localFilePath, modifiedConfition);
                }
                catch (WebException)
                {
                    continue;
                }
                // The first address that completes ends the loop, even when it returns false
                // because no update was needed.
                break;
            }
            // i equals N only when every address threw a WebException or the array is empty; with
            // an empty array, lastAccessIndex stays -1. Example: with three addresses where the
            // first times out and the second answers, the loop stops at i = 1 and lastAccessIndex
            // is 1.
            if (i == N)
            {
                throw new WebClientExException("DownloadFileIfModified() 全てのサーバーアクセスに失敗しました。");
            }
            return result;
        }
        #endregion




    }
}
