/*
 * Holds one notification setting (name, destination, low-ink threshold, one content entry per
 * event mail type and a colour flag) and converts it to and from an XML element. Save builds a
 * NotificationSetting element whose child order matches what Load reads back, so a node returned
 * by Save can be passed straight to Load. Load takes the event mail content entries in document
 * order, and GetEventMailContent depends on that order matching the numeric values of
 * EventMailType. Copy produces an independent instance that keeps the same ID, and ToString builds
 * the display label from the name and the colour flag.
 */
using System.Linq;
using System.Xml;
using BranoZa.Components.Core;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// 通知設定 (EventMail用)
    /// </summary>
    public class NotificationSetting : IXmlIO
    {
        /// <summary>
        /// The unique id
        /// </summary>
        public string ID { get; private set; }

        /// <summary>
        /// Set by Load, Copy or the internal setter; until then it is null.
        /// </summary>
        private string _SettingName;        // 通知設定名
        private string _DestinationAddress; // 宛先
        private int _LowInkPercent;         // Low Inkの閾値
        /// <summary>
        /// Indexed by the numeric value of EventMailType; null until Load, Copy or the internal
        /// setter assigns it.
        /// </summary>
        private EventMailContent[] _aEventMailContents; // 情報メールの本体設定
        /// <summary>
        /// Defaults to true, so a setting loaded from XML without an IsColor element counts as
        /// colour.
        /// </summary>
        private bool isColor = true;             //色判定

        #region Constructor

        /// <summary>
        /// EventMail Configuration
        /// </summary>
        public NotificationSetting()
        {
            // A fresh GUID per construction; Copy overwrites it so a copy keeps the source's
            // identity.
            ID = System.Guid.NewGuid().ToString();
        }

        #endregion

        /// <summary>
        /// If set user-defined title & body, use this method.
        /// </summary>
        public EventMailContent GetEventMailContent(EventMailType type)
        {
            // The enum value is used directly as an array index, so an enum value of 2 returns the
            // third EventMailContents element read by Load. An array with fewer entries throws
            // IndexOutOfRangeException, and an unassigned array throws NullReferenceException.
            return _aEventMailContents[(int)type];
        }

        #region Property

        /// <summary>
        /// 通知設定名
        /// </summary>
        public string SettingName
        {
            get { return _SettingName; }
            internal set { _SettingName = value; }
        }

        /// <summary>
        /// 宛先アドレス
        /// </summary>
        public string DestinationAddress
        {
            get { return _DestinationAddress; }
            internal set { _DestinationAddress = value; }
        }

        /// <summary>
        /// 印刷を継続するlow残量インク指定
        /// </summary>
        public int LowInkPercent
        {
            get { return _LowInkPercent; }
            internal set { _LowInkPercent = value; }
        }

        /// <summary>
        /// 情報メールの本体
        /// </summary>
        public EventMailContent[] aEventMailContents
        {
            get { return _aEventMailContents; }
            internal set { _aEventMailContents = value; }
        }

        /// <summary>
        /// カラー印刷可否フラグ(true→カラー、false→モノクロ)
        /// </summary>
        public bool IsColor
        {
            get { return isColor; }
            set { isColor = value; }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Load settings from configure file
        /// </summary>
        public void Load(XmlNode node)
        {
            if (node == null)
            {
                // A null node leaves every field at its current value rather than clearing it.
                return;
            }

            // 通知設定名
            XmlNode node_SettingName = node.SelectSingleNode(XML_SETTINGNAME_NODE);
            // SettingName, DestinationAddress and LowInkPercent are required direct children; if
            // one is missing, SelectSingleNode returns null and reading InnerText throws
            // NullReferenceException.
            this.SettingName = node_SettingName.InnerText;

            // 宛先アドレス
            XmlNode node_DestinationAddress = node.SelectSingleNode(XML_DESTINATIONADDRESS_NODE);
            this.DestinationAddress = node_DestinationAddress.InnerText;

            // 印刷を継続するlow残量インク指定
            XmlNode node_LowInkPercent = node.SelectSingleNode(XML_LOWINKPERCENT_NODE);
            // int.Parse throws FormatException on a non-numeric value such as "abc", so the load
            // stops before the content entries are read.
            this.LowInkPercent = int.Parse(node_LowInkPercent.InnerText);

            // 情報メールの本体
            XmlNodeList nodelist_EventMailContents = node.SelectNodes(XML_EVENTMAILCONTENTS_NODE);
            // The array is sized to the number of matching children, so XML with no
            // EventMailContents elements yields an empty array, not null.
            this.aEventMailContents = new EventMailContent[nodelist_EventMailContents.Count];
            for (int i = 0; i < nodelist_EventMailContents.Count; i++)
            {
                XmlNode node_EventMailContent_EachType = nodelist_EventMailContents[i];
                EventMailContent eventMailContent_EachType = new EventMailContent();

                XmlNode node_EventMailContent_IsValid = node_EventMailContent_EachType.SelectSingleNode(XML_ISVALID_NODE);
                XmlNode node_EventMailContent_Title = node_EventMailContent_EachType.SelectSingleNode(XML_TITLE_NODE);
                XmlNode node_EventMailContent_Body = node_EventMailContent_EachType.SelectSingleNode(XML_BODY_NODE);

                // This check is a case-sensitive substring test: "True", as written by Save via
                // bool.ToString(), gives true, while "true" or "1" gives false.
                eventMailContent_EachType.IsValid = node_EventMailContent_IsValid.InnerText.Contains("True");
                eventMailContent_EachType.Title = node_EventMailContent_Title.InnerText;
                eventMailContent_EachType.Body = node_EventMailContent_Body.InnerText;

                this.aEventMailContents[i] = eventMailContent_EachType;
            }

            // カラー判定フラグ
            XmlNode node_IsColor = node.SelectSingleNode(XML_ISCOLOR_NODE);
            // IsColor is optional, unlike the fields above; a missing or unparseable element keeps
            // the existing flag instead of throwing.
            if (node_IsColor != null )
            {
                bool temp_IsColor = true;
                // bool.TryParse ignores case and surrounding whitespace, so both "false" and
                // "False" turn colour off here.
                if (bool.TryParse(node_IsColor.InnerText , out temp_IsColor))
                {
                    this.IsColor = temp_IsColor;
                }
            }
        }

        /// <summary>
        /// 通知設定情報をノードXML情報として保存して返す
        /// </summary>
        /// <returns>書き込みノード</returns>
        public XmlNode Save(XmlDocument document)
        {
            // The element is created in the given document but not attached to it; the caller must
            // append the returned node.
            XmlNode rootnode_NotificationSetting = document.CreateElement(XML_NOTIFICATIONSETTING_NODE);

            XmlNode elem_SettingName = document.CreateElement(XML_SETTINGNAME_NODE);
            XmlNode elem_DestinationAddress = document.CreateElement(XML_DESTINATIONADDRESS_NODE);
            XmlNode elem_LowInkPercent = document.CreateElement(XML_LOWINKPERCENT_NODE);

            elem_SettingName.InnerText = this.SettingName;
            elem_DestinationAddress.InnerText = this.DestinationAddress;
            elem_LowInkPercent.InnerText = this.LowInkPercent.ToString();

            // The children are appended in the order Load expects, with the content entries
            // between LowInkPercent and IsColor.
            rootnode_NotificationSetting.AppendChild(elem_SettingName);
            rootnode_NotificationSetting.AppendChild(elem_DestinationAddress);
            rootnode_NotificationSetting.AppendChild(elem_LowInkPercent);

            // One EventMailContents element is written per array slot in index order, which
            // preserves the enum-to-index mapping on reload. A null array throws
            // NullReferenceException.
            for (int i = 0; i < this.aEventMailContents.Length; i++)
            {
                XmlNode elem_EventMailContent_EachType = document.CreateElement(XML_EVENTMAILCONTENTS_NODE);

                XmlNode elem_EventMailContent_EachType_IsValid = document.CreateElement(XML_ISVALID_NODE);
                XmlNode elem_EventMailContent_EachType_Title = document.CreateElement(XML_TITLE_NODE);
                XmlNode elem_EventMailContent_EachType_Body = document.CreateElement(XML_BODY_NODE);

                // bool.ToString() writes "True" or "False", which matches the substring check in
                // Load.
                elem_EventMailContent_EachType_IsValid.InnerText = this.aEventMailContents[i].IsValid.ToString();
                elem_EventMailContent_EachType_Title.InnerText = this.aEventMailContents[i].Title;
                elem_EventMailContent_EachType_Body.InnerText = this.aEventMailContents[i].Body;

                elem_EventMailContent_EachType.AppendChild(elem_EventMailContent_EachType_IsValid);
                elem_EventMailContent_EachType.AppendChild(elem_EventMailContent_EachType_Title);
                elem_EventMailContent_EachType.AppendChild(elem_EventMailContent_EachType_Body);

                rootnode_NotificationSetting.AppendChild(elem_EventMailContent_EachType);
            }

            //色判定
            XmlElement elem_IsColor = document.CreateElement( XML_ISCOLOR_NODE);
            // Written last; Load finds it by name, so its position does not affect reading.
            elem_IsColor.InnerText = IsColor.ToString();
            rootnode_NotificationSetting.AppendChild(elem_IsColor);

            return rootnode_NotificationSetting;
        }

        # endregion

        // 通知設定のルートノードのXMLタグ
        public const string ROOT_NODE = "NotificationSetting";

        // 各項目のXMLタグ定義
        private const string XML_NOTIFICATIONSETTING_NODE = "NotificationSetting";
        /// <summary>
        /// These names are matched as direct child elements in Load, so renaming one makes files
        /// written earlier unreadable by Load.
        /// </summary>
        private const string XML_SETTINGNAME_NODE = "SettingName";
        private const string XML_DESTINATIONADDRESS_NODE = "DestinationAddress";
        private const string XML_LOWINKPERCENT_NODE = "LowInkPercent";
        private const string XML_EVENTMAILCONTENTS_NODE = "EventMailContents";
        private const string XML_ISVALID_NODE = "IsValid";
        private const string XML_TITLE_NODE = "Title";
        private const string XML_BODY_NODE = "Body";
        private const string XML_ISCOLOR_NODE = "IsColor";

        #region IXmlCommon メンバ

        /// <summary>
        /// ルートノードマーカー
        /// </summary>
        public string RootNodeString
        {
            // Reports the same tag that Save uses for the element it creates.
            get { return ROOT_NODE; }
        }

        public NotificationSetting Copy() {
            // The ID is copied explicitly, replacing the GUID the constructor just generated, so
            // the copy compares as the same setting by ID.
            var destination = new NotificationSetting() {
                ID = this.ID,
                SettingName = this.SettingName,
                DestinationAddress = this.DestinationAddress,
                LowInkPercent = this.LowInkPercent,
                aEventMailContents = new EventMailContent[this.aEventMailContents.Count()],
            };
            // Each entry is replaced by the result of its own Copy, so the new array is never the
            // same instance as the source's. A null source array throws NullReferenceException
            // here.
            for(var i = 0; i < this.aEventMailContents.Count(); i++) {
                destination.aEventMailContents[i] = this.aEventMailContents[i].Copy();
            }
            destination.IsColor = this.IsColor;
            return destination;
        }
        #endregion

        public override string ToString()
        {
            // Both labels are fetched on every call, whichever branch is taken.
            string ColorMessage = string.Format(" ({0})", ResourceService.GetString("EventMailPanel_Color"));
            string MonoMessage = string.Format(" ({0})", ResourceService.GetString("EventMailPanel_3D"));
            // For example, a setting named "Office" with IsColor true returns "Office" followed by
            // a space and the EventMailPanel_Color resource text in parentheses.
            if (!this.IsColor)
            {
                return this.SettingName + MonoMessage;
            }
            else {
                return this.SettingName + ColorMessage;
            }
        }

    }
}
