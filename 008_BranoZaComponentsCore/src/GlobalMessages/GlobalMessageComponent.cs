/*
 * A component base that shows a server-published global message through a status notifier.
 * Initialize builds the StatusNotifier first, then a GlobalMessageObserver whose
 * GlobalMessageChanged event passes each new message to the notifier. The observer is registered
 * with UpdateLatestInfoManager, loads the cached message when the main form is shown, and has its
 * timer started. Terminate stops that timer.
 */
using System.Reflection;
using BranoZa.Common;

namespace BranoZa.Components.Core.GlobalMessages
{
    public abstract class GlobalMessageComponent : Component
    {
        protected GlobalMessageObserver GlobalMessageObserver;
        protected Status.StatusNotifier StatusNotifier;

        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            // The notifier is created first because the observer's change handler dereferences
            // StatusNotifier.
            this.SetupStatusNotifier();
            this.SetupGlobalMessageObserver();
        }

        public override void Terminate()
        {
            base.Terminate();
            this.GlobalMessageObserver.Stop();
        }

        protected virtual void SetupStatusNotifier()
        {
            this.StatusNotifier = new Status.StatusNotifier(owner);

            this.StatusNotifier.Sender = this;
            this.StatusNotifier.DisplayName = new LocalizableString(() =>
            {
                return System.Windows.Forms.Application.ProductName;
            });

            this.StatusNotifier.Setup();
        }

        protected virtual void SetupGlobalMessageObserver()
        {
            this.GlobalMessageObserver = this.CreateGlobalMessageObserver();
            // DataFolder must be set before Start, which throws InvalidOperationException
            // otherwise.
            this.GlobalMessageObserver.DataFolder = this.owner.ApplicationDataPath;
            this.GlobalMessageObserver.GlobalMessagePage =
                this.owner.ServerResource.General.GlobalMessage;

            this.GlobalMessageObserver.GlobalMessageChanged += (s, e) =>
            {
                var globalMessage = this.GlobalMessageObserver.GlobalMessage;
                this.StatusNotifier.SetNoticeMessage(globalMessage);
            };

            UpdateLatestInfoManager
                .Register(this.GlobalMessageObserver);

            // Form.Shown is raised only the first time the form is displayed, so the cached file
            // is loaded once, at first display rather than during Initialize.
            this.owner.MainForm.Shown += (s, e) =>
            {
                this.GlobalMessageObserver.LoadGlobalMessage();
            };

            this.GlobalMessageObserver.Start();
        }

        protected virtual GlobalMessageObserver CreateGlobalMessageObserver()
        {
            return new GlobalMessageObserver();
        }
    }
}
