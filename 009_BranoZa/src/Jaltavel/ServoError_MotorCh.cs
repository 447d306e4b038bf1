/*
 * Motor channel codes start at 1: Scan 1, Feed 2; zero names no member.
 */
namespace Jaltavel
{
    public enum ServoError_MotorCh : int
    {
        Scan = 1,
        Feed = 2
    }
}
