/*
 * Maps each of the four event-mail types to a bitmap read once from the assembly's resources into
 * static fields; any other value gives null.
 */
using System.Drawing;

namespace BranoZa.Components.EventMail
{
    public static class EventMailContentImage
    {
        private static readonly Image start = BranoZa.Components.EventMail.Properties.Resources.jobStart;
        private static readonly Image end = BranoZa.Components.EventMail.Properties.Resources.jobEnd;
        private static readonly Image ink = BranoZa.Components.EventMail.Properties.Resources.lowremainingInk;
        private static readonly Image stop = BranoZa.Components.EventMail.Properties.Resources.emergencyStop;

        /// <summary>
        /// Every call returns the same shared Image instance, so callers should draw it but never
        /// dispose it.
        /// </summary>
        public static Image GetImage(this EventMailType type)
        {
            switch (type)
            {
                case EventMailType.JobStart:
                    return start;
                case EventMailType.JobEnd:
                    return end;
                case EventMailType.LowRemainingInk:
                    return ink;
                case EventMailType.EmergencyStop:
                    return stop;
                default:
                    return null;
            }
        }
    }
}
