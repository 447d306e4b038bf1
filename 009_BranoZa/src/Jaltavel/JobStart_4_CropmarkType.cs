/*
 * Crop mark kinds numbered 0 to 2: Sensor, Tool, Manual.
 */
namespace Jaltavel
{
    public enum JobStart_4_CropmarkType : int
    {
        Sensor = 0,
        Tool = 1,
        Manual = 2
    }
}
