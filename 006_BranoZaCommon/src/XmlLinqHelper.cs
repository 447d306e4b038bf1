/*
 * LINQ to XML helpers for the settings and catalogue classes. They provide writers that skip empty
 * values, readers that return a fallback value when a node is missing, and a pair that stores a
 * link address together with a visited flag.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace BranoZa.Common
{
    /// <summary>
    /// LINQ to XML 操作の補助メソッドクラスです。
    /// </summary>
    public static class XmlLinqHelper
    {
        /// <summary>
        /// XML 文字列を読み込んで XML element を返します。
        /// </summary>
        /// <param name="xmlString">XML 文字列</param>
        /// <returns>XML element</returns>
        public static XElement Load(string xmlString)
        {
            // Parses XML text, not a file path.
            return XElement.Load(new StringReader(xmlString));
        }

        /// <summary>
        /// XML element をタブでインデントしてファイルに保存します。
        /// </summary>
        /// <param name="fileName">保存先ファイルへのフルパス</param>
        /// <param name="element">保存する XML element</param>
        public static void Save(string fileName, XElement element)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "\t";
            // Disposing the writer closes the file, and IndentChars gives one tab per nesting
            // level.
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                element.WriteTo(writer);
                writer.Flush();
            }
        }

        /// <summary>
        /// 値が空でない場合に子要素を追加します。
        /// </summary>
        /// <returns>追加された要素。追加しなかった場合はnull。</returns>
        public static XElement AddElement(XElement parent, XName name, string value)
        {
            XElement element = null;
            // Null and "" are treated alike, so an empty value never produces an empty element.
            if (!string.IsNullOrEmpty(value))
            {
                element = new XElement(name, value);
                parent.Add(element);
            }
            return element;
        }

        /// <summary>
        /// 値が空でない場合に属性を追加します。
        /// </summary>
        /// <returns>追加された属性。追加しなかった場合はnull。</returns>
        public static XAttribute AddAttribute(XElement element, XName name, string value)
        {
            XAttribute attr = null;
            if (!string.IsNullOrEmpty(value))
            {
                attr = new XAttribute(name, value);
                element.Add(attr);
            }
            return attr;
        }

        /// <summary>
        /// 子要素の値を返します。要素が無い場合は空文字列を返します。
        /// </summary>
        public static string GetElementStringValue(XElement parent, XName name)
        {
            XElement element = parent.Element(name);
            if (element != null)
            {
                return element.Value;
            }
            // Returns an empty string, not null, when the child is missing, so callers cannot tell
            // a missing element from an empty one.
            return string.Empty;
        }

        /// <summary>
        /// 子要素の値を uint として解析します。
        /// </summary>
        public static bool TryParseUintValue(XElement parent, XName name, out uint value)
        {
            bool result = false;
            XElement element = parent.Element(name);
            value = 0;
            if (element != null)
            {
                // uint.TryParse sets value to 0 on failure, so value is 0 whenever false is
                // returned; negative or out-of-range numbers also return false.
                result = uint.TryParse(element.Value, out value);
            }
            return result;
        }

        /// <summary>
        /// 属性の値を返します。属性が無い場合は空文字列を返します。
        /// </summary>
        public static string GetAttributeStringValue(XElement element, XName name)
        {
            XAttribute attr = element.Attribute(name);
            if (attr != null)
            {
                return attr.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// 属性の値を bool として返します。属性が無いか解析できない場合は false を返します。
        /// </summary>
        public static bool GetAttributeBoolValue(XElement element, XName name)
        {
            string value = GetAttributeStringValue(element, name);
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            bool result = false;
            // bool.TryParse accepts "true" or "false" in any case, with surrounding whitespace
            // allowed; anything else, such as "1", gives false.
            bool.TryParse(value, out result);
            return result;
        }

        /// <summary>
        /// 属性の値を uint として解析します。
        /// </summary>
        public static bool TryParseUintAttributeValue(XElement parent, XName name, out uint value)
        {
            bool result = false;
            XAttribute attr = parent.Attribute(name);
            value = 0;
            if (attr != null)
            {
                // Same contract as TryParseUintValue, but reads an attribute.
                result = uint.TryParse(attr.Value, out value);
            }
            return result;
        }

        /// <summary>
        /// リンクアドレスの要素を追加し、参照済みの場合は Visited 属性を付けます。
        /// </summary>
        internal static XElement AddLinkElement(XElement parent, string name, string linkAddress, bool visited)
        {
            XElement element = AddElement(parent, name, linkAddress);
            // Nothing is stored for an empty address, so a visited flag without an address is not
            // kept. Visited is added only when true and is written as "true".
            if (element != null)
            {
                if (visited)
                {
                    element.Add(new XAttribute("Visited", visited));
                }
            }
            return element;
        }

        /// <summary>
        /// リンクアドレスの要素から、アドレスと参照済みフラグを読み込みます。
        /// </summary>
        internal static void GetLinkElement(XElement parent, string name, out string linkAddress, out bool visited)
        {
            linkAddress = null;
            visited = false;
            XElement element = parent.Element(name);
            if (element != null)
            {
                // A missing element gives a null address and false. bool.Parse throws on a
                // malformed Visited value, and SoftwareContent.Create catches that.
                linkAddress = element.Value;
                XAttribute attr = element.Attribute("Visited");
                if (attr != null)
                {
                    visited = bool.Parse(attr.Value);
                }
            }
        }
    }
}
