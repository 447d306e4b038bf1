/*
 * Fetches a file over HTTP only when the server has a newer copy than the local one, passing the
 * local file's UTC write time as a LastModified query value. A 304 reply means nothing changed. A
 * successful reply is written to disk as UTF-8 text and stamped with the server's Last-Modified
 * time, so the next request sends the server's own timestamp back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// GetFileContentsにアクセスする為のクライアント
    /// </summary>
    /// <remarks>
    /// HttpHandlerで実装されているので、WebClientで取ってきます。
    /// </remarks>
    public class GetFileContentsClient    // MARK:GetFileContentsClient
    {
        /// <summary>
        /// 設定されたURLの（ローカルの）ファイルとの日付差を以下の形式で指定することで、
        /// データの出力を行います。
        ///  http://localhost:8888/GetFileContents/?LastModified=yyyyMMddHHmmss
        /// からダウンロードを行い、更新がある場合のみ、
        /// ローカルのファイルを作成する。
        /// </summary>
        /// <param name="url">ダウンロード元のURL</param>
        /// <param name="localFilePath">保存先のローカルパス</param>
        /// <returns>ダウンロード，保存を行ったらtrueを返す。</returns>
        public bool DownloadIfModified(string url, string localFilePath)
        {
            DateTime? oldDate = null;
            // With no local file the query is left off, so the server sends the content
            // unconditionally.
            if (File.Exists(localFilePath))
            {
                oldDate = File.GetLastWriteTimeUtc(localFilePath);
            }

            string result = null;
            DateTime lastModified;

            // GetFileContentsに今のファイルの日時を指定して置くと、
            // 新しかったら書き出してくれる。
            string accessor = url;
            if (oldDate != null)
            {
                // The url must not already carry a query string, because "?" is appended directly.
                accessor = accessor + "?LastModified=" + oldDate.Value.ToString("yyyyMMddHHmmss");
            }

            try
            {
                WebClientEx client = new WebClientEx();
                result = client.DownloadString(accessor);

                // 更新日時．．．
                // Content-Type: application/octet-stream
                // Date: Wed, 29 Jun 2011 06:55:40 GMT
                // Last-Modified: Wed, 29 Jun 2011 06:55:40 GMT
                string strLastModified = client.ResponseHeaders[HttpResponseHeader.LastModified];
                if (string.IsNullOrEmpty(strLastModified))
                {
                    // When there is no Last-Modified header, the current UTC time in RFC 1123 form
                    // is used instead, so the parse below always has text to read.
                    strLastModified = (DateTime.UtcNow).ToString("r");
                }
                lastModified = DateTime.Parse(strLastModified, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

                // 保存
                File.WriteAllText(localFilePath, result, Encoding.UTF8);
                File.SetLastWriteTimeUtc(localFilePath, lastModified);

                return true;   // 保存したら真
            }
            catch (WebException wex)
            {
                var response = wex.Response as HttpWebResponse;
                // When there is no HTTP response, such as on a connection failure, the exception
                // is rethrown. Only a 304 status returns false; every other status is rethrown.
                if (response == null)
                {
                    throw;
                }

                switch (response.StatusCode)
                {
                    case HttpStatusCode.NotModified:
                        // 新しくなかったらfalse;
                        return false;    // 保存しなかった
                    case HttpStatusCode.NotFound:
                    default:
                        // 404系
                        throw;
                }

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
