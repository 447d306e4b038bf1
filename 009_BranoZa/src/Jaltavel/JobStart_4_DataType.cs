/*
 * Unlike the other JobStart data types, follows External with TestCut, Adjustment and SelfTest.
 */
namespace Jaltavel
{
    public enum JobStart_4_DataType : int
    {
        External = 0,
        TestCut = 1,
        Adjustment = 2,
        SelfTest = 3
    }
}
