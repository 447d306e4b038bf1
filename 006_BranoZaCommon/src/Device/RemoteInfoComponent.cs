/*
 * Bundles a device's identity with its remote management information and remote service settings,
 * and converts the bundle to and from a RemoteInfoComponent element. Each of the three parts is
 * optional: ToXElement writes a child only for a non-null part, and Create leaves a part null when
 * its child element is absent, handing the rest to each part's own ToXElement and Create.
 */
using System.Xml.Linq;
using BranoZa.Common.RemoteService;

namespace BranoZa.Common.Device
{
    public class RemoteInfoComponent
    {
        public const string NODE_NAME = "RemoteInfoComponent";

        // 機器ID
        public DeviceID DeviceID { get; set; }

        // リモート設定情報
        public RemoteManagementInfo RemoteManagementInfo { get; set; }

        // リモートサービス設定
        public RemoteServiceSetting RemoteServiceSetting { get; set; }

        public XElement ToXElement()
        {
            XElement element = new XElement(NODE_NAME);

            if (this.DeviceID != null)
            {
                element.Add(this.DeviceID.ToXElement());
            }

            if (RemoteManagementInfo != null)
            {
                element.Add(RemoteManagementInfo.ToXElement());
            }

            if (RemoteServiceSetting != null)
            {
                element.Add(RemoteServiceSetting.ToXElement());
            }

            return element;
        }

        public static RemoteInfoComponent Create(XElement element)
        {
            RemoteInfoComponent component = new RemoteInfoComponent();

            // Element returns only the first child with each name. The DeviceID name matches
            // DeviceID.NODE_NAME, and the other two literals must match the element names those
            // types write, or a round trip leaves those parts null.
            XElement deviceIdElement = element.Element("DeviceID");
            if (deviceIdElement != null)
            {
                component.DeviceID = DeviceID.Create(deviceIdElement);
            }
            XElement remoteManagementInfoElement = element.Element("RemoteManagementInfo");
            if (remoteManagementInfoElement != null)
            {
                component.RemoteManagementInfo = RemoteManagementInfo.Create(remoteManagementInfoElement);
            }
            XElement remoteServiceSettingElement = element.Element("RemoteServiceSetting");
            if (remoteServiceSettingElement != null)
            {
                component.RemoteServiceSetting = RemoteServiceSetting.Create(remoteServiceSettingElement);
            }
            return component;
        }
    }
}
