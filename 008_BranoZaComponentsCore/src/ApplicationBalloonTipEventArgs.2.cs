using System;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// It carries no data; raising the event is the whole message.
    /// </summary>
    public class ApplicationBalloonTipEventArgs : EventArgs
    {
    }
}
