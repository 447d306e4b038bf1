/*
 * Lets one process ask another to bring its window forward through a named, system-wide event
 * built from a product name. The receiving side calls StartObserve, which creates that event plus
 * a stop event and waits on both in a dedicated thread, raising RequestReceived for each signal.
 * StopObserve ends that thread. The sending side calls the static Request, which sets the event if
 * it exists.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace BranoZa.Components.Core
{
    /// <summary>他プロセスからのウィンドウをアクティブ化するリクエストを受けたイベント定義</summary>
    public class ShowWindowRequest
    {
        #region [public] インスタンスメソッド
        /// <summary>
        /// Raised on the observer thread, not the UI thread, so handlers that touch controls must
        /// marshal the call.
        /// </summary>
        public event EventHandler RequestReceived;

        private void RaiseRequestReceived()
        {
            var handler = RequestReceived;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion

        #region [public] static メソッド

        public static bool Request(string productName)
        {
            try
            {
                // OpenExisting fails when no process is observing under this product name, and
                // that case returns false.
                EventWaitHandle e = EventWaitHandle.OpenExisting(MakeShowRequestEventName(productName));
                e.Set();
                return true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
            return false;
        }
        #endregion

        #region [private] 動作スレッド

        private Thread _thread;
        private ManualResetEvent _threadStopEvent;
        private EventWaitHandle _showRequestEvent;
        #endregion

        #region [public] 監視の開始と停止
        public void StartObserve(string productName)
        {
            _threadStopEvent = new ManualResetEvent(false);
            // Auto-reset, so several Request calls before the thread wakes collapse into one
            // RequestReceived. An existing event with this name is opened rather than created.
            _showRequestEvent = new EventWaitHandle(
                false,
                EventResetMode.AutoReset,
                MakeShowRequestEventName(productName));

            _thread = new Thread(ObserveThreadEntry)
            {
                Name = this.GetType().Name
            };

            // The array order sets the WaitAny indexes: stop first, show second. When both are
            // signaled, WaitAny returns the lower index, so stop wins.
            _thread.Start(new WaitHandle[] { _threadStopEvent, _showRequestEvent });
        }
        public void StopObserve()
        {
            if (_thread == null)
                return;

            // Set first so WaitAny returns index 0 and the loop exits. Join waits at most one
            // second; the observer thread closes the handles when it exits.
            _threadStopEvent.Set();
            _thread.Join(1000);
            _thread = null;
            _threadStopEvent = null;
            _showRequestEvent = null;
        }
        #endregion

        #region [private] 監視スレッド

        private void ObserveThreadEntry(object obj)
        {
            WaitHandle[] waitHandles = (WaitHandle[])obj;
            try
            {
                while (ObserveRequest(waitHandles))
                {
                }
            }
            catch (ThreadAbortException) { }
            catch (Exception) { throw; }
            finally
            {
                // Both handles are closed here when the loop exits, so StopObserve only drops its
                // references.
                foreach (WaitHandle h in waitHandles)
                    h.Close();
            }
        }

        private bool ObserveRequest(WaitHandle[] waitHandles)
        {
            int index = WaitHandle.WaitAny(waitHandles);

            // インデックスは waitHandles の要素順で決定
            switch (index)
            {
                case 0:
                    return false;

                case 1:
                    RaiseRequestReceived();
                    return true;

                default:
                    return false;
            }
        }
        #endregion


        private static string MakeShowRequestEventName(string name)
        {
            return string.Format("{0} eShowRequestEvent", name);
        }
    }
}
