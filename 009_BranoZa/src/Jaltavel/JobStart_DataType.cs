/*
 * Job data source with the same values: External 0, TestPattern 1.
 */
namespace Jaltavel
{
    public enum JobStart_DataType : int
    {
        External = 0,
        TestPattern = 1
    }
}
