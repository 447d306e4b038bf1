/*
 * Setup kinds numbered 0 to 5, from Roll through Rigid.
 */
namespace Jaltavel
{
    public enum SetupDone_1_SetupType : int
    {
        Roll = 0,
        Edge = 1,
        Piece = 2,
        Tu = 3,
        Tu2 = 4,
        Rigid = 5
    }
}
