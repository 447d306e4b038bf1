/*
 * XML-backed login settings holding a user ID and whether to remember it. Load reads them from
 * child elements, and Save writes the ID only when remembering is on.
 */
using System.Xml;

namespace BranoZa.Components.Core
{
    public class LoginSettings : IXmlIO
    {
        #region プロパティ定義

        public string Id { get; set; }

        public bool MemorizeId { get; set; }

        #endregion // プロパティ定義

        #region 各種メソッドオーバーライド

        public LoginSettings()
        {
            Id = string.Empty;
            MemorizeId = true;
        }

        #endregion // 各種メソッドオーバーライド

        #region IXmlIO メンバ

        public virtual void Load(XmlNode node)
        {
            Id = XmlIOHelper.ReadNode(node, "Id");
            var memorizeId = XmlIOHelper.ReadNode(node, "MemorizeId");
            // A missing or empty MemorizeId keeps the current value, which is true by default. Any
            // other text goes to bool.Parse, which throws unless the text is true or false in any
            // casing.
            if (!string.IsNullOrEmpty(memorizeId))
            {
                MemorizeId = bool.Parse(memorizeId);
            }
        }

        public virtual XmlNode Save(XmlDocument document)
        {
            XmlNode node = document.CreateElement(RootNodeString);
            // With MemorizeId off, the ID is left out, so a later Load finds no Id element.
            if (MemorizeId)
            {
                XmlIOHelper.AppendChild(node, "Id", Id);
            }
            XmlIOHelper.AppendChild(node, "MemorizeId", MemorizeId);

            return node;
        }

        public virtual string RootNodeString
        {
            // Uses the runtime type name, so a derived class writes and expects its own element
            // name.
            get { return GetType().Name; }
        }

        #endregion // IXmlIO メンバ
    }
}
