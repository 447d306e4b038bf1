/*
 * Holds one mail template as a validity flag, a title and a body. It reads and writes the template
 * as an XML element named after its runtime type. Copy gives an independent instance.
 */
using BranoZa.Common;
using BranoZa.Components.Core;
using Jaltavel.Device;
using System.Xml;

namespace BranoZa.Components.EventMail
{
    public class EventMailContent : IXmlIO
    {
        #region プロパティ
        // IsValid
        public bool IsValid { get; set; }
        // タイトル
        public string Title { get; set; }
        // 本文
        public string Body { get; set; }
        #endregion

        #region コンストラクタ
        public EventMailContent()
        {
            this.IsValid = false;
            this.Title = string.Empty;
            this.Body = string.Empty;
        }
        #endregion

        #region IXmlIO メンバ
        // XML読込み
        public void Load(XmlNode node)
        {
            { // IsValid(省略可能)
                // IsValid is optional: when it is missing or empty, the value stays false from the
                // constructor, while any text other than a boolean, such as "yes", makes
                // bool.Parse throw.
                string s = XmlIOHelper.ReadNode(node, "IsValid");
                if (!string.IsNullOrEmpty(s))
                {
                    this.IsValid = bool.Parse(s);
                }
            }
            this.Title = XmlIOHelper.ReadNode(node, "Title");
            this.Body = XmlIOHelper.ReadNode(node, "Body");
        }
        // XML書込み
        public XmlNode Save(XmlDocument document)
        {
            // The element name is the runtime type name, so a subclass would write and expect a
            // differently named element.
            XmlElement node = document.CreateElement(this.RootNodeString);
            XmlIOHelper.AppendChild(node, "IsValid", this.IsValid);
            XmlIOHelper.AppendChild(node, "Title", this.Title);
            XmlIOHelper.AppendChild(node, "Body", this.Body);
            return node;
        }
        #endregion

        #region プロパティの実態のコピーを生成する
        public EventMailContent Copy()
        {
            // All three members are strings or a bool, so the copy shares no mutable state with
            // the source.
            return new EventMailContent() { Body = this.Body, Title = this.Title, IsValid = this.IsValid };
        }
        #endregion

        #region その他
        public string RootNodeString
        {
            get
            {
                return this.GetType().Name;
            }
        }
        public override string ToString()
        {
            // Gives the flag and the title separated by a space, for example "True Job finished".
            return string.Format("{0} {1}", this.IsValid, this.Title);
        }
        #endregion
    }
}
