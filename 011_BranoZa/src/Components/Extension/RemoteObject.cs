/*
 * Gives scripts in the extension's browser page HTTP access. post and get queue the request on the
 * thread pool and return at once. The worker reads the whole response, turns it into a string and
 * marshals a call back to the UI thread. There the named script function on the current Document
 * is invoked with three arguments: response, status and message. Document and Invoker are set by
 * the hosting component, and the static Proxy is shared by every instance. A callback is delivered
 * only while the Invoker is a live control with a handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace BranoZa.Components.Extension
{
    /// <summary>
    /// Javascriptから呼び出し可能なオブジェクト（バックグランなど）
    /// </summary>
    [ComVisible(true)]
    public class RemoteObject
    {
        /// <summary>リクエストタイムアウト値</summary>
        static private int REQUEST_TIMEOUT = 30000; // 30秒

        /// <summary>プロキシ (unset: the program's default proxy, which the network settings apply)</summary>
        internal static IWebProxy Proxy { get; set; }

        /// <summary>スレッド実行用の関数</summary>
        private Dictionary<string, ThreadObject> functions = new Dictionary<string, ThreadObject>();

        /// <summary>ドキュメント</summary>
        internal HtmlDocument Document { get; set; }

        /// <summary>呼出し可能なオブジェクト</summary>
        internal ISynchronizeInvoke Invoker { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteObject()
        {
        }

        /// <summary>
        /// Carries the request arguments and callback name from post or get to the pool thread
        /// through the work item's state object.
        /// </summary>
        private class ThreadObject
        {
            /// <summary>リターンする関数</summary>
            internal string Callback { get; set; }

            /// <summary>引数</summary>
            internal object[] Args { get; set; }
        }

        /// <summary>
        /// UTF-8でPOST送信し、非同期でレスポンスの文字列が返却する。
        /// </summary>
        /// <param name="url">送信先</param>
        /// <param name="data">送信データ</param>
        /// <param name="callback">処理結果を返却するコールバック先関数。</param>
        /// <returns></returns>
        public object post(string url, string data, string callback)
        {
            // The url and data are captured here and read back by index in the worker: Args[0] is
            // the url and Args[1] the body.
            ThreadObject thfunc = new ThreadObject() { Args = new object[] { url, data }, Callback = callback };

            //----------------------
            // 非同期で実行
            //----------------------
            ThreadPool.QueueUserWorkItem(new WaitCallback((state) =>
            {
                // These stay null unless filled in below. A failure other than a WebException
                // therefore still calls the script callback, with all three arguments null.
                object response = null;
                object status = null;
                object msg = null;
                ThreadObject func = state as ThreadObject;
                try
                {
                    // 受け取りデータ
                    string sendurl = func.Args[0] as string;
                    string senddata = func.Args[1] as string;

                    // 送信データ
                    byte[] payload = Encoding.UTF8.GetBytes(senddata);

                    // 送信内容の設定
                    HttpWebRequest req = WebRequest.Create(sendurl) as HttpWebRequest;
                    // The request bypasses the cache and uses the shared Proxy, or the system
                    // default if none is set. It times out after REQUEST_TIMEOUT milliseconds.
                    req.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                    req.Proxy = Proxy ?? WebRequest.DefaultWebProxy;
                    req.Method = "POST"; // 送信方法
                    req.Timeout = REQUEST_TIMEOUT; // タイムアウトを設定
                    req.ContentType = "application/x-www-form-urlencoded"; // POST だからこう
                    // ContentLength is the UTF-8 byte count, not the character count: "あ" is one
                    // character but three bytes.
                    req.ContentLength = payload.Length; // 送信するデータ長
                    req.Headers.Add("Accept-Charset", "utf-8");

                    // 送信ストリームに対して送る
                    using (System.IO.Stream ws = req.GetRequestStream())
                    {
                        ws.Write(payload, 0, payload.Length);
                        ws.Close();
                    }

                    // ストリーム取得準備
                    HttpWebResponse res = req.GetResponse() as HttpWebResponse;
                    if (res != null)
                    {
                        // The status is the enum name, for example "OK" for 200.
                        status = res.StatusCode.ToString();
                        using (System.IO.Stream rs = res.GetResponseStream())
                        {
                            byte[] bytes = ReadAll(rs); // 全部読み込む

                            // contypeに応じて返却データの整形
                            response = ToObject(bytes, res.ContentType);
                        }
                    }
                }
                catch (WebException e)
                {
                    // For an HTTP error response, ToResponse reads the body as text instead of
                    // passing it through ToObject. The status becomes the WebExceptionStatus name,
                    // such as "ProtocolError".
                    response = e.ToResponse();
                    status = e.Status.ToString();
                    msg = e.Message;
                }
                catch (Exception)
                {
                    // その他
                }

                // 呼び出しスレッドに返す
                if (Invoker.IsSafeControl())
                {
                    // Invoke blocks this pool thread until the script call on the UI thread
                    // finishes. InvokeScript runs on that thread because the document belongs to
                    // the browser control.
                    Invoker.Invoke(new Action<string, object, object, object>((c, rr, s, m) =>
                        {
                            Document.InvokeScript(c, new object[] { rr, s, m });
                        }), new object[] { func.Callback, response, status, msg });
                }
            }), thfunc);

            // Always true: the result arrives later through the callback, never through this
            // return value.
            return true;
        }

        /// <summary>
        /// ドキュメントを取得し、非同期で結果を返却する。
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callback">処理結果を返却するコールバック先関数。</param>
        /// <returns></returns>
        public object @get(string url, string callback)
        {
            ThreadObject thfunc = new ThreadObject() { Args = new object[] { url }, Callback = callback };

            //----------------------
            // 非同期で実行
            //----------------------
            ThreadPool.QueueUserWorkItem(new WaitCallback((state) =>
            {
                object response = null;
                object status = null;
                object msg = null;
                ThreadObject func = state as ThreadObject;
                try
                {
                    // 受け取りデータ
                    string sendurl = func.Args[0] as string;

                    // 送信内容の設定
                    HttpWebRequest req = WebRequest.Create(sendurl) as HttpWebRequest;
                    // Unlike post, no cache policy or timeout is set here, so HttpWebRequest's
                    // defaults apply.
                    req.Method = "GET"; // 送信方法
                    req.Proxy = Proxy ?? WebRequest.DefaultWebProxy;

                    // ストリーム取得準備
                    HttpWebResponse res = req.GetResponse() as HttpWebResponse;
                    if (res != null)
                    {
                        status = res.StatusCode.ToString();
                        byte[] bytes;
                        using (System.IO.Stream rs = res.GetResponseStream())
                        {
                            // The stream is disposed before ToObject runs; by then the bytes are
                            // already in memory.
                            bytes = ReadAll(rs);
                        }

                        // contypeに応じて返却データの整形
                        response = ToObject(bytes, res.ContentType);
                    }
                }
                catch (WebException e)
                {
                    response = e.ToResponse();
                    status = e.Status.ToString();
                    msg = e.Message;
                }
                catch (Exception)
                {
                    // その他
                }

                // 呼び出しスレッドに返す
                if (Invoker.IsSafeControl())
                {
                    Invoker.Invoke(new Action<string, object, object, object>((c, rr, s, m) =>
                        {
                            Document.InvokeScript(c, new object[] { rr, s, m });
                        }), new object[] { func.Callback, response, status, msg });
                }
            }), thfunc);

            return true;
        }

        /// <summary>
        /// ストリームの終端までを読み込む。
        /// </summary>
        /// <param name="rs"></param>
        /// <returns></returns>
        private static byte[] ReadAll(Stream rs)
        {
            // Copies from the current position to the end of the stream and returns the bytes as
            // one array.
            using (MemoryStream ms = new MemoryStream())
            {
                rs.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 返却するオブジェクトを整形する。
        /// 
        /// 基本はBase64。
        /// MIME-TYPEが以下であればCharsetでデコードする（不明な場合はUTF-8）。
        ///   application/json
        ///   text/xxx
        /// </summary>
        /// <param name="data"></param>
        /// <param name="contenttype"></param>
        /// <returns></returns>
        private object ToObject(byte[] data, string contenttype)
        {
            // Starts from base64, so any body whose content type is unparseable or not textual is
            // returned as base64 text.
            bool base64 = true;
            Encoding encoding = Encoding.UTF8;
            try
            {
                System.Net.Mime.ContentType ctype = new System.Net.Mime.ContentType(contenttype);
                // Text is chosen for application/json and for any media type containing "text/".
                // For example, "text/html; charset=shift_jis" is decoded with that charset, while
                // "image/png" becomes base64.
                if ((ctype.MediaType == "application/json") ||
                    (ctype.MediaType.IndexOf("text/") != -1))
                {
                    base64 = false;
                    try
                    {
                        // With no charset parameter, or an unknown charset name, GetEncoding
                        // throws and UTF-8 is kept.
                        encoding = Encoding.GetEncoding(ctype.CharSet);
                    }
                    catch (Exception)
                    {
                        encoding = Encoding.UTF8;
                    }
                }
            }
            catch (Exception)
            {

            }

            if (base64)
            {
                // Base64に変換
                return Convert.ToBase64String(data);
            }
            else
            {
                // Charsetからデコード
                return encoding.GetString(data);
            }
        }
    }

    /// <summary>
    /// 拡張機能用
    /// </summary>
    internal static class Extensions
    {
        internal static string ToResponse(this WebException e)
        {
            string body = string.Empty;
            try
            {
                // Without a response, for example on a timeout or a failed name lookup, an empty
                // string is returned. A read failure also yields the empty string.
                if (e.Response != null)
                {
                    using (Stream src = e.Response.GetResponseStream())
                    {
                        // StreamReader decodes with its default UTF-8, detecting a byte order
                        // mark, regardless of the response charset.
                        using (StreamReader sr = new StreamReader(src))
                        {
                            body = sr.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return body;
        }

        /// <summary>
        /// 呼び出しスレッドが安全に利用可能か
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        internal static bool IsSafeControl(this ISynchronizeInvoke i)
        {
            // Each check below must pass. The first one that fails returns false, and the callers
            // then drop the result instead of calling Invoke.
            Control c = i as Control;
            if (c == null)
            {
                return false;
            }
            if (!c.Created)
            {
                return false;
            }
            if (!c.IsHandleCreated)
            {
                return false;
            }
            if (c.Disposing)
            {
                return false;
            }
            if (c.IsDisposed)
            {
                return false;
            }
            return true;
        }
    }
}
