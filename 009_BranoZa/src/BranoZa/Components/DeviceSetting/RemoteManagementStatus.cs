/*
 * Who manages a device remotely: nobody, this PC or another PC.
 */
namespace BranoZa.Components.DeviceSetting
{
	public enum RemoteManagementStatus
	{
		None,
		ManagedByThisPC,
		ManagedByOtherPC
	}
}
