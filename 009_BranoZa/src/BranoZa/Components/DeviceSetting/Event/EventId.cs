/*
 * Ushort event identifiers, declared out of numeric order. JobStart 0x001A is the id
 * DeviceHistoryInfo checks before stripping Name and Media tokens from parameter text.
 */
namespace BranoZa.Components.DeviceSetting.Event
{
    public enum EventId : ushort
    {
        Unknown = 0x0000,
        JobStart = 0x001A,
        JobDone = 0x001B,
        ServiceCall = 0x0001,
        ServoError = 0x0015,
        LowTempError = 0x001D,
        HighTempError = 0x001E,
        CancelStart = 0x000A,
        DisconnectCarriageError = 0x0020,
        FeedMotorError = 0x003E,
        ScanMotorError = 0x003F,
        SystemError = 0x0041,
        FatalError = 0x0042,
        ChangeSystemSetting = 0x0027,
        ChangeUserSetting = 0x0026,
    }
}
