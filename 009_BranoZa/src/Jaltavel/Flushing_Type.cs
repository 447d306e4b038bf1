/*
 * Flushing kinds; SelfFlushing is 1 here but 6 in Cleaning_Type.
 */
namespace Jaltavel
{
    public enum Flushing_Type : int
    {
        PowerOnFlushing = 0,
        SelfFlushing = 1
    }
}
