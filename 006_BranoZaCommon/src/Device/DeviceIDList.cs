/*
 * Holds an ordered list of DeviceID entries and converts it to and from a DeviceIDList element
 * whose children are the entries' own DeviceID elements, so a round trip goes through
 * DeviceID.ToXElement and DeviceID.Create.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace BranoZa.Common.Device
{
    //------------------------------------------------
    // MibName, SerialNumberの組のリスト
    //------------------------------------------------
    public class DeviceIDList
    {
        // リスト
        public List<DeviceID> List { get; set; }

        // コンストラクタ
        public DeviceIDList()
        {
            this.List = new List<DeviceID>();
        }

        // XMLに格納
        public XElement ToXElement()
        {
            XElement listElement = new XElement("DeviceIDList");

            // Entries are written in list order and duplicates are kept, because nothing here
            // calls IsSame.
            foreach (DeviceID id in this.List)
            {
                XElement elem = id.ToXElement();
                listElement.Add(elem);
            }

            return listElement;
        }

        // XMLから作成
        public static DeviceIDList Create(XElement element)
        {
            DeviceIDList deviceIdList = new DeviceIDList();

            // The root element's own name is not checked; only direct children named DeviceID are
            // read, in document order, and any other child is ignored.
            foreach (XElement child in element.Elements("DeviceID"))
            {
                DeviceID id = DeviceID.Create(child);
                deviceIdList.List.Add(id);
            }

            return deviceIdList;
        }

        public static DeviceIDList Create(string xmlString)
        {
            return Create(XmlLinqHelper.Load(xmlString));
        }
    }
}
