namespace BranoZa.Components.Core.Status
{
    /// <summary>
    /// The state of a transfer with a server or a device, named for the status panel.
    /// </summary>
    public class AccessStatus : ContentStatus
    {
        public enum TargetType
        {
            General,
            Server,
            Device,
            Js,
        }

        public AccessStatus(TargetType target, LocalizableString displayName)
        {
            this.Target = target;
            this.DisplayName = displayName;
        }

        public TargetType Target { get; private set; }

        public LocalizableString DisplayName { get; private set; }

        /// <summary>
        /// The sender's name as the status panel lists it; null when the sender gave none.
        /// </summary>
        public string SenderName => this.DisplayName?.Text;

        public DataTransferringState State { get; set; }

        public override object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
