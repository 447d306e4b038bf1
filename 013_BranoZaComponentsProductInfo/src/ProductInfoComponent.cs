using System.Windows.Forms;

using BranoZa.Components.Core;
using BranoZa.Components;
using BranoZa.Components.CommonUI;

namespace BranoZa.Components.ProductInfo
{
	public class ProductInfoComponent : DevicePanelComponent
	{

		private ProductInfoPanel panel;
		/// <summary>
		/// Fixed position among the other device panels, set into the inherited order field.
		/// </summary>
		private const int PANEL_ORDER = 200;

		public ProductInfoComponent() : base()
		{
			this.order = PANEL_ORDER;
			// A fresh status object is created for each component instance.
			this.ContentPanelStatus = new ProductInfoPanelStatus();
		}

		public override void Terminate()
		{
			base.Terminate();
		}


		public override ControlPanel Panel { get => panel; }


	}
}
