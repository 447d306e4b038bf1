/*
 * Carries a generated telephone key, model and serial from the worker to page two.
 */
namespace BranoZa.Components.DeviceSetting
{
    partial class LicenseWizardForm
    {
        private class GenerateKeyObject
        {
            internal string Key { get; set; }
            internal string Model { get; set; }
            internal string Serial { get; set; }
        }
    }
}
