/*
 * Daemon notify-icon component that only sets its icon to the application's BranoZaIcon resource.
 */
using BranoZa.Components.Core;

namespace BranoZa.EndUser
{
    /// <summary>
    /// EndUserNotifyIconComponent の概要の説明です
    /// </summary>
    class EndUserNotifyIconComponent : DaemonNotifyIconComponent
    {
        public EndUserNotifyIconComponent() : base()
        {
				this.Icon = Properties.Resources.BranoZaIcon;
        }
    }
}
