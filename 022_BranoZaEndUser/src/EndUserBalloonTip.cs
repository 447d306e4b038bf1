/*
 * Keeps a fixed map from tray-icon pattern to icon and swaps the tray icon when asked. The error
 * icon is made from a bitmap resource through its icon handle.
 */
using BranoZa.Components.Core;
using BranoZa.EndUser.Properties;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.EndUser
{
    /// <summary>
    /// EndUser アプリケーションの情報表示を管理します
    /// </summary>
    class EndUserBalloonTip : ApplicationBalloonTip
    {
        public EndUserBalloonTip() : base()
        {
            _trayIcons = new Dictionary<TrayIconPattern, Icon>
            {
                { TrayIconPattern.Normal, Properties.Resources.BranoZaIcon },
                { TrayIconPattern.Error, Icon.FromHandle(Properties.Resources.BranoZa_error.GetHicon()) }
            };
        }

        private readonly Dictionary<TrayIconPattern, Icon> _trayIcons;

        public override void ChangeNotifyIcon(TrayIconPattern iconPattern)
        {
            Icon icon;
            // A pattern missing from the map leaves icon null, so the tray icon stays as it was.
            // Nothing happens either while NotifyIcon is null.
            _trayIcons.TryGetValue(iconPattern, out icon);

            if (icon == null)
            {
                return;
            }

            if (NotifyIcon != null)
            {
                NotifyIcon.Icon = icon;
            }
        }
    }
}
