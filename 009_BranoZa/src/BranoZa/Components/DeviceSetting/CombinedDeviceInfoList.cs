using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Jaltavel.Device;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// The registered devices, in the order the user gave them; saved in DeviceList.xml.
    /// </summary>
    public class CombinedDeviceInfoList : List<CombinedDeviceInfo>, ICombinedDeviceInfoList, IXmlIO, ICloneable
    {
        const string XML_ROOT_NODE = "CombinedDeviceInfoList";

        /// <summary>
        /// The firmware descriptions found at start; Load matches each entry to its own.
        /// </summary>
        public FirmwareInfo[] FirmwareInfoList { get; set; }

        public CombinedDeviceInfo FindByID(int id)
        {
            return this.FirstOrDefault(info => info.ID == id);
        }

        /// <summary>
        /// The device names of the entries that the other list no longer holds (DllDeviceManager
        /// closes the devices opened under them).
        /// </summary>
        public IEnumerable<string> ExceptByDevicename(CombinedDeviceInfoList other)
        {
            var kept = other.Select(info => info.DeviceInfo.ConnectionSetting.DeviceName);
            return this.Select(info => info.DeviceInfo.ConnectionSetting.DeviceName).Except(kept).ToArray();
        }

        public object Clone()
        {
            var list = new CombinedDeviceInfoList { FirmwareInfoList = this.FirmwareInfoList };
            list.AddRange(this.Select(info => (CombinedDeviceInfo)info.Clone()));
            return list;
        }

        public string RootNodeString
        {
            get { return XML_ROOT_NODE; }
        }

        public XmlNode Save(XmlDocument document)
        {
            XmlNode node = document.CreateElement(XML_ROOT_NODE);
            foreach (CombinedDeviceInfo info in this)
                node.AppendChild(info.Save(document));
            return node;
        }

        /// <summary>
        /// Replaces the entries by those of the node. CombinedDeviceInfo.Load reads the series and
        /// the MIB model name only: the firmware and model descriptions are found here by them.
        /// </summary>
        public void Load(XmlNode node)
        {
            this.Clear();
            foreach (XmlNode child in node.SelectNodes(new CombinedDeviceInfo().RootNodeString))
            {
                var info = new CombinedDeviceInfo();
                info.Load(child);
                FirmwareInfo firmware = (this.FirmwareInfoList ?? new FirmwareInfo[0])
                    .FirstOrDefault(f => string.Equals(f.SeriesName, info.SeriesName, StringComparison.OrdinalIgnoreCase));
                if (firmware != null)
                {
                    info.FirmwareInfo = firmware;
                    info.ModelInfo = firmware.ModelInfoList.Find(info.LastValidDeviceInfo.ModelName);
                }
                this.Add(info);
            }
        }
    }
}
