/*
 * Static helpers for reading and writing simple values in System.Xml nodes. Readers select a child
 * by XPath relative to a parent and convert its inner text. When the node is missing or unparsable
 * they fall back to an empty string, null, a default or an unchanged ref value. Writers create
 * child elements or attributes through the node's owning document. The int-array pair round-trips:
 * AppendChild writes "500, 600" and TryParse reads it back as [500, 600].
 */
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// System.Xml.XmlDocument拡張メソッド
    /// </summary>
    public static class XmlIOHelper
    {
        /// <summary>
        /// System.Xml.XmlNodeから、Valueを読みます。
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReadNode(XmlNode parentNode, string name)
        {
            // name is an XPath expression evaluated against parentNode. Only the first match is
            // read, and InnerText joins the text of all its descendants.
            XmlNode node = parentNode.SelectSingleNode(name);
            // NULL CHECK
            if (node != null)
            {
                return node.InnerText;
            }
            // A missing node and an empty element both give an empty string; ReadNodeAsString
            // tells them apart by returning null for a missing node.
            return string.Empty;
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReadNodeAsString(this System.Xml.XmlNode parentNode, string name)
        {
            XmlNode node = parentNode.SelectSingleNode(name);

            if (node == null)
            {
                return null;
            }

            return node.InnerText;
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// Boolとして読めた場合にはその値、そうでない場合はdefaultValueを返します
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static bool ReadNodeAsBool(this System.Xml.XmlNode parentNode, string name, bool defaultValue)
        {
            bool value = defaultValue;
            XmlNode node = parentNode.SelectSingleNode(name);
            if (node != null)
            {
                // bool.TryParse accepts True or False in any letter case with surrounding
                // whitespace; text such as 1 fails. On failure it sets value to false, which is
                // why the default is restored.
                if (!bool.TryParse(node.InnerText, out value))
                {
                    value = defaultValue;
                }
            }
            return value;
        }

        /// <summary>
        /// System.Xml.XmlNodeから、XmlNode(Attribute)のValueを読みます。
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ReadAttribute(XmlNode node, string name)
        {
            // Looked up by attribute name; a missing attribute gives an empty string rather than
            // null.
            XmlAttribute attribute = node.Attributes[name];
            if (attribute != null)
            {
                return attribute.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// System.Xml.XmlNodeから、XmlNodeのValueをboolに変換
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryParse(XmlNode node, ref bool value)
        {
            bool result = false;
            bool bValue;
            // On a missing node or unparsable text, value keeps whatever the caller set. Callers
            // can therefore pre-load it with a default and ignore the return value.
            if ((node != null) && (bool.TryParse(node.InnerText, out bValue)))
            {
                value = bValue;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// System.Xml.XmlNodeから、XmlNodeのValueをintに変換
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryParse(XmlNode node, ref int value)
        {
            bool result = false;
            int iValue;
            // int.TryParse uses the current culture and allows surrounding whitespace;
            // out-of-range text such as 99999999999 fails and leaves value unchanged.
            if ((node != null) && (int.TryParse(node.InnerText, out iValue)))
            {
                value = iValue;
                result = true;
            }
            return result;

        }

        /// <summary>
        /// System.Xml.XmlNodeから、XmlNodeのValueを獲得し、int配列を作る。
        /// 500,600 -&gt; [0]=500, [1]=600
        /// </summary>
        /// <code language="CS">
        ///          int[] tmp = new int[] { 0, 0 };
        ///          if (XmlIOHelper.TryParse(node_size, ref tmp))
        ///          {
        ///              return new System.Drawing.Size(tmp[0], tmp[1]);
        ///          }
        /// </code>
        /// <returns></returns>
        public static bool TryParse(XmlNode node, ref int[] intArray)
        {
            bool result = true;
            if (node == null)
            {
                return false;
            }
            // Empty entries are dropped, so "500,,600" gives [500, 600]. Spaces after commas are
            // accepted because int.TryParse ignores surrounding whitespace.
            string[] values = node.InnerText.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            var dest = new System.Collections.Generic.List<int>();
            int value;
            foreach (string s in values)
            {
                if (int.TryParse(s, out value))
                {
                    dest.Add(value);
                }
                else
                {
                    // One bad entry, for example "500,abc", makes the whole parse fail.
                    result = false;
                    break;
                }
            }
            if (result)
            {
                // intArray is replaced only on success, and its length follows the text rather
                // than the array the caller passed. Empty text yields an empty array and true.
                intArray = dest.ToArray();
            }
            return result;
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="textValue"></param>
        /// <returns></returns>
        public static XmlNode AppendChild(XmlNode parentNode, string name, string textValue)
        {
            // The element is created by the parent's owning document and appended as the last
            // child; the same name can be appended more than once.
            XmlNode node = parentNode.OwnerDocument.CreateElement(name);
            node.InnerText = textValue;
            parentNode.AppendChild(node);
            return node;
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="boolValue"></param>
        /// <returns></returns>
        public static XmlNode AppendChild(XmlNode parentNode, string name, bool boolValue)
        {
            // bool.ToString writes True or False, which ReadNodeAsBool and TryParse read back.
            return AppendChild(parentNode, name, boolValue.ToString());
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public static XmlNode AppendChild(XmlNode parentNode, string name, int intValue)
        {
            return AppendChild(parentNode, name, intValue.ToString());
        }

        /// <summary>
        /// [500,500] -&gt; "500, 500"として、 System.Xml.XmlNode拡張メソッドでappendする。
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="name"></param>
        /// <param name="intArray"></param>
        /// <returns></returns>
        public static XmlNode AppendChild(XmlNode parentNode, string name, int[] intArray)
        {
            string value = null;
            for (int i = 0; i < intArray.Length; i++)
            {
                // Example: [500, 600] builds "500, 600, " and the trim leaves "500, 600". For an
                // empty array, value stays null and is passed on as the text.
                value += intArray[i].ToString() + ", ";
            }
            if (!string.IsNullOrEmpty(value))
            {
                value = value.TrimEnd(new char[] { ',', ' ' }); // 後ろのカンマとスペースを消す
            }
            return AppendChild(parentNode, name, value);
        }

        /// <summary>
        /// System.Xml.XmlNode拡張メソッド
        /// System.Xml.XmlNodeに対するAttribute(name, value)を与える。
        /// </summary>
        /// <param name="node"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XmlAttribute AppendAttribute(XmlNode node, string name, string value)
        {
            // If the node already has an attribute with this name, the attribute collection
            // replaces it, so the node keeps one attribute per name.
            XmlAttribute attribute = node.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            node.Attributes.Append(attribute);
            return attribute;
        }
    }
}
