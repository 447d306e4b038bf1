/*
 * Downloads a file under a temporary name. Once the transfer finishes without error or
 * cancellation, it replaces the target file with the download and stamps it with the server's
 * Last-Modified time. DownloadFileAsyncEx resets the per-download state that the progress and
 * completion overrides read. On completion the end flag is set so later progress reports are
 * dropped, the file work is done, and only then does the base handler run.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;

namespace BranoZa.Components.ProductInfo
{
	/// <remarks>
	/// 파일 다운로드 완료시 마지막 수정일자 보존, 예외처리 기능이 추가되었다.
	/// </remarks>
	internal class WebClientEx : Core.WebClientEx
    {
        #region Members
        private bool _isDownloadEnd;
        private int _progressPercentage;
        private string _localFileName;
        private string _tmpFileName;

        #endregion

        #region Override methods

        protected override void OnDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            // Forwards only rising percentages, so reports of 10, 10, 25 pass on just 10 and 25.
            if (_isDownloadEnd || _progressPercentage >= e.ProgressPercentage)
                return;

            _progressPercentage = e.ProgressPercentage;
            base.OnDownloadProgressChanged (e);
        }

        protected override void OnDownloadFileCompleted(AsyncCompletedEventArgs e)
        {
            // Set first so that progress events arriving after completion are ignored.
            _isDownloadEnd = true;
            ProcessDownloadFileCompleted (e);
            base.OnDownloadFileCompleted (e);
        }
        #endregion

        #region Public methods
        public void DownloadFileAsyncEx(Uri address, string fileName)
        {
            _isDownloadEnd = false;
            _progressPercentage = 0;
            _localFileName = fileName;
            // For example, "setup.exe" downloads as "setup.exe.download", so a partial file never
            // sits at the target name.
            _tmpFileName = fileName + ".download";

            base.DownloadFileAsync (address, _tmpFileName);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Download가 완료되면 마지막 수정일자를 원래대로 보정해 주고 임시 파일명을 본래 파일명으로 바꾸어 준다.
        /// </summary>
        /// <param name="e"></param>
        private void ProcessDownloadFileCompleted(AsyncCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled)
            {
                if (_tmpFileName != null && _localFileName != null)
                {
                    try
                    {
                        // Removed first because File.Move throws when the destination already
                        // exists.
                        if (File.Exists (_localFileName))
                        {
                            File.Delete (_localFileName);
                        }

                        // A failure in the delete or the move is swallowed, and the temporary file
                        // is removed further down.
                        File.Move (_tmpFileName, _localFileName);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (_localFileName != null)
                    SetLastModifiedTime (_localFileName);
            }

            // Runs on every outcome: after an error, a cancellation or a failed move it deletes
            // the leftover file, and after a successful move the file no longer exists.
            if (_tmpFileName != null)
            {
                try
                {
                    if (File.Exists (_tmpFileName))
                        File.Delete (_tmpFileName);
                }
                catch (Exception)
                {
                }
            }
        }

        private bool SetLastModifiedTime(string fileName)
        {
            if (ResponseHeaders == null)
                return false;

            DateTime lastModifiedDate;
            // A missing or unparseable header returns false and leaves the write time unchanged.
            if (!DateTime.TryParse (ResponseHeaders[HttpResponseHeader.LastModified], out lastModifiedDate))
                return false;

            File.SetLastWriteTime (_localFileName, lastModifiedDate);
            return true;
        }
        #endregion
    }
}
