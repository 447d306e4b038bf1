/*
 * Print methods start at 1, so zero names no member.
 */
namespace Jaltavel
{
    public enum SetupDone_2_PrintMethod : int
    {
        FLAT   = 0x01,
        ROTARY = 0x02,
        INDEX  = 0x03
    }
}
