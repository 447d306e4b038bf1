using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The view options dialog: the panels of every view option, one above the other.
    /// </summary>
    public class ViewOptionForm : Dialog
    {
        private readonly FlowLayoutPanel panelLayout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
        private readonly Button okButton = new Button { DialogResult = DialogResult.OK };
        private readonly Button cancelButton = new Button { DialogResult = DialogResult.Cancel };

        public ViewOptionForm()
        {
            LayoutWithButtons(panelLayout, okButton, cancelButton, FormStartPosition.CenterParent, new System.Drawing.Size(420, 300));
        }

        /// <summary>
        /// Write-only. Each set replaces all panels, in ascending Order; OrderBy is stable, so
        /// equal Order values keep the order given.
        /// </summary>
        public IEnumerable<ViewOptionPanel> Panels
        {
            set
            {
                panelLayout.Controls.Clear();
                foreach (ViewOptionPanel panel in value.OrderBy(panel => panel.Order))
                {
                    // The flow layout does not size its children, so each panel gets its
                    // RequiredSize here.
                    panel.Size = panel.RequiredSize;
                    panelLayout.Controls.Add(panel);
                }
            }
        }

        public override void Localize()
        {
            Text = ResourceService.GetString("ViewOption_Title");
            okButton.Text = ResourceService.GetString("Common_OK");
            cancelButton.Text = ResourceService.GetString("Common_Cancel");
            // The loop casts every control in the layout, so only ViewOptionPanels may be added to
            // it.
            foreach (ViewOptionPanel panel in panelLayout.Controls)
            {
                panel.Localize();
            }
        }
    }
}
