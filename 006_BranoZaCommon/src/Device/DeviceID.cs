/*
 * Identifies a device by its MibName and SerialNumber pair, carries its current firmware version
 * alongside, and converts to and from a DeviceID XML element with one attribute per property
 * through XmlLinqHelper. Create reads back the same three attribute names that ToXElement writes.
 */
using System;
using System.Xml.Linq;


namespace BranoZa.Common.Device
{
    public class DeviceID
    {
        /// <summary>
        /// Element name written by ToXElement; DeviceIDList and RemoteInfoComponent look up child
        /// elements by this same literal string.
        /// </summary>
        public const string NODE_NAME = "DeviceID";

        #region Property
        public string MibName { get; set; }
        public string SerialNumber { get; set; }
        public string CurrentFirmwareVersion { get; set; }
        #endregion

        public DeviceID()
        {
            this.MibName = String.Empty;
            this.SerialNumber = String.Empty;
            this.CurrentFirmwareVersion = string.Empty;
        }

        /// <summary>
        /// Sets only the two identity values; CurrentFirmwareVersion stays null here, whereas the
        /// parameterless constructor makes all three empty strings.
        /// </summary>
        public DeviceID(string mibName, string serialNumber)
        {
            this.MibName = mibName;
            this.SerialNumber = serialNumber;
        }

        /// <summary>
        /// Matches on MibName and SerialNumber only, using ordinal, case-sensitive string equality,
        /// so two IDs that differ only in firmware version count as the same; obj must not be null.
        /// </summary>
        public bool IsSame(DeviceID obj)
        {
            if (this.MibName == obj.MibName &&
                this.SerialNumber == obj.SerialNumber)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public XElement ToXElement()
        {
            XElement element = new XElement(NODE_NAME);
            XmlLinqHelper.AddAttribute(element, "MibName", MibName);
            XmlLinqHelper.AddAttribute(element, "SerialNumber", SerialNumber);
            XmlLinqHelper.AddAttribute(element, "CurrentFirmwareVersion", CurrentFirmwareVersion);
            return element;
        }

        public static DeviceID Create(XElement element)
        {
            DeviceID deviceId = new DeviceID();
            deviceId.MibName = XmlLinqHelper.GetAttributeStringValue(element, "MibName");
            deviceId.SerialNumber = XmlLinqHelper.GetAttributeStringValue(element, "SerialNumber");
            deviceId.CurrentFirmwareVersion = XmlLinqHelper.GetAttributeStringValue(element, "CurrentFirmwareVersion");
            return deviceId;
        }
    }
}
