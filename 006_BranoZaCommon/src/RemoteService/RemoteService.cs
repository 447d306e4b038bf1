using System.Xml.Serialization;

namespace BranoZa.Common.RemoteService
{
    public enum UpdateFrequency
    {
        /// <summary>
        /// Invalid is -1 and no member has 0, so a default-initialized field is undefined rather
        /// than Invalid.
        /// </summary>
        Invalid = -1,
        Realtime = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4
    }

    public enum CurrencyType
    {
        Yen = 1,
        Dollar = 2,
        Euro = 3
    }

    public enum UploadDeviceHistoryOperationType
    {
        Request = 1,
        Upload = 2
    }

    public enum UploadDeviceHistoryResult
    {
        /// <summary>
        /// OK is 0, so an unset result reads as success; every other value is a distinct failure or
        /// deferral reason.
        /// </summary>
        OK = 0,
        NG = 1,
        AlreadyExistEvents = 2,
        InvalidManagedPC = 3,
        UnregisteredDevice = 4,
        DelayRequested = 5,
        NoPassedElapsedTime = 6,
        // Set by 009's caller, not sent by the server: the server could not be reached, or the
        // upload was not tried.
        ServerAccessError = 7,
        RestoreServerTrue = 8,
    }

    public enum UploadDeviceHistoryUploadType
    {
        Normal = 1,
        Forced = 2,
        ReplaceEventNumber = 3,
        // The uploads of 009's device management: the first after management starts, the last
        // when it ends, and the initial history of a newly managed device.
        Initial = 4,
        Release = 5,
        DevieHistoryInit = 6,
    }
}
