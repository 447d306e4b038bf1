using BranoZa.Components.Core.Status.GlobalMessages;

namespace BranoZa.Components.Core.Status
{
    /// <summary>
    /// Hands a component's notices to the status panels of its context.
    /// </summary>
    public class StatusNotifier
    {
        private readonly BranoZaContext owner;
        private StatusPanelComponent[] statusPanelComponents = new StatusPanelComponent[0];

        public StatusNotifier(BranoZaContext owner)
        {
            this.owner = owner;
        }

        public object Sender { get; set; }

        public LocalizableString DisplayName { get; set; }

        /// <summary>
        /// Finds the status panels; call it after the components are loaded.
        /// </summary>
        public void Setup()
        {
            this.statusPanelComponents = this.owner.Components.StatusPanelComponents;
        }

        public void SetNoticeMessage(GlobalMessage globalMessage)
        {
            foreach (StatusPanelComponent component in this.statusPanelComponents)
            {
                component.SetNoticeMessage(globalMessage);
            }
        }
    }
}
