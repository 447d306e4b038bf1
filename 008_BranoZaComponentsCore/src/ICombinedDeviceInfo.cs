/*
 * Describes a device by nickname and series name, with a read-only status icon.
 */
using System.Drawing;

namespace BranoZa.Components.Core
{
    public interface ICombinedDeviceInfo
    {
        string NickName { get; set; }
        string SeriesName { get; set; }
        Image CurrentDeviceStatusIconImage { get; }
    }
}
