namespace BranoZa.Components.Core
{
    /// <summary>
    /// The list of reference devices that a device content panel is handed.
    /// </summary>
    public interface IReferenceDeviceInfoList
    {
    }
}
