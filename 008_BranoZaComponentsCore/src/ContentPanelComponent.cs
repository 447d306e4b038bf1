/*
 * Base for components that show a content panel together with a tool strip item, keeping both in
 * step for visibility and enabled state. Initialize loads the panel's settings and status objects
 * after the base setup, and Terminate saves them again. ApplyStatusPanelComponentHandler wires a
 * content panel's status events to every registered status panel, and those panels' cancel
 * requests back to the content panel.
 */
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public abstract class ContentPanelComponent : ControlComponent
    {
        #region フィールド定義

        private ToolStripItem button;

        #endregion フィールド定義

        #region プロパティ定義

        /// <summary>
        /// Set by subclasses. Both objects are passed to LoadSettings and SaveSettings as a pair,
        /// settings first.
        /// </summary>
        public IXmlIO ContentPanelSettings { get; protected set; }

        public IXmlIO ContentPanelStatus { get; protected set; }

        public virtual ToolStripItem Button
        {
            get { return button; }
            set { button = value; }
        }

        public override bool Visible
        {
            // The getter follows the panel only; the button's state is written by the setter but
            // not read back here.
            get { return Panel != null && Panel.Visible; }
            set
            {
                if (Panel != null)
                {
                    Panel.Visible = value;
                }
                if (button != null)
                {
                    button.Visible = value;
                }
            }
        }

        public override bool Enabled
        {
            get { return Panel != null && Panel.Enabled; }
            set
            {
                if (Panel != null)
                {
                    Panel.Enabled = value;
                }
                if (button != null)
                {
                    button.Enabled = value;
                }
            }
        }

        #endregion プロパティ定義

        #region 各種メソッド定義

        protected ContentPanelComponent()
        {
        }

        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            // Subclasses must assign ContentPanelSettings and ContentPanelStatus before this base
            // method runs, since the values present at this moment are what gets loaded.
            LoadSettings(new IXmlIO[] { ContentPanelSettings, ContentPanelStatus });
        }

        public override void Terminate()
        {
            base.Terminate();

            // Saves through the virtual method after base.Terminate, so an override of
            // SaveContentPanelSettings also runs at shutdown.
            SaveContentPanelSettings();
        }

        public virtual void SaveContentPanelSettings()
        {
            SaveSettings(new IXmlIO[] { ContentPanelSettings, ContentPanelStatus });
        }

        public virtual void ApplyStatusPanelComponentHandler(ContentPanel contentPanel)
        {
            StatusPanelComponent[] statusPanelCompnents = owner.Components.StatusPanelComponents;
            // There is nothing to wire when no status panel is registered or no content panel is
            // given.
            if (statusPanelCompnents.Length == 0)
            {
                return;
            }

            if (contentPanel == null)
            {
                return;
            }

            foreach (StatusPanelComponent statusPanelCompnent in statusPanelCompnents)
            {
                var statusPanel = statusPanelCompnent.Panel as StatusPanel;
                // Removing the handler before adding it keeps a repeated call from subscribing the
                // same status panel handler twice.
                contentPanel.ContentStatusChanged -= new ContentStatusChangedEventHandler(statusPanel.ContentStatusChanged);
                contentPanel.ContentStatusChanged += new ContentStatusChangedEventHandler(statusPanel.ContentStatusChanged);
                statusPanel.OperationCancelRequest += new OperationCancelRequestHandler(contentPanel.OperationCancelRequested);
            }
        }

        #endregion // 各種メソッド定義
    }
}
