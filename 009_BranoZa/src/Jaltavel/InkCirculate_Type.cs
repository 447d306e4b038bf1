/*
 * Circulation kinds: SelfCirculate 0, then Discharge1 to Discharge3 as 1 to 3.
 */
namespace Jaltavel
{
    public enum InkCirculate_Type : int
    {
        SelfCirculate = 0,
        Discharge1 = 1,
        Discharge2 = 2,
        Discharge3 = 3
    }
}
