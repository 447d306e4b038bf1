/*
 * Registration panel that reports how it closed. RegistrationResult and RegisteredId start as
 * Cancel and an empty id, derived code sets them, and OnClosed hands them to Closed handlers
 * before the base close runs.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    [ComVisible(true)]
    public class LoginIdRegistrationPanel : ContentPanel
    {
        public enum Result
        {
            Success,
            Cancel
        }

        public LoginIdRegistrationPanel()
            : base()
        {
            // These defaults mean that closing without any derived code setting a result reports
            // Cancel with an empty id.
            RegistrationResult = Result.Cancel;
            RegisteredId = string.Empty;
        }

        public event ClosedEventHandler Closed;

        public Result RegistrationResult { get; protected set; }
        public string RegisteredId { get; protected set; }
        
        public override void OnClosed(EventArgs e)
        {
            if (Closed != null)
            {
                // The event args copy the values at close time. Handlers run before base.OnClosed,
                // which receives EventArgs.Empty rather than e.
                Closed(this, new ClosedEventArgs(RegistrationResult, RegisteredId));
            }

            base.OnClosed(EventArgs.Empty);
        }

        public class ClosedEventArgs : EventArgs
        {
            public ClosedEventArgs(Result result, string registeredId)
            {
                Result = result;
                RegisteredId = registeredId;
            }

            public Result Result { get; protected set; }
            public string RegisteredId { get; protected set; }
        }

        public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
    }
}
