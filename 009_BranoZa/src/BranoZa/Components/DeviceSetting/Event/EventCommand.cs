/*
 * Byte codes for device query commands; the values form groups at 0x01–0x02, 0x10–0x14 and
 * 0x20–0x21.
 */
namespace BranoZa.Components.DeviceSetting.Event
{
    public enum EventCommand : byte
    {
        CommandVersion = 0x01,

        Summary = 0x02,

        SystemStatus = 0x10,
        ServiceStatus = 0x11,
        RealTimeStatus = 0x12,
        UserSetting = 0x13,
        SystemSetting = 0x14,

        LatestEventSequenceNumber = 0x20,
        EventLog = 0x21,
    }
}
