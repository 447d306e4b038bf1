using System.Reflection;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The language preference: its setting is read at start to choose the program's language,
    /// and its panel is the general page of the preferences.
    /// </summary>
    public sealed class LanguageSettingsComponent : Component, IPreference
    {
        const int DEFAULT_ORDER = 3100;

        LanguageSettings setting = new LanguageSettings();
        LanguageSettingsPanel panel = new LanguageSettingsPanel();

        public LanguageSettingsComponent()
        {
            order = DEFAULT_ORDER;
        }

        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);
            // The preference component holds the message-notification choice that the page shows
            // and saves; it is initialized first (its order is lower).
            panel.MessageNotificationSetting = owner.Components.Find<PreferenceComponent>()?.MessageNotificationSetting;
        }

        public override void Localize()
        {
            panel.Localize();
        }

        public Setting Setting
        {
            get { return setting; }
        }

        public PreferencePanel PreferencePanel
        {
            get { return panel; }
        }

        public int PreferenceOrder
        {
            get { return order; }
        }

        public int CompareTo(IPreference other)
        {
            return PreferenceOrder - other.PreferenceOrder;
        }
    }
}
