/*
 * Notify icon component for the EndUser edition, whose only change is to use the BranoZaIcon
 * resource as its icon.
 */
using BranoZa.Components.Core;
using BranoZa.EndUser.Properties;

namespace BranoZa.EndUser
{
    /// <summary>
    /// EndUserの通知アイコンのコンポーネントクラス。
    /// </summary>
    class EndUserNotifyIconComponent : DaemonNotifyIconComponent
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public EndUserNotifyIconComponent()
        {
            this.Icon = Resources.BranoZaIcon;
        }
    }
}
