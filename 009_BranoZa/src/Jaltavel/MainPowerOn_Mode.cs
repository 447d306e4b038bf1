/*
 * Power-on modes: Normal 0 and SystemSwitchMode 1.
 */
namespace Jaltavel
{
    public enum MainPowerOn_Mode : int
    {
        Normal = 0,
        SystemSwitchMode = 1,
    }
}
