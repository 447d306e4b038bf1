/*
 * Lets an object load from and save to XML under a named root node.
 */
using System.Xml;

namespace BranoZa.Components.Core
{
    public interface IXmlIO
    {
        void Load(XmlNode node);
        XmlNode Save(XmlDocument document);
        string RootNodeString { get; }
    }
}
