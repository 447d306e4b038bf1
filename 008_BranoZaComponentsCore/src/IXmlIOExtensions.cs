/*
 * Extension methods that load an IXmlIO object from an XML file and save it back, leaving
 * node-level reading and writing to the object itself.
 */
using System.Xml;
using System.IO;

namespace BranoZa.Components.Core {
    /// <summary>XMLのIO拡張メソッド</summary>
    public static class IXmlIOExtensions {
        /// <summary>ファイルパスからXMLを指定されたオブジェクトにロードします。</summary>
        /// <param name="instance">XMLローダ</param>
        /// <param name="filePath">XML登録先ファイルパス</param>
        public static void Load(this IXmlIO instance, string filePath) {
            // A missing file is not an error: the object is left unchanged, so its current values
            // act as defaults.
            if (File.Exists(filePath) == false) {
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(filePath);

            // RootNodeString is used as an XPath expression; if it matches nothing,
            // instance.Load(node) is never called.
            XmlNode node = xmlDoc.SelectSingleNode(instance.RootNodeString);
            if (node != null) {
                instance.Load(node);
            }
        }

        /// <summary>指定したオブジェクト内容を指定されたファイルパスにXML書き込みを行います。</summary>
        /// <param name="instance">XMLローダ</param>
        /// <param name="filePath">XML保存先ファイルパス</param>
        public static void Save(this IXmlIO instance, string filePath) {
            XmlDocument xml = new XmlDocument();

            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "utf-8", ""));
            XmlNode node = instance.Save(xml);
            // If instance.Save returns null, the written file holds only the XML declaration.
            if (node != null) {
                xml.AppendChild(node);
            }

            xml.Save(filePath);
        }
	}
}
