/*
 * Extension that writes one device's status text into a given cell of a grid row. The text is an
 * unsupported-firmware message, a prompt to set up management, or the active status text for the
 * device.
 */
using System.Text;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Common;

namespace BranoZa.Components.DeviceSetting
{
	public static class DataGridViewExtensions
	{
		public static void SetDeviceStatusToCell(this DataGridViewRow row, int cellIndex, CombinedDeviceInfo combinedDeviceInfo)
		{
			string displayText = string.Empty;
			string computerName = string.Empty;
			
			//サポートできないFirmwareVersion
			if (!UnsupportedFmiMonitor.IsFirmwareVersibranoZaed(combinedDeviceInfo))
			{
				row.Cells[cellIndex].Value = UnsupportedFmiMonitor.UnsupportedVersionString_GridView;
				return;
			}

			if (combinedDeviceInfo.RemoteManagementInfo != null)
			{
				computerName = combinedDeviceInfo.RemoteManagementInfo.ComputerName;	
			}
			
			// A null RemoteManagementInfo leaves computerName empty, so it falls into the same
			// setup-prompt branch as an empty name.
			if (string.IsNullOrEmpty(computerName))
			{
				displayText = ResourceService.GetString("DeviceGridView_NeedManagementSetting");
			}
			else
			{
				displayText = ActiveDeviceStatus.GetActiveString(
					combinedDeviceInfo.DeviceInfo.DeviceStatus, 
					combinedDeviceInfo.FirmwareInfo.DeviceType);
			}
			row.Cells[cellIndex].Value = displayText;
		}

	}
}
