/*
 * Hooks process-wide unhandled exceptions and Windows Forms UI-thread exceptions, so both are
 * written to the trace output and the application is asked to exit. Creating an instance registers
 * both handlers. Creating another instance registers them again, so each exception would then be
 * traced once per instance.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BranoZaInit
{
    /// <summary>
    /// 予期せぬ例外をトレース出力する機能を持つクラスです。
    /// </summary>
    public class UnexpectedErrorTrace
    {
        /// <summary>
        /// 新しいインスタンスを作成します。
        /// </summary>
        public UnexpectedErrorTrace()
        {
            AppDomain.CurrentDomain.UnhandledException
                += new UnhandledExceptionEventHandler(
                    CurrentDomain_UnhandledException);

            // Exceptions handled through this event do not go on to the AppDomain
            // UnhandledException handler.
            Application.ThreadException
                += new ThreadExceptionEventHandler(Application_ThreadException);
        }

        /// <summary>
        /// 予期せぬ例外が発生したことを知らせるイベントです。
        /// </summary>
        /// <param name="sender">イベント発生元です。</param>
        /// <param name="e">予期せぬ例外の情報です。</param>
        private void CurrentDomain_UnhandledException(
            object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            AbnormalExit("##### CurrentDomain_UnhandledException #####", ex);
        }

        /// <summary>
        /// 予期せぬ例外が発生したことを知らせるイベントです。
        /// </summary>
        /// <param name="sender">イベント発生元です。</param>
        /// <param name="e">予期せぬ例外の情報です。</param>
        private void Application_ThreadException(
            object sender, ThreadExceptionEventArgs e)
        {
            // Both handlers share AbnormalExit and differ only in the heading line written to the
            // trace.
            AbnormalExit("##### Application_ThreadException #####", e.Exception);
        }
        
        /// <summary>
        /// 異常終了時の処理を行います。
        /// 例外情報のトレース出力を行います。
        /// </summary>
        /// <param name="brief">エラーの簡単な概説です。</param>
        /// <param name="e">予期せぬ例外の情報です。</param>
        private void AbnormalExit(string brief, Exception e)
        {
            // The trace writes are wrapped in a try so that a failure while tracing still reaches
            // Application.Exit.
            try
            {
                System.Diagnostics.Trace.WriteLine(brief);
                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine(e.Source);
                System.Diagnostics.Trace.WriteLine(e.StackTrace);
            }
            catch (Exception ex)
            {
                // nop
            }

            // Application.Exit asks all message loops to stop and closes the application's
            // windows.
            Application.Exit();
        }
    }
}
