/*
 * Base class for updating the analysis viewer, generic over the service client type that a derived
 * class creates in SetupServiceClient. It provides a tracer named after the concrete runtime type,
 * the serial and working-folder settings, an XML sanity check, and a helper that fetches a list of
 * module URLs into one folder. The derived class implements the module check, the service-client
 * setup and the building of the viewer's top page.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 解析ビューアのモジュールとHTML/JSON/CSを更新する為のクラスです
    /// </summary>
    public abstract class AnalysisViewerSetupClient<TServiceClient> where TServiceClient : class
    {
        /// <summary>
        /// ログ出力用トレーサ
        /// </summary>
        protected TraceSource tracer;

        /// <summary>
        /// シリアルナンバー等の記録ファイルへのパス
        /// </summary>
        public abstract string LocalHtmlPath { get; }

        public AnalysisViewerSetupClient()
        {
            // GetType() returns the derived class, so each subclass logs under its own source
            // name; level Off keeps the tracer silent until the TraceSource property or its switch
            // is changed.
            tracer = new TraceSource(GetType().Name, SourceLevels.Off);
        }

        /// <summary>
        /// トレーサ
        /// </summary>
        public TraceSource TraceSource
        {
            get { return tracer; }
            set { tracer = value; }
        }

        /// <summary>
        /// シリアル
        /// </summary>
        public string GSN { get; set; }

        /// <summary>
        /// 作業用フォルダへのパス
        /// </summary>
        public string WorkFolderPath { get; set; }

        /// <summary>
        /// 解析ビューアの更新を提供する為のサービスクライアントです
        /// </summary>
        public TServiceClient ServiceClient { get; protected set; }

        /// <summary>
        /// 指定されたXMLファイルが問題ない物かどうか検査する
        /// </summary>
        protected bool IsValidXmlFile(string path)
        {
            // Returns false for a missing or zero-length file, or for one that fails to parse as
            // XML; any exception, including an access error, also gives false. The whole file is
            // loaded just to test it.
            try
            {
                FileInfo fi = new FileInfo(path);

                if (!fi.Exists)
                {
                    return false;
                }

                if (fi.Length == 0)
                {
                    return false;
                }

                XElement.Load(path);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each file is named after the last segment of its URL and saved inside localFolder. A
        /// failure is logged and rethrown, so URLs after it are not tried. With 12 URLs, the third
        /// logs as "DL: [ 3/12] name", because {0,2} pads the number to two characters.
        /// </summary>
        protected void DownloadModules(string[] urls, string localFolder)
        {
            WebClientEx webClient = new WebClientEx();

            int count = urls.Length;
            for (int i = 0; i < count; i++)
            {
                string fileUrl = urls[i];

                string fileName = Path.GetFileName(fileUrl);
                string filePath = Path.Combine(localFolder, fileName);
                tracer.TraceInformation("DL: [{0,2}/{1,2}] {2}", i + 1, count, fileName);
                tracer.TraceInformation("    server: {0}", fileUrl);
                tracer.TraceInformation("    local : {0}", filePath);

                try
                {
                    webClient.DownloadFileIfModified(fileUrl, filePath);
                }
                catch (Exception x)
                {
                    tracer.TraceInformation("    失敗: {0}", x.Message);
                    throw;
                }
            }
        }

        // MARK:virtual abstract member

        /// <summary>
        /// 解析ビューア更新の提供を行うWebサービスのサービスクライアントのセットアップ
        /// </summary>
        /// <param name="svcUrl">ロケーションURL</param>
        public abstract void SetupServiceClient(string svcUrl);

        /// <summary>
        /// 解析ビューアのモジュールの更新を確認をして、
        /// モジュールがないまたは、古いモジュールを更新を行います
        /// </summary>
        /// <returns>true:更新した false:何もしなかった</returns>
        public abstract bool DownloadModules();

        /// <summary>
        /// 解析ビューアにわたす情報の埋め込んだビューア用TOPを作る
        /// </summary>
        /// <param name="url">ベースURL、もしくはUNCパス</param>
        /// <param name="cultureInfo">言語の情報</param>
        /// <returns>成功: ビューア用TOP 失敗: null</returns>
        public abstract string SetupHtmlQuery(string url, CultureInfo cultureInfo);
    }
}
