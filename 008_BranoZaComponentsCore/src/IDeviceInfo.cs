/*
 * Describes a device by a settable name and image.
 */
using System.Drawing;

namespace BranoZa.Components.Core
{
    public interface IDeviceInfo
    {
        string Name { get; set; }
        Image Image { get; set; }
    }
}
