/*
 * Appends error text to one log file in the user's application-data folder and echoes it to Trace.
 * The static constructor sets that folder to ApplicationData combined with the WinForms product
 * name. LogPath builds the file path from it on every read, and Log serializes writes through one
 * lock.
 */
using System;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace BranoZa.Components.DeviceSetting.Utility
{
    /// <summary>
    /// このアプリケーションのスレッドセーフなロガーです。
    /// </summary>
    public static class ErrorLogger
    {
        static readonly object _logLocker;

        static ErrorLogger()
        {
            _logLocker = new object();
            ApplicationDataPath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.Windows.Forms.Application.ProductName);
        }

        /// <summary>
        /// アプリケーションデータ置き場を取得または設定します。
        /// </summary>
        public static string ApplicationDataPath
        {
            get;
            set;
        }

        /// <summary>
        /// ログファイルの置き場を取得します。
        /// </summary>
        public static string LogPath
        {
            get
            {
                return Path.Combine(ApplicationDataPath, "Error.log");
            }
        }

        /// <summary>
        /// 指定した文字列をログに記録します。
        /// 同じログファイルパスを従くアプリケーションからであれば、スレッドセーフです。
        /// </summary>
        /// <param name="contents">ログに記録する文字列。改行は行われません。</param>
        public static void Log(string contents)
        {
            // The lock is a static object, so it only orders writers inside this process. Any
            // exception from tracing or appending is written to Trace and swallowed, so callers
            // never see it.
            lock (_logLocker)
            {
                try
                {
                    Trace.WriteLine(contents);
                    File.AppendAllText(LogPath, contents, UTF8Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ErrorLogger: ログ記録中に例外が発生しました。");
                    Trace.WriteLine(ex);
                }
            }
        }
    }
}
