/*
 * Holds an ordered list of RemoteInfoComponent entries and converts it to and from XML, with each
 * entry becoming one RemoteInfoComponent child under a single list element.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace BranoZa.Common.Device
{
    //------------------------------------------------
    // リモートサービス対応情報のリストの作成に使う
    //------------------------------------------------
    public class RemoteInfoComponentList
    {
        // リスト
        public List<RemoteInfoComponent> List { get; set; }

        // コンストラクタ
        public RemoteInfoComponentList()
        {
            this.List = new List<RemoteInfoComponent>();
        }

        // XMLに格納
        public XElement ToXElement()
        {
            // The root is named RemoteInfoResponseList, but Create does not check the root name,
            // so any parent element whose children are RemoteInfoComponent elements can be read.
            XElement listElement = new XElement("RemoteInfoResponseList");

            foreach (RemoteInfoComponent ent in this.List)
            {
                XElement elem = ent.ToXElement();
                listElement.Add(elem);
            }

            return listElement;
        }

        // XMLから作成
        public static RemoteInfoComponentList Create(XElement element)
        {
            RemoteInfoComponentList rcList = new RemoteInfoComponentList();

            // Only direct children with this name are read, in document order;
            // RemoteInfoComponent.Create does not return null, so every matching child adds
            // exactly one entry.
            foreach (XElement child in element.Elements("RemoteInfoComponent"))
            {
                RemoteInfoComponent rc = RemoteInfoComponent.Create(child);
                rcList.List.Add(rc);
            }

            return rcList;
        }

        public static RemoteInfoComponentList Create(string xmlString)
        {
            return Create(XmlLinqHelper.Load(xmlString));
        }
    }
}
