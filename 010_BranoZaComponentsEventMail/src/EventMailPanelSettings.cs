/*
 * Holds an ordered list of notification settings and moves it to and from XML. Save writes one
 * element named after the runtime class, containing whatever each setting's own Save returns. Load
 * reads every direct NotificationSetting child back as a new setting, in document order.
 */
using BranoZa.Components.Core;
using System.Collections.Generic;
using System.Xml;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// イベントメールパネルのメール通知設定情報のデータ構造。
    /// </summary> 
    public class EventMailPanelSettings : IXmlIO
    {
        /// <summary>
        /// Order is kept from Add, AddRange and Load, and Save writes the settings in that order.
        /// </summary>
        private List<NotificationSetting> notificationSettings = new List<NotificationSetting>();

        public EventMailPanelSettings()
            : base()
        {
        }

        /// <summary>
        /// 与えられた通知設定情報を追加する。
        /// </summary>
        /// <param name="setting">メール通知設定情報。</param>
        public void Add(NotificationSetting setting)
        {
            notificationSettings.Add(setting);
        }

        /// <summary>
        /// 与えられた通知設定情報のリストを追加する。
        /// </summary>
        /// <param name="settings">メール通知設定情報のリスト。</param>
        public void AddRange(IEnumerable<NotificationSetting> settings)
        {
            // A null sequence makes List.AddRange throw ArgumentNullException.
            notificationSettings.AddRange(settings);
        }

        #region IXmlIO メンバ

        /// <summary>
        /// XML ノードからこのオブジェクトを構築します。
        /// </summary>
        /// <param name="node">構築に用いるオブジェクトの状態を保持した XML ノード。</param>
        public void Load(XmlNode node)
        {
            // A null node leaves the list untouched.
            if (node == null)
            {
                return;
            }

            // Relative path: only direct children named NotificationSetting are read, and any
            // other children are ignored.
            XmlNodeList nots = node.SelectNodes("NotificationSetting");

            foreach (XmlNode nyotificationSettingNode in nots)
            {
                NotificationSetting notificationSetting = new NotificationSetting();
                notificationSetting.Load(nyotificationSettingNode);
                // Loaded settings are appended to whatever the list already holds, so loading into
                // a non-empty object keeps the earlier entries.
                notificationSettings.Add(notificationSetting);
            }
        }

        /// <summary>
        /// このオブジェクトの状態を表現する XML ノードを作成します。
        /// </summary>
        /// <param name="document">必要に応じて XML ノードを生成する親である XML ドキュメントを構築する XmlDocument。</param>
        /// <returns>構築した XML 要素ノード。</returns>
        public XmlNode Save(XmlDocument document)
        {
            XmlNode result = document.CreateElement(this.RootNodeString);
            XmlNode subNode;

            foreach (NotificationSetting subItem in this.notificationSettings)
            {
                subNode = subItem.Save(document);
                // A setting whose Save returns null is left out of the output.
                if (subNode != null)
                {
                    result.AppendChild(subNode);
                }
            }
            return result;
        }

        #endregion

        #region IXmlIO メンバ

        public string RootNodeString
        {
            // Uses the runtime type's name, so a subclass would write and expect its own element
            // name.
            get { return GetType().Name; }
        }

        #endregion

        /// <summary>
        /// 通知設定が入ったリスト。
        /// </summary>
        public List<NotificationSetting> NotificationSettings
        {
            get
            {
                // The live list, not a copy: changes made through it change what Save writes.
                return notificationSettings;
            }
        }

        /// <summary>
        /// このオブジェクトのコピーを返します。
        /// </summary>
        /// <returns>このクラスのインスタンスのコピー。</returns>
        public EventMailPanelSettings Copy()
        {
            // The new object gets its own list filled with each setting's Copy result, so adding
            // to or removing from one list never affects the other.
            EventMailPanelSettings result = new EventMailPanelSettings();
            foreach (NotificationSetting ns in NotificationSettings)
            {
                result.Add(ns.Copy());
            }
            return result;
        }
    }
}
