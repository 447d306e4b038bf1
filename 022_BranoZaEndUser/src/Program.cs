/*
 * Starts a Windows Forms tray application and lets only one copy of it run. Handlers for unhandled
 * exceptions are installed first, and they send every such error to AbnormalExit. Two mutexes
 * follow. If ProcessMutex is not newly created, control passes to ProgramProcess.ShowPrevProcess
 * and startup is skipped. Otherwise the named mutex decides whether this copy is the first one.
 * The first copy builds and initializes the context, shows the splash and may run the Silverlight
 * setup, then either restarts or runs the message loop.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Utility;
using BranoZa.Components.Extension;

using BranoZa.Components.Core.SilverlightSetup;

namespace BranoZa.EndUser
{
    static class Program
    {
        #region File Members

        /// <summary>
        /// Used as the title, not the body, of the fatal-error message box in AbnormalExit.
        /// </summary>
        public static string ErrorText = Application.ProductName;
        /// <summary>
        /// Used as the body text of that message box.
        /// </summary>
        public static string ErrorCaption = "Fatal error occured.\r\nApplication will be terminated.";

        #endregion

        #region Main

        /// <summary>
        /// Windows Forms and the COM controls it hosts need a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Trace.WriteLine(string.Format("[{0}] Program Start", Application.ProductName));

            #region Exception Handling

            // Catches exceptions from any thread, including those outside the Windows Forms
            // message loop.
            AppDomain.CurrentDomain.UnhandledException +=
                new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Catches exceptions raised on the UI thread while the message loop is running.
            Application.ThreadException +=
                new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

            #endregion

            Application.EnableVisualStyles();
            // Must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // サルゲット防止
            ProcessMutex mutex = new ProcessMutex();
            // Another process already holds ProcessMutex. The whole startup block below is
            // skipped, and control goes straight to closing the mutex.
            if (!mutex.CreatedNew)
            {
                Trace.WriteLine(string.Format("[{0}] 他に起動中のアプリが見つかりました。", Application.ProductName));
                ProgramProcess.ShowPrevProcess();
            }

            // 多重に起動させない対応
            if (mutex.CreatedNew)
            {
                Trace.WriteLine(string.Format("[{0}] Preparing ...", Application.ProductName));
                // Because initialOwner is false, this copy owns the mutex only if the WaitOne
                // below succeeds.
                Mutex mutex2 = new Mutex(false, @"Welsalio BranoZa Mutex");
                bool isFirstInstance;
                try
                {
                    // A timeout of zero tests without blocking: it returns true only if ownership
                    // is taken at once.
                    isFirstInstance = mutex2.WaitOne(0, false);
                }
                catch (AbandonedMutexException)
                {
                    // An instance that ended without releasing the mutex leaves it to this one.
                    isFirstInstance = true;
                }

                // スタートアップ起動判定
                bool isMinimized = false;
                // The arguments come from Environment rather than args, and index 0 holds the
                // executable path. Only an exact "-minimized" entry matches, so "app.exe
                // -minimized" sets the flag.
                if (Environment.GetCommandLineArgs().Contains("-minimized"))
                {
                    isMinimized = true;
                }

                // IE のエミュレーション設定を行う
                if (!FeatureBrowserEmulationSetup.HasSetup())
                {
                    FeatureBrowserEmulationSetup.Execute();
                }

                // サービス格納
                BranoZaContext context = EndUserApp.CreateInstance();
                // Set before Initialize, so the value is already in place during initialization.
                context.BootMinimized = isMinimized;

                // 初期化
                context.Initialize();

                // スプラッシュ開始
                if (!isMinimized)
                {
                    SplashForm.GetInstance().Show();
                }

                // A second copy has already built the context and may be showing the splash. It
                // returns without closing the mutexes or writing the end trace.
                if (!isFirstInstance)
                {
                    MessageBox.Show(ResourceService.GetString("Message_CannotStart"), Application.ProductName);
                    return;
                }

                // Silverlight が無ければインストールするか確認する
                bool isRestartRequired = false;
                // On a minimized boot the Silverlight check never runs, so isRestartRequired stays
                // false.
                if (!isMinimized)
                {
                    isRestartRequired = ShowSilverlightSetupDialogIfNeeded(context);
                }
                if (isRestartRequired)
                {
                    Application.Restart();
                }

                // 開始(タスクトレイ常駐)
                else
                {
                    // Blocks until the message loop driven by the context ends.
                    Application.Run(context);

                    // 解放処理
                    ProgramProcess.CoFreeUnusedLibraries();
                }

                // ReleaseMutex throws when the calling thread does not own the mutex, so the
                // release is guarded by ownership.
                if (isFirstInstance)
                {
                    mutex2.ReleaseMutex();
                }
            }

            // サルゲット防止
            mutex.Close();

            Trace.WriteLine(string.Format("[{0}] Program End", Application.ProductName));
        }

        /// <summary>
        /// Silverlight セットアップが必要なな場合はダイアログを表示する。
        /// 再起動が必要な場合は true を返す。
        /// </summary>
        private static bool ShowSilverlightSetupDialogIfNeeded(BranoZaContext context)
        {
            bool isRestartRequired = false;

            SilverlightSetupComponent silverlightSetup = context.Components.Find<SilverlightSetupComponent>();
            if (!silverlightSetup.IsRequiedVersionAvailable())
            {
                Trace.WriteLine(string.Format("[{0}] Open Silverlight Setup", Application.ProductName));

                // Lowered so the setup dialog is not hidden behind the splash.
                SplashForm.GetInstance().TopMost = false;

                var notifyIcon = context.Components.Find<NotifyIconComponent>().NotifyIcon;

                // The current visibility is saved so it can be restored after the dialog closes,
                // instead of forcing the icon visible.
                bool state = notifyIcon.Visible;
                notifyIcon.Visible = false;

                silverlightSetup.ShowDialog();
                isRestartRequired = silverlightSetup.IsRestartRequired;

                SplashForm.GetInstance().TopMost = true;

                notifyIcon.Visible = state;
            }

            return isRestartRequired;
        }

        #endregion

        #region Exception Handling

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            AbnormalExit("##### CurrentDomain_UnhandledException #####", ex);
        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            AbnormalExit("##### Application_ThreadException #####", e.Exception);
        }

        /// <summary>
        /// Logging and the message box each sit in their own try/catch. A failure in either one
        /// therefore still reaches Environment.Exit(1).
        /// </summary>
        private static void AbnormalExit(string brief, Exception e)
        {
            try
            {
                Trace.WriteLine(brief);
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.Source);
                Trace.WriteLine(e.StackTrace);
            }
            catch (Exception)
            {
            }

            try
            {
                MessageBox.Show(ErrorCaption, ErrorText);
            }
            catch (Exception)
            {
            }

            Environment.Exit(1);
        }

        #endregion
    }
}
