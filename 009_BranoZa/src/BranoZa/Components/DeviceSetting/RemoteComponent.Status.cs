using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;

namespace BranoZa.Components.DeviceSetting
{
    public partial class RemoteComponent
    {
        /// <summary>
        /// The remote information manager's progress goes to the first status panel, as the
        /// installation component's does; with none, nothing is shown.
        /// </summary>
        private void UpdateStatus(ContentStatus status)
        {
            StatusPanelComponent statusPanelComponent = owner.Components.Find<StatusPanelComponent>();
            if (statusPanelComponent != null)
            {
                (statusPanelComponent.Panel as StatusPanel).ContentStatusChanged(this, new ContentStatusChangedEventArgs(status));
            }
        }
    }
}
