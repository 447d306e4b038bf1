namespace BranoZa.Components.Core
{
    /// <summary>
    /// The list of devices that a device content panel is handed.
    /// </summary>
    public interface ICombinedDeviceInfoList
    {
    }
}
