/*
 * Same values as the numbered InkMode enums; for example CMYKWW 65807 = CMYK 15 + WW 65792, and
 * CMYKPRW 4367 = CMYK 15 + PRW 4352.
 */
namespace Jaltavel
{
    public enum JobStart_InkMode : int
    {
        Unknown = 0,
        CMYK = 15,
        CMYKW = 271,
        W = 256,
        CMYKGL = 527,
        GL = 512,
        CMYKGLW = 783,
        CMYKWW = 65807,
        WW = 65792,
        CMYKGLGL = 131599,
        GLGL = 131584,
        CMYKMT = 1039,
        MT = 1024,
        CMYKWMT = 1295,
        WMT = 1280,
        CMYKPR = 4111,
        PR = 4096,
        CMYKPRW = 4367,
        PRW = 4352
    }

}
