using System;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The preferences dialog: one page for each preference's panel. OK writes each panel back
    /// into its setting.
    /// </summary>
    public class PreferenceForm : Dialog
    {
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };
        private readonly Button okButton = new Button { DialogResult = DialogResult.OK };
        private readonly Button cancelButton = new Button { DialogResult = DialogResult.Cancel };
        private IPreference[] preference = new IPreference[0];

        public PreferenceForm()
        {
            LayoutWithButtons(tabControl, okButton, cancelButton, FormStartPosition.CenterParent, new System.Drawing.Size(420, 300));
            okButton.Click += (sender, e) =>
            {
                foreach (IPreference item in preference)
                {
                    item.PreferencePanel.SyncSetting();
                }
            };
        }

        public IPreference[] Preference
        {
            get { return preference; }
            set
            {
                preference = value.Where(item => item.PreferencePanel != null).OrderBy(item => item.PreferenceOrder).ToArray();
                tabControl.TabPages.Clear();
                foreach (IPreference item in preference)
                {
                    item.PreferencePanel.Setting = item.Setting;
                    item.PreferencePanel.Dock = DockStyle.Fill;
                    var page = new TabPage { Tag = item };
                    page.Controls.Add(item.PreferencePanel);
                    tabControl.TabPages.Add(page);
                }
            }
        }

        /// <summary>
        /// The page of the preference of this type, or whose setting or panel is of this type, is
        /// shown first (the mail component asks for its panel's type).
        /// </summary>
        public Type StartPage
        {
            set
            {
                foreach (TabPage page in tabControl.TabPages)
                {
                    var item = (IPreference)page.Tag;
                    if (value != null && (item.GetType() == value || item.Setting.GetType() == value
                        || item.PreferencePanel.GetType() == value))
                    {
                        tabControl.SelectedTab = page;
                    }
                }
            }
        }

        /// <summary>
        /// Each page shows whole: the dialog grows by what the farthest control of a page (the
        /// panels scale with the font) lies beyond its page, with the panels' margin of 6.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            int right = 0, bottom = 0;
            foreach (TabPage page in tabControl.TabPages)
            {
                foreach (Control control in page.Controls[0].Controls)
                {
                    right = Math.Max(right, control.Right + 6 - page.ClientSize.Width);
                    bottom = Math.Max(bottom, control.Bottom + 6 - page.ClientSize.Height);
                }
            }
            ClientSize += new System.Drawing.Size(right, bottom);
        }

        public override void Localize()
        {
            Text = ResourceService.GetString("PreferenceForm_Title");
            okButton.Text = ResourceService.GetString("Common_OK");
            cancelButton.Text = ResourceService.GetString("Common_Cancel");
            foreach (TabPage page in tabControl.TabPages)
            {
                var panel = ((IPreference)page.Tag).PreferencePanel;
                panel.Localize();
                page.Text = panel.Name;
            }
        }
    }
}
