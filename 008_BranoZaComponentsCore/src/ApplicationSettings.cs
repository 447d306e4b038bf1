using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The application's settings section of the settings file: the sign-in settings, which
    /// messages to show again, and the installation ID.
    /// </summary>
    public class ApplicationSettings : IXmlIO
    {
        private const string XML_INSTALLATIONID_NODE = "InstallationId";

        public ApplicationSettings()
        {
            LoginSettings = new LoginSettings();
            MessageNotificationSetting = new MessageNotificationSetting();
            // This holds the invalid ID until a stored one is loaded.
            InstallationId = InstallationAssistant.InvalidInstallationId;
        }

        public LoginSettings LoginSettings { get; set; }

        public MessageNotificationSetting MessageNotificationSetting { get; set; }

        public string InstallationId { get; set; }

        public virtual string RootNodeString => "ApplicationSettings";

        public virtual void Load(XmlNode node)
        {
            // A missing child section leaves that child's defaults in place.
            LoadChild(node, LoginSettings);
            LoadChild(node, MessageNotificationSetting);
            string installationId = XmlIOHelper.ReadNodeAsString(node, XML_INSTALLATIONID_NODE);
            // A missing or empty ID keeps the current value rather than blanking it.
            if (!string.IsNullOrEmpty(installationId))
            {
                InstallationId = installationId;
            }
        }

        public virtual XmlNode Save(XmlDocument document)
        {
            XmlNode node = document.CreateElement(RootNodeString);
            node.AppendChild(LoginSettings.Save(document));
            node.AppendChild(MessageNotificationSetting.Save(document));
            // The ID is written even when it is still the invalid one.
            XmlIOHelper.AppendChild(node, XML_INSTALLATIONID_NODE, InstallationId);
            return node;
        }

        private static void LoadChild(XmlNode node, IXmlIO child)
        {
            // The child is looked up by its RootNodeString directly under this node. This must
            // match the element name the child's Save writes.
            XmlNode childNode = node.SelectSingleNode(child.RootNodeString);
            if (childNode != null)
            {
                child.Load(childNode);
            }
        }
    }
}
