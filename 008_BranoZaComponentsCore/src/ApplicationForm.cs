using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The main window. When first loaded it lays out what the components offer: their menus by
    /// MenuCategory, the content panels with their buttons in the stack panel, and the status
    /// panels below.
    /// </summary>
    public class ApplicationForm : Form
    {
        private readonly MenuStrip menuStrip = new MenuStrip();
        private readonly Dictionary<MenuCategory, ToolStripMenuItem> categoryMenus = new Dictionary<MenuCategory, ToolStripMenuItem>();
        private readonly StackPanel stackPanel = new StackPanel { Dock = DockStyle.Left };
        private readonly Panel contentHost = new Panel { Dock = DockStyle.Fill };
        private bool bootMinimizedPending;
        private bool settingCurrentPanel;

        public ApplicationForm()
        {
            // The category menus appear in this order. Top items from components are added after
            // them, at the end of the strip.
            foreach (MenuCategory category in new[] { MenuCategory.File, MenuCategory.Edit, MenuCategory.View, MenuCategory.Tool, MenuCategory.Help })
            {
                categoryMenus[category] = new ToolStripMenuItem { Name = category.ToString() };
                menuStrip.Items.Add(categoryMenus[category]);
            }
            // Docking is laid out from the last control added back to the first. So the menu takes
            // the top, the stack panel the left, and the content host fills what remains.
            // Reordering these lines changes the layout.
            Controls.Add(contentHost);
            Controls.Add(stackPanel);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            // Every change of the current panel, including one made by AddPanel or RemovePanel,
            // updates which panel is shown.
            stackPanel.CurrentPanelChanged += (sender, e) => ShowCurrentPanel();
        }

        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BranoZaContext BranoZa
        {
            get { return branoZa; }
            set
            {
                branoZa = value;
                // A start with "-minimized" keeps the window hidden until it is opened from the
                // tray.
                bootMinimizedPending = value != null && value.BootMinimized;
                if (value != null)
                {
                    value.CultureChanged += (sender, e) => Localize();
                }
            }
        }
        private BranoZaContext branoZa;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NotifyIcon NotifyIcon { get; set; }

        /// <summary>
        /// Refreshes the latest information; set by the component that does it.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UpdateLatestInformationHandler UpdateLatestInformation { get; set; }

        public ContentPanel CurrentPanel => stackPanel.CurrentPanel;

        /// <summary>
        /// Raised when the user moves to another panel, not when AddPanel or RemovePanel makes a
        /// panel current.
        /// </summary>
        public event EventHandler CurrentPanelChanged;

        #endregion

        #region Panels and menus

        public virtual void Localize()
        {
            foreach (KeyValuePair<MenuCategory, ToolStripMenuItem> menu in categoryMenus)
            {
                menu.Value.Text = ResourceService.GetString("MainFormMenu_" + menu.Key);
            }
            stackPanel.Localize();
        }

        /// <summary>
        /// Adds a content panel with its button and shows it.
        /// </summary>
        public ToolStripItem AddPanel(ContentPanel panel)
        {
            // The panel must be in the host before it becomes current, because ShowCurrentPanel
            // only shows controls the host holds.
            AddToContentHost(panel);
            ToolStripItem button = stackPanel.AddPanel(panel);
            SetCurrentPanel(panel);
            return button;
        }

        public void RemovePanel(ContentPanel panel)
        {
            // Asked before the button goes: the stack panel's current panel is its checked button's.
            bool wasCurrent = stackPanel.CurrentPanel == panel;
            // The button is found through IStackToolStripItem.Panel. If none matches, only the
            // panel leaves the host.
            ToolStripItem button = stackPanel.Items.FirstOrDefault(item => (item as IStackToolStripItem)?.Panel == panel);
            button?.Owner?.Items.Remove(button);
            contentHost.Controls.Remove(panel);
            if (wasCurrent)
            {
                // With no panel left, null is passed and every control in the host stays hidden.
                SetCurrentPanel(stackPanel.Panels.FirstOrDefault());
            }
        }

        private void SetCurrentPanel(ContentPanel panel)
        {
            // While the flag is set, a change raised by the stack panel shows the panel but does
            // not raise CurrentPanelChanged.
            settingCurrentPanel = true;
            stackPanel.CurrentPanel = panel;
            settingCurrentPanel = false;
        }

        /// <summary>
        /// Enables or disables the menus while an operation runs.
        /// </summary>
        public void SetMenuOperationEnable(bool enable)
        {
            // Only the top-level items are switched; their drop-down items keep their own Enabled
            // state.
            foreach (ToolStripItem item in menuStrip.Items)
            {
                item.Enabled = enable;
            }
        }

        /// <summary>
        /// Called before the program closes the window to exit: the content panels are told.
        /// </summary>
        public virtual void OnApplicationFormClosing()
        {
            var e = new CancelEventArgs();
            foreach (ContentPanel panel in stackPanel.Panels)
            {
                panel.OnClosing(e);
            }
        }

        /// <summary>
        /// Runs from OnLoad, and only when BranoZa is set, since it reads BranoZa.Components.
        /// </summary>
        protected virtual void LayoutComponents()
        {
            Container components = BranoZa.Components;
            foreach (MenuComponent component in components.MenuComponents)
            {
                ToolStripItem[] items = component.MenuItems;
                // Components without items, and context-menu items, never go on the main menu.
                if (items == null || component.MenuCategory == MenuCategory.Context)
                    continue;
                if (component.MenuCategory == MenuCategory.Top)
                    menuStrip.Items.AddRange(items);
                else
                    categoryMenus[component.MenuCategory].DropDownItems.AddRange(items);
            }
            foreach (ToolStripMenuItem menu in categoryMenus.Values)
            {
                // A category that received no items is hidden.
                menu.Visible = menu.DropDownItems.Count > 0;
            }

            foreach (ContentPanelComponent component in components.ContentPanelComponents)
            {
                if (component.Panel is ContentPanel panel)
                {
                    AddToContentHost(panel);
                    component.Button = stackPanel.AddPanel(panel);
                    component.ApplyStatusPanelComponentHandler(panel);
                }
            }
            foreach (StatusPanelComponent component in components.StatusPanelComponents)
            {
                if (component.Panel != null)
                {
                    // Added after the other controls, so these dock first and span the full width
                    // below the stack panel and content host. With several, the last added sits
                    // lowest.
                    component.Panel.Dock = DockStyle.Bottom;
                    Controls.Add(component.Panel);
                }
            }
            // If no component has made a panel current, the first is shown. CurrentPanelChanged is
            // raised here, because settingCurrentPanel is false.
            if (stackPanel.CurrentPanel == null)
            {
                stackPanel.CurrentPanel = stackPanel.Panels.FirstOrDefault();
            }
        }

        /// <summary>
        /// Hosts the panel hidden; the stack panel's current panel is the one shown.
        /// </summary>
        private void AddToContentHost(ContentPanel panel)
        {
            panel.Dock = DockStyle.Fill;
            // Hidden when added, so only the current panel is ever visible.
            panel.Visible = false;
            contentHost.Controls.Add(panel);
        }

        private void ShowCurrentPanel()
        {
            foreach (Control control in contentHost.Controls)
            {
                control.Visible = control == stackPanel.CurrentPanel;
            }
            // Called on every change, so a panel gets OnShown each time it becomes current.
            stackPanel.CurrentPanel?.OnShown(EventArgs.Empty);
            if (!settingCurrentPanel)
            {
                CurrentPanelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Form

        protected override void OnLoad(EventArgs e)
        {
            if (BranoZa != null)
            {
                LayoutComponents();
            }
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            SplashForm.CloseInstance();
        }

        protected override void SetVisibleCore(bool value)
        {
            // Only the first show is turned into a hidden one. The handle is still created, and
            // the cleared flag lets a later show from the tray go ahead.
            if (value && bootMinimizedPending)
            {
                bootMinimizedPending = false;
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                value = false;
            }
            base.SetVisibleCore(value);
        }

        protected override void OnClosed(EventArgs e)
        {
            foreach (ContentPanel panel in stackPanel.Panels)
            {
                // The panels are told after the window has closed and before base raises Closed.
                panel.OnClosed(e);
            }
            base.OnClosed(e);
        }

        #endregion
    }
}
