using System;

namespace BranoZa.Components.DeviceSetting.Event
{
    public static class EventIdHelper
    {
        /// <summary>
        /// The named event of a code read from the device; Unknown for a code without a name.
        /// </summary>
        public static EventId ToEventId(ushort id)
        {
            return Enum.IsDefined(typeof(EventId), id) ? (EventId)id : EventId.Unknown;
        }
    }
}
