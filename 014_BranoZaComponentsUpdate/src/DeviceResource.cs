/*
 * Extends an executable resource with what the device update check records: whether an update
 * applies, the installed version (shown as "---" until set) and a note.
 */
using BranoZa.Common;

namespace BranoZa.Components.Update
{
    public class DeviceResource : ExecutableResource
    {
        public DeviceResource(UpdateResource.ResourceType type_) : base(type_)
        {
            this.CurrentVersion = "---";
        }

        public bool IsUpdatable
        {
            get;
            set;
        }

        public string CurrentVersion
        {
            get;
            set;
        }

        public string MiscMessage
        {
            get;
            set;
        }
    }
}
