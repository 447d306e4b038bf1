/*
 * Stores one extension's saved state (a name, a path and an enabled flag), read from and written
 * to the attributes of an XML element.
 */
using BranoZa.Components.Core;
using System.Xml;

namespace BranoZa.Components.Extension
{
    public class ExtentionSetting : IXmlIO
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// An absent attribute, or an enabled value that bool.TryParse rejects, leaves the matching
        /// property as it was.
        /// </summary>
        public void Load(System.Xml.XmlNode node)
        {
            XmlAttribute nameAttr = node.Attributes["name"];
            if (nameAttr != null)
                Name = nameAttr.Value;

            XmlAttribute enabledAttr = node.Attributes["enabled"];
            if (enabledAttr != null)
            {
                bool value = false;

                if (bool.TryParse(enabledAttr.Value, out value))
                    Enabled = value;
            }

            XmlAttribute pathAttr = node.Attributes["path"];
            if (pathAttr != null)
                Path = pathAttr.Value;
        }

        public System.Xml.XmlNode Save(System.Xml.XmlDocument document)
        {
            // The element name comes from RootNodeString, which is the runtime type name.
            XmlElement node = document.CreateElement(RootNodeString);

            XmlAttribute nameAttr = document.CreateAttribute("name");
            nameAttr.Value = Name;
            node.Attributes.Append(nameAttr);

            XmlAttribute enabledAttr = document.CreateAttribute("enabled");
            // Writes "True" or "False", which bool.TryParse in Load reads back.
            enabledAttr.Value = Enabled.ToString();
            node.Attributes.Append(enabledAttr);

            XmlAttribute pathAttr = document.CreateAttribute("path");
            pathAttr.Value = Path;
            node.Attributes.Append(pathAttr);

            return node;
        }

        public string RootNodeString
        {
            get { return GetType().Name; }
        }
    }
}
