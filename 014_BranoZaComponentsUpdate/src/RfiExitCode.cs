/*
 * Integer exit codes: zero means success, and one to seven name the failure kinds listed below.
 */
namespace BranoZa.Components.Update
{
    public class RfiExitCode
    {
        public const int Succeed = 0;
        public const int DeviceNotFound = 1;
        public const int InstallerAlrealyExists = 2;
        public const int FirmwareBroken = 3;
        public const int DeviceNotMatch = 4;
        public const int Canceled = 5;
        public const int FirmwareSendingFailed = 6;
        public const int FirmwareWritingFailed = 7;
    }
}
