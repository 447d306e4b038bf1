using BranoZa.Components.Core;
using BranoZa.Components.CommonUI;
using System.Xml;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// イベントメールパネルに記録するステータス情報。
    /// </summary>
    public class EventMailPanelStatus : IXmlIO
    {
        /// <summary>デバイスリストのビューのステータスのインスタンスを設定、取得する。</summary>
        public DataGridViewStatus DeviceViewStatus { get; set; }

        public EventMailPanelStatus()
        {
            this.DeviceViewStatus = new DataGridViewStatus();

            // カラム幅の初期値: the watch picture's column fits its picture, and the last, Status, the
            // "Management setting required" link and the status texts, so all show at the window's first size.
            this.DeviceViewStatus.ColumnWidths = new int[] { 100, 24, 94, 79, 90, 104, 180 };
        }

        #region IXmlIO メンバ

        public void Load(XmlNode node)
        {
            XmlNode deviceViewNode = node.SelectSingleNode(this.DeviceViewStatus.RootNodeString);
            if (deviceViewNode != null)
            {
                this.DeviceViewStatus.Load(deviceViewNode);
            }
        }

        public XmlNode Save(XmlDocument document)
        {
            // The root element is named after the runtime type, so renaming the class changes the
            // XML and old files no longer load.
            XmlNode res2, result = document.CreateElement(this.RootNodeString);

            res2 = this.DeviceViewStatus.Save(document);
            if (res2 != null)
            {
                result.AppendChild(res2);
            }

            return result;
        }

        #endregion

        #region IXmlIO メンバ

        public string RootNodeString
        {
            get { return GetType().Name; }
        }

        #endregion
    }
}
