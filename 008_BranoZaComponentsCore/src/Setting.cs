using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// A preference item kept in the "Preference" section of the settings file. Name is its XML
    /// element name, by which PreferencesStore finds it when loading.
    /// </summary>
    public abstract class Setting
    {
        protected Setting(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }

        public abstract void Load(XmlNode node);

        public abstract XmlNode Save(XmlDocument document);

        public abstract void Reset();
    }
}
