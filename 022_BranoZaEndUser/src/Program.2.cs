/*
 * Starts the end-user application: it hooks process-wide exception handlers, checks for a running
 * instance, builds and initializes the application context, and then either runs the Windows Forms
 * message loop on it or restarts the process after a Silverlight installation. Two guards are
 * used: ProcessMutex's CreatedNew decides whether an earlier instance is brought forward instead,
 * and a named Mutex is owned for the life of the message loop. Exceptions reaching either handler
 * end in AbnormalExit, which traces them, shows a fixed message and exits with code 1.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.Common.Data;
using BranoZa.Components.Core.SilverlightSetup;
using BranoZa.EndUser.Plugin;

namespace BranoZa.EndUser
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The handlers below are attached before any form or context exists, so startup
            // failures also reach AbnormalExit.
            Trace.WriteLine(string.Format("[{0}] Program Start", System.Windows.Forms.Application.ProductName));

            //UnhandledExceptionイベントハンドラ追加
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            //Windowsフォームのスレッド例外イベントハンドラ追加
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

            // Both visual-style calls must come before the first window is created;
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once one exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 起動中のアプリケーションをチェックする
            ProcessMutex mutex = new ProcessMutex();
            // 既に起動中のアプリケーションがあれば前面に表示して終了する
            if (mutex.CreatedNew == false)
            {
                Trace.WriteLine(string.Format("[{0}] 他に起動中のアプリが見つかりました。", System.Windows.Forms.Application.ProductName));

                // Another instance holds the guard, so this one only brings that instance forward
                // and goes straight on to Close and the end trace.
                ProgramProcess.ShowPrevProcess();
            }
            if (mutex.CreatedNew)
            {
                Trace.WriteLine(string.Format("[{0}] Preparing ...", System.Windows.Forms.Application.ProductName));

                //アプリケーション起動有無判定用の名前付きミューテックス
                Mutex createNewAppMutex = new Mutex(false, "Welsalio BranoZa Mutex");
                bool createNewAppMutexStatus;
                try
                {
                    // A zero timeout tests ownership without blocking: true means this process now
                    // owns the named mutex.
                    createNewAppMutexStatus = createNewAppMutex.WaitOne(0, false);
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex is still granted to this thread, so it counts as acquired
                    // and is released later like a normal wait.
                    createNewAppMutexStatus = true;
                }

                //スプラッシュスクリーン表示オプションの取得
                bool minimize = false;
                // GetCommandLineArgs also returns the executable path, so only an exact
                // "-minimized" token enables this. It suppresses both the splash screen and the
                // Silverlight check.
                if (Environment.GetCommandLineArgs().Contains("-minimized"))
                {
                    minimize = true;
                }

                //アプリケーションコンテキストの初期化
                BranoZaContext context = EndUserApp.CreateInstance();
                context.BootMinimized = minimize;
                
                context.Initialize();

                // スプラッシュスクリーンを表示
                if (minimize == false)
                {
                    SplashForm.GetInstance().Show();
                }

                // Without the named mutex, the context is already initialized and the splash may
                // already be showing. Main then shows Message_CannotStart and returns without
                // running the message loop.
                if (createNewAppMutexStatus == false)
                {
                    MessageBox.Show(
                        ResourceService.GetString("Message_CannotStart"),
                        System.Windows.Forms.Application.ProductName);

                    return;
                }

                bool restartRequired = false;
                if (minimize == false)
                {
                    restartRequired = ShowSilverlightSetupDialogIfNeeded(context);
                }

                // True only after a Silverlight install during this start. The process restarts
                // instead of entering the message loop, and the named mutex is still released
                // below.
                if (restartRequired == true)
                {
                    // ここでアプリケーションを再起動し、呼び出し元のプロセスを停止する
                    System.Windows.Forms.Application.Restart();
                }
                else
                {
                    //メッセージポンプを起動Applicationコンテキストの開始
                    //アプリケーションコンテキスト開始時にConnect()が実行される
                    System.Windows.Forms.Application.Run((ApplicationContext)context);

                    //使用しなくなったライブラリのリソースを解放
                    ProgramProcess.CoFreeUnusedLibraries();
                }

                //ミューテックスの終了指示
                if (createNewAppMutexStatus == true)
                {
                    // Guarded because ReleaseMutex throws ApplicationException when this thread
                    // does not own the mutex.
                    createNewAppMutex.ReleaseMutex();
                }
            }
            // ミューテックスのインスタンス解放
            mutex.Close();

            System.Diagnostics.Trace.WriteLine(string.Format("[{0}] Program End", System.Windows.Forms.Application.ProductName));
        }

        /// <summary>
        /// Returns false at once when the required Silverlight version is present. Otherwise the
        /// splash stops being topmost and the tray icon is hidden while the modal setup dialog is
        /// open. Afterwards both are restored, the icon to its earlier visibility, and the setup's
        /// IsRestartRequired is returned.
        /// </summary>
        private static bool ShowSilverlightSetupDialogIfNeeded(BranoZaContext context)
        {
            bool restartRequired = false;

            // Silverlightセットアップ
            SilverlightSetupComponent silverlightSetup = context.Components.Find<SilverlightSetupComponent>();

            // 指定したバージョンのSilverlightがインストールされているかどうか
            bool available = silverlightSetup.IsRequiedVersionAvailable();
            if (available == false)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("[{0}] Open Silverlight Setup", System.Windows.Forms.Application.ProductName));


                // 一時的に最前面表示をやめる
                SplashForm.GetInstance().TopMost = false;

                // NotifyIcon
                NotifyIconComponent notifyIconComponent = context.Components.Find<NotifyIconComponent>();
                NotifyIcon notifyIcon = notifyIconComponent.NotifyIcon;

                bool visible = notifyIcon.Visible;
                notifyIcon.Visible = false;

                // Silverlightセットアップ開始
                silverlightSetup.ShowDialog();
                // インストールが完了した場合は、アプリケーションの再起動が必要となる。
                restartRequired = silverlightSetup.IsRestartRequired;

                // 再び最前面に表示する
                SplashForm.GetInstance().TopMost = true;

                notifyIcon.Visible = visible;
            }

            return restartRequired;
        }

        /// <summary>
        /// ErrorCaption is passed to MessageBox.Show as the message body, and ErrorText, the
        /// product name, as the title.
        /// </summary>
        public static string ErrorText = Application.ProductName;
        public static string ErrorCaption = "Fatal error occured.\r\nApplication will be terminated.";

        /// <summary>
        /// ドメイン内でUnhandledExceptionイベントが発生した時の処理
        /// </summary>
        static private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception exception = (Exception)e.ExceptionObject;

            AbnormalExit("##### CurrentDomain_UnhandledException #####", exception);
        }

        /// <summary>
        /// アプリケーション内でスレッド例外が発生した時の処理
        /// </summary>
        static private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            AbnormalExit("##### Application_ThreadException #####", e.Exception);
        }

        /// <summary>
        /// 予期せぬ例外に対する処理を行います
        /// </summary>
        static private void AbnormalExit(string brief, Exception e)
        {
            // This writes trace output, shows an error message and then ends the process.
            // Failures while tracing or showing the message are swallowed so the handler itself
            // never throws.
            try
            {
                System.Diagnostics.Trace.WriteLine(brief);

                System.Diagnostics.Trace.WriteLine(e.Message);
                System.Diagnostics.Trace.WriteLine(e.Source);
                System.Diagnostics.Trace.WriteLine(e.StackTrace);

                MessageBox.Show(ErrorCaption, ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception)
            {
                // nth to do
            }

            // Kept outside the try so the process exits with code 1 even if tracing or the message
            // box fails.
            Environment.Exit(1);
        }
    }
}
