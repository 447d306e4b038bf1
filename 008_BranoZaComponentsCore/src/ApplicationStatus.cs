using System.Drawing;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The application's run state kept in the settings file: the main window's bounds.
    /// </summary>
    public class ApplicationStatus : IXmlIO
    {
        private const string XML_MAINFORMBOUNDS_NODE = "MainFormBounds";

        public Rectangle MainFormBounds { get; set; } = new Rectangle(100, 100, 960, 640);

        public virtual string RootNodeString => "ApplicationStatus";

        /// <summary>
        /// Bounds that do not read as four integers keep the current ones.
        /// </summary>
        public virtual void Load(XmlNode node)
        {
            int[] bounds = null;
            if (XmlIOHelper.TryParse(node.SelectSingleNode(XML_MAINFORMBOUNDS_NODE), ref bounds) && bounds != null && bounds.Length == 4)
            {
                MainFormBounds = new Rectangle(bounds[0], bounds[1], bounds[2], bounds[3]);
            }
        }

        public virtual XmlNode Save(XmlDocument document)
        {
            XmlNode node = document.CreateElement(RootNodeString);
            Rectangle b = MainFormBounds;
            XmlIOHelper.AppendChild(node, XML_MAINFORMBOUNDS_NODE, string.Join(",", b.X, b.Y, b.Width, b.Height));
            return node;
        }
    }
}
