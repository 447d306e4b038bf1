/*
 * Integer codes for cleaning kinds, numbered 0 to 11 without gaps; SelfFlushing here is 6, while
 * Flushing_Type gives SelfFlushing the value 1.
 */
namespace Jaltavel
{
    public enum Cleaning_Type : int
    {
        NormalCleaning = 0,
        MediumCleaning = 1,
        PowerfulCleaning = 2,
        PowerOnCleaning = 3,
        PeriodicCleaning = 4,
        SelfCleaning = 5,
        SelfFlushing = 6,
        PrePrintCleaning = 7,
        AutoFlushing = 8,
        SuperCleaning = 9,
        ChokeCleaning = 10,
        LightChokeCleaning = 11
    }
}
