/*
 * MainPowerOn_Mode plus SelectInkMode as 2; values 0 and 1 match.
 */
namespace Jaltavel
{
    public enum MainPowerOn_1_Mode : int
    {
        Normal = 0,
        SystemSwitchMode = 1,
        SelectInkMode = 2
    }
}
