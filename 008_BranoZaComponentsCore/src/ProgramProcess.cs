/*
 * Process helpers for a single-instance application. FindWindow locates the main window of another
 * running process with the same executable name, falling back to a title search by product name.
 * IsOtherProcessExiting and WaitForOtherProcessExit combine that window lookup with a named mutex
 * held by the earlier instance, to tell whether it is still shutting down and to wait for it.
 * ShowPrevProcess asks the earlier instance to show itself, and CoFreeUnusedLibraries forwards to
 * ole32.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// プロセスに関するユーティリティメソッドを提供する
    /// </summary>
    public class ProgramProcess
    {
        #region ウィンドウ関係のユーティリティメソッド

        /// <summary>
        /// 既存実行中のプロセスをアクティブにする
        /// </summary>
        /// <returns>プロセスを持っていればtrue、持っていなければfalse</returns>
        public static bool ShowPrevProcess()
        {
            // Delegates to ShowWindowRequest, keyed by the product name.
            return ShowWindowRequest.Request(Application.ProductName);
        }
        /// <summary>
        /// このメソッドは、エラーが発生したため、処理変更し別メソッドとして定義しました。
        /// 引数なしの"ShowPrevProcess"メソッドを利用してください。
        /// ウィンドウハンドルだけではなく、タスクトレイへのアカセスにも対応しています。
        /// </summary>
        /// <param name="windowTilte"></param>
        /// <returns></returns>
        [Obsolete("このメソッドは期待通りに動きません。", true)]
        public static bool ShowPrevProcess(string windowTilte)
        {
            Process curProc = Process.GetCurrentProcess();
            Process[] ps = Process.GetProcessesByName(curProc.ProcessName);

            int curId = curProc.Id;
            foreach (Process p in ps)
            {
                if (p.Id != curId)
                {
                    IntPtr hWnd = p.MainWindowHandle;

                    if (hWnd == IntPtr.Zero)
                    {
                        // カスタムカーソルなどが使われていると、
                        // プロセスからウィンドウハンドルが取れなくなるため、
                        // 代わりにUSER32.dllのFindWindow()関数を利用
                        hWnd = Win32.FindWindow(null, windowTilte.ToCharArray());
                    }

                    Win32.ShowWindow(hWnd, Win32.SW_NORMAL);
                    Win32.SetForegroundWindow(hWnd);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only the first process other than the current one is examined. If neither its main
        /// window handle nor the title search yields a window, IntPtr.Zero is returned without
        /// trying later processes. With no other process of this name, the result is also
        /// IntPtr.Zero.
        /// </summary>
        public static IntPtr FindWindow(string windowTilte)
        {
            Process curProc = Process.GetCurrentProcess();
            Process[] ps = Process.GetProcessesByName(curProc.ProcessName);

            int curId = curProc.Id;
            foreach (Process p in ps)
            {
                if (p.Id != curId)
                {
                    IntPtr hWnd = p.MainWindowHandle;

                    if (hWnd == IntPtr.Zero)
                    {
                        // カスタムカーソルなどが使われていると、
                        // プロセスからウィンドウハンドルが取れなくなるため、
                        // 代わりにUSER32.dllのFindWindow()関数を利用
                        hWnd = Win32.FindWindow(null, (windowTilte + "\0").ToCharArray());
                    }

                    return hWnd;
                }
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// P/Invoke declarations for user32 and ole32; SW_NORMAL is the ShowWindow command used
        /// when bringing the earlier window forward.
        /// </summary>
        private class Win32	// MARK:Win32
        {
            [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
            public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
            public extern static bool SetForegroundWindow(IntPtr hWnd);

            [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
            public extern static IntPtr FindWindow(char[] lpClassName, char[] lpWindowName );

            [DllImport("ole32.dll")]
            public static extern void CoFreeUnusedLibraries();

            public const int SW_NORMAL = 1;
        }

        #endregion

        #region 多重起動防止リクエスト関連
        /// <summary>
        /// プロセスが終了中かどうかを判定する
        /// 既存プロセス取得に使われたミューテックスと
        /// 既存プロセスのウィンドウタイトルで判定する
        /// </summary>
        /// <param name="mutexName">既存プロセス所有ミューテックス名</param>
        /// <returns>ミューテックスが無くウィンドウが残っている場合true、それ以外はfalse</returns>
        public static bool IsOtherProcessExiting(string mutexName)
        {
            // 既存プロセスが所有するミューテックス：ミューテックスを開けるなら終了中ではない
            try
            {
                // Opening succeeds only while a mutex of that name exists, and that is read here
                // as the other instance not yet exiting.
                Mutex.OpenExisting(mutexName);
                return false;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
            }
            catch (Exception ex)
            {
                // Errors other than a missing mutex, such as access being denied, are logged and
                // treated as not exiting.
                Trace.WriteLine("ProgramProcess: 予期しない例外が発生しました。");
                Trace.WriteLine(ex);

                return false;
            }

            // 既存プロセスウィンドウ
            if (FindWindow(Application.ProductName) != IntPtr.Zero)
            {
                // No mutex but a window still present means the instance is shutting down; no
                // mutex and no window gives false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// プロセスの終了待ちを行う
        /// 既存プロセス取得に使われたミューテックスと
        /// 既存プロセスのウィンドウタイトルで待ち合わせを行う
        /// </summary>
        /// <param name="mutexName">既存プロセス取得に使われたミューテックス名</param>
        /// <param name="timeout_ms">処理待ち時間(ミリ秒)</param>
        /// <returns>回復の場合はtrue タイムアウトの場合はfalse</returns>
        public static bool WaitForOtherProcessExit(string mutexName, int timeout_ms)
        {
            TraceSource tracer = new TraceSource(Application.ProductName, SourceLevels.Off);
            // The switch level is raised to All right after construction, so this method's
            // progress messages reach any configured listeners.
            tracer.Switch.Level = SourceLevels.All;

            // 既存プロセスが所有するミューテックス
            try
            {
                Mutex mutex = Mutex.OpenExisting(mutexName);
                tracer.TraceInformation("ミューテックスが見つかりました。");

                tracer.TraceInformation("ミューテックス取得待ち開始");

                bool acquired;
                try
                {
                    // The mutex wait and the window poll below each get the full timeout_ms, so
                    // the total wait can reach about twice that.
                    acquired = mutex.WaitOne(timeout_ms);
                }
                catch (AbandonedMutexException)
                {
                    // 既存プロセスが開放せずに終了した場合も、ミューテックスは取得済み
                    acquired = true;
                }
                if (acquired)
                {
                    // 自分で得たミューテックスは速やかに開放
                    tracer.TraceInformation("ミューテックス取得待ち完了");
                    // Released at once so this process does not keep holding the earlier
                    // instance's mutex.
                    mutex.ReleaseMutex();
                }
                else
                {
                    tracer.TraceInformation("ミューテックス取得待ちがタイムアウトしました。");
                    return false;
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // A missing mutex is not a failure; the method goes straight to the window check.
                tracer.TraceInformation("ミューテックスはありません。");
            }

            // 既存プロセスウィンドウ
            IntPtr hWnd = FindWindow(Application.ProductName);
            if (hWnd != IntPtr.Zero)
            {
                tracer.TraceInformation("プロセス終了待ち開始");

                int waitTime = 0;
                // Polls every 100 ms until the window is gone, checking the timeout only after
                // each sleep. Example: with timeout_ms of 250, checks happen at 100, 200 and 300
                // ms, and a window still present at 300 gives false. With 0, the first check that
                // still finds the window gives false.
                while (hWnd != IntPtr.Zero)
                {
                    tracer.TraceInformation("プロセス終了待ち ...");

                    Thread.Sleep(100);
                    waitTime += 100;

                    hWnd = FindWindow(Application.ProductName);
                    if (hWnd == IntPtr.Zero)
                    {
                        tracer.TraceInformation("プロセス終了待ち完了");
                        break;
                    }
                    else if (waitTime >= timeout_ms)
                    {
                        tracer.TraceInformation("プロセス終了待ちがタイムアウトしました。");
                        return false;
                    }
                }
            }

            // Reached when the mutex was acquired or absent and no window remains.
            return true;
        }
        #endregion

        #region プロセスのリソースの解放
        /// <summary>
        /// CoFreeUnusedLibraries関数を呼び出します。
        /// COM DLL を未使用の場合に解放するために利用します。
        /// </summary>
        public static void CoFreeUnusedLibraries()
        {
            // Forwards to the ole32 function of the same name.
            Win32.CoFreeUnusedLibraries();
        }
        #endregion
    }
}
