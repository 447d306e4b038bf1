/*
 * Maps string keys to MessageNotification values and stores them as Item elements with Key and
 * Value attributes. The nullable indexer and Add treat null as removal, so a key is either absent
 * or holds a value. Load merges the items it reads into the current map instead of replacing it,
 * and unreadable values fall back to HaveNotNotificated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BranoZa.Components.Core
{
    public class MessageNotificationSetting : IXmlIO
    {
        private readonly Dictionary<string, MessageNotification> _notificationList = new Dictionary<string, MessageNotification>();

        public MessageNotificationSetting()
        {
        }

        /// <summary>
        /// Reading a missing key gives null instead of throwing; assigning null removes the key.
        /// </summary>
        public MessageNotification? this[string key]
        {
            get { return GetValue(key); }
            set { Add(key, value); }
        }

        public IEnumerable<string> Keys
        {
            // Snapshot arrays, so callers can change the setting while iterating over the result.
            get { return _notificationList.Keys.ToArray(); }
        }

        public IEnumerable<MessageNotification> Values
        {
            get { return _notificationList.Values.ToArray(); }
        }

        public void Add(string key, MessageNotification? value)
        {
            if (value.HasValue)
            {
                // Adds or overwrites: a duplicate key replaces the earlier value.
                _notificationList[key] = value.Value;
            }
            else
            {
                Remove(key);
            }
        }

        public bool Remove(string key)
        {
            return _notificationList.Remove(key);
        }

        protected MessageNotification? GetValue(string key)
        {
            if (ContainsKey(key))
            {
                return _notificationList[key];
            }
            else
            {
                return null;
            }
        }

        public bool ContainsKey(string key)
        {
            return _notificationList.ContainsKey(key);
        }

        public bool ContainsValue(MessageNotification value)
        {
            return _notificationList.ContainsValue(value);
        }

        public void SetDefaultIfNotExists(string key)
        {
            // Fills in HaveNotNotificated only for absent keys and leaves existing values
            // untouched.
            if (GetValue(key) == null)
            {
                Add(key, MessageNotification.HaveNotNotificated);
            }
        }

        #region IXmlIO メンバ

        public string RootNodeString
        {
            get { return "MessageNotificationSetting"; }
        }

        public virtual void Load(XmlNode node)
        {
            // Existing entries are not cleared. Items read here overwrite entries with the same
            // key, a later item wins over an earlier one, and items without a key are skipped.
            foreach (XmlNode n in node.SelectNodes("Item"))
            {
                string key = XmlIOHelper.ReadAttribute(n, "Key");
                string value = XmlIOHelper.ReadAttribute(n, "Value");
                if (!string.IsNullOrEmpty(key))
                {
                    _notificationList[key] = ParseOrDefault(value);
                }
            }
        }

        private MessageNotification ParseOrDefault(string s)
        {
            try
            {
                // Parses names case-insensitively. Null, empty, or text that is neither a member
                // name nor a number turns into HaveNotNotificated.
                return (MessageNotification)Enum.Parse(typeof(MessageNotification), s, true);
            }
            catch (Exception)
            {
                return MessageNotification.HaveNotNotificated;
            }
        }

        public virtual XmlNode Save(XmlDocument document)
        {
            XmlElement node = document.CreateElement(RootNodeString);
            foreach (KeyValuePair<string, MessageNotification> item in _notificationList)
            {
                XmlElement itemNode = document.CreateElement("Item");
                XmlIOHelper.AppendAttribute(itemNode, "Key", item.Key);
                // Values are written as enum names, which Load parses back.
                XmlIOHelper.AppendAttribute(itemNode, "Value", item.Value.ToString());
                node.AppendChild(itemNode);
            }

            return node;
        }

        #endregion IXmlIO メンバ
    }
}
