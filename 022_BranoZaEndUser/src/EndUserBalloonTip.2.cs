/*
 * Switches the tray icon by name. The constructor fills a map with "Normal" and "Error" icons, and
 * ChangeNotifyIcon sets NotifyIcon.Icon to the icon that matches the given name.
 */
using BranoZa.Components.Core;
using BranoZa.EndUser.Properties;
using System.Collections.Generic;
using System.Drawing;

namespace BranoZa.EndUser
{
    internal class EndUserBalloonTip : ApplicationBalloonTip
    {
        private Dictionary<string, Icon> _trayIcons;

        public EndUserBalloonTip()
        {
            _trayIcons = new Dictionary<string, Icon>();

            // トレイ中のアイコン
            //トレイのアイコンのロードはResourcesで行わず明示的に行います
            _trayIcons["Normal"] = Resources.BranoZaIcon;
            //error.iconはエラーだとわかるアイコンを用意します
            _trayIcons["Error"] = Icon.FromHandle(Resources.BranoZa_error.GetHicon());
        }

        public override void ChangeNotifyIcon(string iconTypeName)
        {
            Icon icon = null;
            this._trayIcons.TryGetValue(iconTypeName, out icon);
            // An unknown name leaves icon null and returns with no change. A null NotifyIcon is
            // skipped the same way.
            if (icon == null)
            {
                return;
            }

            if (this.NotifyIcon != null)
            {
                this.NotifyIcon.Icon = icon;
            }
        }
    }
}
