/*
 * Runs a task on its own thread while a modal waiting dialog is shown, and closes the dialog when
 * the task ends. The Cancel button aborts that thread and sets IsCanceled. A BackgroundWorker
 * waits on _block until the dialog's Shown event, so the task does not start before the dialog is
 * up.
 */
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using BranoZa.Components.CommonUI;

namespace BranoZa.Components.DeviceSetting
{
    public class TaskWaiter
    {
        ManualResetEventSlim _block = new ManualResetEventSlim(false);
        WaitingMessageBox _waitingMessageBox;
        Thread _privateThread;

        public TaskWaiter(Form parent)
        {
            this.IsCanceled = false;
            _waitingMessageBox = WaitingMessageBox.Create(parent);
            ((Control)_waitingMessageBox.CancelButton).Click += (s, e) =>
            {
                // The null-conditional call covers a click that arrives before the worker has
                // created the thread.
                _privateThread?.Abort();
                this.IsCanceled = true;
            };
            _waitingMessageBox.Shown += (s, e) =>
            {
                // Releases the worker, which starts the task only after the dialog is visible.
                _block.Set();
            };
        }

        /// <summary>
        /// ワーカーの処理が完了したか、処理がキャンセルされると、関数から抜けます。
        /// </summary>
        /// <param name="task"></param>
        public void DoWork(ParameterizedThreadStart task, object parameter = null)
        {
            // The worker starts first but blocks on _block until ShowDialog has displayed the
            // dialog.
            this.StartWorker(task, parameter);
            // この関数はブロックされます。
            _waitingMessageBox.ShowDialog();
        }

        public bool IsCanceled { get; private set; }

        public string Message
        {
            set
            {
                _waitingMessageBox.Message = value;
            }
        }
        public string CancelButtonText
        {
            set
            {
                _waitingMessageBox.ButtonText = value;
            }
        }

        private void StartWorker(ParameterizedThreadStart task, object parameter)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) =>
            {
                _block.Wait();
                _privateThread = new Thread(task);
                _privateThread.Start(parameter);
                // Join returns when the task finishes or is aborted. RunWorkerCompleted then
                // closes the dialog, and ShowDialog in DoWork returns.
                _privateThread.Join();
            };
            worker.RunWorkerCompleted += (s, e) =>
            {
                _waitingMessageBox.Close();
            };
            worker.RunWorkerAsync();
        }
    }
}
