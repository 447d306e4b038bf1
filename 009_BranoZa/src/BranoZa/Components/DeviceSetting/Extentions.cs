/*
 * Helpers for the device-settings screen. One searches firmware records for the version whose
 * summary service port is a DLL port with a given driver name. The other selects a combo-box entry
 * whose printer name or text matches. Both are stateless extension methods.
 */
using Jaltavel.Device;
using System.Windows.Forms;

namespace BranoZa.Components.DeviceSetting
{
    public static class Extentions
    {
        /// <summary>
        /// Records are searched in array order, and the first match is returned. Within each record
        /// the latest version is checked before the others, so it wins a tie. Driver names compare
        /// case-insensitively, and the method returns null when nothing matches.
        /// </summary>
        public static FirmwareVersionInfo FindUsbDllDriver(this FirmwareInfo[] list, string dllDriver)
        {
            foreach(var item in list) 
            {
                var fv = item.FirmwareVersionInfoList.LatestVerisonInfo;
                if (fv != null)
                {
                    var sp = fv.ServicePortInfoList[ServiceType.Summary];
                    if (sp != null && sp.PortInfo is DllPortInfo)
                    {
                        var di = (sp.PortInfo as DllPortInfo);
                        if (string.Compare(di.DriverName, dllDriver, true) == 0)
                            return fv;
                    }
                }

                foreach (FirmwareVersionInfo fv1 in item.FirmwareVersionInfoList)
                {
                    // Skips the latest version, which was already checked above.
                    if (fv != fv1)
                    {
                        var sp = fv1.ServicePortInfoList[ServiceType.Summary];
                        if (sp != null && sp.PortInfo is DllPortInfo)
                        {
                            var di = (sp.PortInfo as DllPortInfo);
                            if (string.Compare(di.DriverName, dllDriver, true) == 0)
                                return fv1;
                        }
                    }
                }
            }
            return null;
        }

        public static void SelectObject(this ComboBox comboBox, string text)
        {
            // Only UsbComboItem entries are compared, first by printer name and then by ToString.
            // The loop does not stop at a match, so the last matching item ends up selected. With
            // no match, the selection stays as it was.
            foreach (var obj in comboBox.Items)
            {
                if (obj is ConnectionSettingPage.UsbComboItem)
                {
                    var uci = obj as ConnectionSettingPage.UsbComboItem;
                    if (uci.PrinterInfo.PrinterName == text)
                        comboBox.SelectedItem = obj;
                    else if (obj.ToString() == text)
                        comboBox.SelectedItem = obj;
                }
            }
        }
    }
}
