namespace BranoZa.EndUser.WelsalioID
{
    using BranoZa.Components.Core;

    /// <summary>
    /// Adds no members; WelsalioIDManager.LoginSettings casts stored settings to this type.
    /// </summary>
    public class WelsalioIdSettings : LoginSettings
    {
        public WelsalioIdSettings()
            : base()
        {
        }
    }
}
