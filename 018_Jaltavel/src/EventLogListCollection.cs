namespace Jaltavel
{
    /// <summary>
    /// Event-log definitions shared by the event classes that EventLogList finds by reflection.
    /// </summary>
    public class EventLogListCollection
    {
        /// <summary>
        /// Event IDs of the event classes that decode their payload.
        /// </summary>
        public enum LogaAlarmTypes : ushort
        {
            MNTSQ = 0x0043,
            MACHN = 0x0044,
            JOBST = 0x001A,
            CNCST = 0x000A,
            SRVER = 0x0015,
        }
    }
}
