using System;
using System.Drawing;
using System.Windows.Forms;
using BranoZa.Components.Core;
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// Lists the devices that the remote-device hub knows and lets the user pick one; OK reads the
    /// picked device's status through the hub.
    /// </summary>
    public class SelectRemoteDeviceForm : Form
    {
        /// <summary>
        /// Ten seconds for the status answer.
        /// </summary>
        const int STATUS_TIMEOUT = 10000;

        readonly RemoteDevice remote;
        readonly ListView deviceListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false };
        readonly Button okButton = new Button { DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
        readonly Button cancelButton = new Button { DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

        public SelectRemoteDeviceForm(RemoteDevice remote)
        {
            this.remote = remote;
            this.Text = Application.ProductName;
            this.ClientSize = new Size(420, 240);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;

            deviceListView.Columns.Add("Model", 120);
            deviceListView.Columns.Add("Serial", 120);
            deviceListView.Columns.Add("PC", 150);
            okButton.Text = ResourceService.GetString("Form_OK");
            cancelButton.Text = ResourceService.GetString("Form_Cancel");
            // OK stays disabled until exactly one device is selected.
            okButton.Enabled = false;
            deviceListView.SelectedIndexChanged += (s, e) => okButton.Enabled = deviceListView.SelectedItems.Count == 1;

            // Right to left, so Cancel, added first, sits rightmost.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(deviceListView);
            Controls.Add(buttons);
        }

        /// <summary>
        /// The status text of the picked device, or null when the hub sent none.
        /// </summary>
        public string SelectedStatus { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The hub answers each device with its own SetDevice call, possibly on another thread.
            remote.GetDeviceList((model, serial, machineName, connectionId) => BeginInvoke(new Action(() =>
                deviceListView.Items.Add(new ListViewItem(new[] { model, serial, machineName }) { Tag = connectionId }))));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Cancel, or OK with no selection, leaves SelectedStatus null.
            if (DialogResult == DialogResult.OK && deviceListView.SelectedItems.Count == 1)
            {
                ListViewItem item = deviceListView.SelectedItems[0];
                Cursor = Cursors.WaitCursor;
                // Blocks the UI thread for up to STATUS_TIMEOUT while the status is read.
                SelectedStatus = remote.GetStatus(item.SubItems[0].Text, item.SubItems[1].Text, (string)item.Tag, STATUS_TIMEOUT);
                Cursor = Cursors.Default;
            }
            base.OnFormClosing(e);
        }
    }
}
