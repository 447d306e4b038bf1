/*
 * Creates a remote-info manager when a login component exists, wires it to the owner's device
 * resource, combined device list, login function and installation assistant, then registers it for
 * latest-info updates. Handlers attach only after Initialize has created the manager.
 */
namespace BranoZa.Components.DeviceSetting
{
    public partial class RemoteComponent : Core.Component
    {
        private bool _enabled = true;

        public RemoteInfoManager RemoteInfoManager { get; protected set; }

        public bool Enabled
        {
            // Stays false if Initialize found no login component, since the manager is then null
            // whatever the flag says.
            get { return _enabled && (RemoteInfoManager != null); }
            set { _enabled = value; }
        }

        public RemoteComponent()
        {
            order = 90;
            RemoteInfoManager = null;
        }

        public override void Initialize(System.Reflection.Assembly assembly, Core.BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            var login = owner.Components.Find<Core.LoginComponent>();
            if (login == null) return;
            var combinedDeviceInfo = owner.Components.Find<CombinedDeviceInfoComponent>();

            RemoteInfoManager = new RemoteInfoManager();
            RemoteInfoManager.ServerResource = owner.ServerResource.Device;
            RemoteInfoManager.UpdateStatus = new Core.UpdateStatusHandler(UpdateStatus);
            RemoteInfoManager.CombinedDeviceInfoList = combinedDeviceInfo.CombinedDeviceInfoList;
            RemoteInfoManager.LoginManager = login.LoginFunction;
            RemoteInfoManager.InstallationAssistant = owner.InstallationAssistant;
            // This check follows the assignments, so when it throws the manager is already set but
            // never registered.
            if (owner.InstallationAssistant == null)
            {
                throw new System.InvalidOperationException("インストール管理者が存在しません");
            }

            Core.UpdateLatestInfoManager.Register(RemoteInfoManager);
        }

        public void AddUpdateLatestInfoCompletedHandler(DeviceStatusChangedHander handler)
        {
            if (handler == null) throw new System.ArgumentNullException("handler");
            // When disabled, the handler is dropped without error and never receives completions.
            if (Enabled)
            {
                RemoteInfoManager.UpdateLatestInfoCompleted += handler;
            }
        }
    }
}
