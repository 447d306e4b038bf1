/*
 * Opens a named system mutex, by default one named after the application's product name.
 * CreatedNew reports whether this call created the mutex, which tells callers whether another
 * process already holds that name.
 */
using System;
using System.Threading;

namespace BranoZa.Components.Core
{
    public class ProcessMutex
    {
        protected Mutex _mutex;

        public ProcessMutex()
        {
            string name = string.Format("{0} Process Mutex", System.Windows.Forms.Application.ProductName);
            Open(name);
        }
        public ProcessMutex(string name)
        {
            Open(name);
        }

        public bool CreatedNew { get; protected set; }
        public virtual void Open(string name)
        {
            if (_mutex != null) throw new InvalidOperationException("Mutex");

            bool isNew;
            _mutex = new Mutex(true, name, out isNew);
            CreatedNew = isNew;
        }
        public virtual void Close()
        {
            if (_mutex == null) return;

            // Only the creating instance releases and closes the mutex; otherwise Close leaves it
            // open.
            if (CreatedNew)
            {
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;
            }
        }
    }
}
