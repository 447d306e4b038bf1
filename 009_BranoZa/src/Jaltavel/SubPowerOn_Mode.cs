/*
 * Normal is 0, the default value; ServiceMode through CapUpDownMode fill 1 to 10 without gaps.
 */
namespace Jaltavel
{
    public enum SubPowerOn_Mode : int
    {
        Normal = 0,
        ServiceMode = 1,
        MaintenanceMode = 2,
        VersionUpMode = 3,
        ServiceReportMode = 4,
        SensorCheckMode = 5,
        LimitInitializeMode = 6,
        SysParameterInitMode = 7,
        MenuLanguageMode = 8,
        CutOnlyMode = 9,
        CapUpDownMode = 10
    }
}
