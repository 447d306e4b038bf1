/*
 * Print position setting: LOWER_RIGHT 0 or CENTER 1.
 */
namespace Jaltavel
{
    public enum SetupDone_2_PrintPositionSetType : int
    {
        LOWER_RIGHT = 0,
        CENTER = 1
    }
}
