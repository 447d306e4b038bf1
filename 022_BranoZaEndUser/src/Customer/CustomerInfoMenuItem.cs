/*
 * Menu item whose caption is set from a resource string when Localize runs.
 */
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Customer {
	public class CustomerInfoMenuItem : ToolStripMenuItem, ILocalizable {
		public void Localize() {
			this.Text = ResourceService.GetString("MainFormMenu_CustomerInfo");
		}
	}
}
