/*
 * Base class for fetching analysis reports. A derived class fills in the device identity and
 * working folder through Setup, supplies the module list and the report download, and uses the
 * shared helpers here. DownloadModules walks the derived list of server URIs and local paths,
 * fetching each file only when the server copy has changed. GetUpdateReportResponse posts the
 * device name and serial to the UpdateReport page's server URL. IsDownloadReportRequired then
 * decides from that reply and the local file time whether to fetch the report. DownloadReportFile
 * saves the report with the server's timestamp so the next comparison is made against that time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;

using BranoZa.Common;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 解析レポートを取得するクライアント基底クラス。
    /// </summary>
    public abstract class AnalysisReportSetupClient    // MARK:AnalysisReportSetupClient
    {
        /// <summary>
        /// Created with level Off, so its messages are dropped unless the switch level is raised
        /// elsewhere.
        /// </summary>
        private TraceSource tacer = new TraceSource("AnalysisReportSetupClient", SourceLevels.Off);

        public AnalysisReportSetupClient()
        {
        }
        
        protected string MibName
        {
            get;
            set;
        }

        protected string SerialNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 作業用フォルダのフルパス
        /// </summary>
        protected string WorkingFolderPath
        {
            get;
            set;
        }

        public string ReportPath
        {
            get;
            protected set;
        }

        #region ControlPage管理

        protected ContentPage ModulesBase
        {
            get;
            set;
        }

        protected ContentPage UpdateReport
        {
            get;
            set;
        }

        protected ContentPage GetReportData
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Must run before GetUpdateReportResponse, because CreateValuesForUpdateReport reads the
        /// MibName and SerialNumber stored here.
        /// </summary>
        protected void Setup(string mib, string serial, string deviceWorkingFolder)
        {
            MibName = mib;
            SerialNumber = serial;
            WorkingFolderPath = deviceWorkingFolder;
        }

        /// <summary>
        /// Works like the overload below but discards the per-module results.
        /// </summary>
        public bool DownloadModules()
        {
            List<bool> downloadResults;
            return DownloadModules(out downloadResults);
        }

        /// <summary>
        /// Returns true when at least one module was replaced, and downloadResults gets one entry
        /// per handled item in the dictionary's enumeration order. Example: of three items, the
        /// first is updated, the second is unchanged and the third returns 404; the list is [true,
        /// false, false] and the method returns true.
        /// </summary>
        public bool DownloadModules(out List<bool> downloadResults)
        {
            bool isUpdateAvailable = false;

            var wc = new WebClientEx();

            downloadResults = new List<bool>();
            foreach (var item in GetDownloadModuleList())
            {
                bool isUpdated = false;

                Uri uri = item.Key;
                string localFilePath = item.Value;

                // Each local path needs a folder part, and that folder is created so the download
                // has somewhere to write.
                string folderPath = Path.GetDirectoryName(localFilePath);
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                try
                {
                    tacer.TraceInformation("ダウンロード対象：" + Path.GetFileName(uri.AbsolutePath));
                    tacer.TraceInformation("　server：{0}", uri.AbsoluteUri);
                    tacer.TraceInformation("　local ：{0}", localFilePath);

                    isUpdated = wc.DownloadFileIfModified(uri.AbsoluteUri, localFilePath);

                    if (isUpdated)
                    {
                        tacer.TraceInformation("OK");

                        isUpdateAvailable = true;
                    }
                    else
                    {
                        tacer.TraceInformation("更新無し");
                    }
                }
                catch (WebException webex)
                {
                    // Http 404 Not Found
                    var response = webex.Response as HttpWebResponse;
                    // A 404 counts as not updated and the loop goes on; any other web error ends
                    // the whole run and leaves later items unprocessed.
                    if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                    {
                        tacer.TraceInformation("　NotFound：{0}", localFilePath);
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Runs for updated, unchanged and 404 items alike, so the list grows by
                    // exactly one entry for each item handled.
                    downloadResults.Add(isUpdated);
                }
            }

            return isUpdateAvailable;
        }

        /// <summary>
        /// Derived classes map each server module URI to the local file path where it should be
        /// saved.
        /// </summary>
        protected abstract Dictionary<Uri, string> GetDownloadModuleList();

        public abstract bool DownloadReportData();
        
        /// <summary>
        /// Returns null without contacting the server when UpdateReport has no URL, and
        /// UpdateReport itself must already be assigned. Otherwise the form values are posted and
        /// the raw reply bytes are returned; web and other errors pass to the caller.
        /// </summary>
        protected virtual byte[] GetUpdateReportResponse()
        {
            string url = this.UpdateReport.ServerUrl;
            if (string.IsNullOrEmpty(url))
            {
                tacer.TraceInformation("データ更新ハンドラURLがありません。");
                return null;
            }

            try
            {
                WebClientEx webClient = new WebClientEx();
                NameValueCollection param = this.CreateValuesForUpdateReport();

                return webClient.UploadValues(url, param);
            }
            catch (WebException)
            {
                // 404とかのときは、処理を中断
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        protected virtual NameValueCollection CreateValuesForUpdateReport()
        {
            var param = new NameValueCollection();
            param["MibName"] = this.MibName;
            param["Serial"] = this.SerialNumber;

            return param;
        }

        /// <summary>
        /// NewReport always means download. Updated means download only when the local report
        /// exists and is older than the list time by more than one second; a missing local file
        /// gives false. Any other result gives false. Example: a file written at 10:00:00 checked
        /// against a list time of 10:00:01 is not fetched, since 10:00:01 is not earlier than
        /// 10:00:01; a list time of 10:00:02 fetches it.
        /// </summary>
        protected virtual bool IsDownloadReportRequired(UpdateReportResponseBase response, string reportPath)
        {
            bool result = false;
            switch (response.Result)
            {
                case UpdateReportResponseBase.UpdateResult.NewReport:
                case UpdateReportResponseBase.UpdateResult.Updated:
                    break;
                case UpdateReportResponseBase.UpdateResult.LogError:
                case UpdateReportResponseBase.UpdateResult.Failure:
                case UpdateReportResponseBase.UpdateResult.Error:
                default:
                    tacer.TraceInformation("更新結果がエラーなので取得しません。");
                    return false;
            }

            // 更新結果：新規
            // -> 新規作成日時＝最新
            // 更新結果：更新
            // -> 既存ファイルの更新日時が、レポートリストの出力日に対して古い場合
            if (response.Result == UpdateReportResponseBase.UpdateResult.NewReport)
            {
                result = true;
            }
            else
            {
                if (File.Exists(reportPath))
                {
                    if (File.GetLastWriteTime(reportPath).AddSeconds(1) < response.ReportListDateTime)
                    {
                        // パス：解析レポートがあり、解析レポートリストの日時より古い
                        // -> 取得する
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Posts data to serverUrl and stores the reply bytes at localUrl, overwriting any existing
        /// file. The file is stamped with fileTime so IsDownloadReportRequired later compares
        /// against the server's time rather than the moment of download.
        /// </summary>
        protected virtual void DownloadReportFile(WebClientEx client, NameValueCollection data, string serverUrl, string localUrl, DateTime fileTime)
        {
            byte[] repBytes = client.UploadValues(serverUrl, data);

            string localFolderPath = Path.GetDirectoryName(localUrl);
            if (!Directory.Exists(localFolderPath))
            {
                Directory.CreateDirectory(localFolderPath);
            }

            // ファイルを保存
            File.WriteAllBytes(localUrl, repBytes);

            // ファイルのタイムスタンプを設定
            // サーバーから取得したファイルの日時を指定する必要がある
            File.SetLastWriteTime(localUrl, fileTime);
        }
    }
}
