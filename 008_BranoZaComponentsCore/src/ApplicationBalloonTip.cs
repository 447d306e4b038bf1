using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// Shows on the tray icon whether any content panel has something the user has not seen.
    /// </summary>
    public class ApplicationBalloonTip
    {
        public enum TrayIconPattern
        {
            Normal,
            Error,
        }

        private readonly Dictionary<ContentPanel, TrayIconPattern> patterns = new Dictionary<ContentPanel, TrayIconPattern>();

        public NotifyIcon NotifyIcon { get; set; }

        /// <summary>
        /// The icon shows Error while any panel reports Error.
        /// </summary>
        public virtual void UpdateNotifyIconStatus(ContentPanel panel, TrayIconPattern iconPattern)
        {
            this.patterns[panel] = iconPattern;
            this.ChangeNotifyIcon(this.patterns.Values.Contains(TrayIconPattern.Error) ? TrayIconPattern.Error : TrayIconPattern.Normal);
        }

        public virtual void ChangeNotifyIcon(TrayIconPattern iconPattern)
        {
        }
    }
}
