/*
 * Adds a product-information panel to the device panel set, sorted at order 200. The constructor
 * fixes the order and status object. Initialize must run before Panel is read, since Panel stays
 * null until Initialize builds the panel, wires it to the owner's installation assistant, device
 * series data and save callback, loads its document library and registers it for latest-info
 * updates.
 */
using System.Reflection;
using System.Windows.Forms;

using BranoZa.Components.Core;
using BranoZa.Components;
using BranoZa.Components.CommonUI;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.ProductInfo.Properties;
using BranoZa.Components.ProductInfo.Views;

namespace BranoZa.Components.ProductInfo
{
	public class ProductInfoComponent : DevicePanelComponent
	{

		private ProductInfoPanel panel;
		private const int PANEL_ORDER = 200;

		public ProductInfoComponent() : base()
		{
			this.order = PANEL_ORDER;
			this.ContentPanelStatus = new ProductInfoPanelStatus();
		}

		public override void Initialize(Assembly assembly, BranoZaContext owner, AbstractCombinedDeviceInfoComponent abstractDeviceInfoComponent)
		{
			base.Initialize(assembly, owner, abstractDeviceInfoComponent);
			// The cast throws if the caller passes any other subclass of
			// AbstractCombinedDeviceInfoComponent.
			CombinedDeviceInfoComponent devinfo = (CombinedDeviceInfoComponent)abstractDeviceInfoComponent;

			this.panel = new ProductInfoPanel();
			this.panel.Image = Resources.ContentMenu_ProductInfo;
			// The panel and the component share the status object, so the unread documents the
			// panel keeps are saved with the component's settings.
			this.panel.ProductInfoPanelStatus = (ProductInfoPanelStatus)this.ContentPanelStatus;
			// Passes the component's own save method as a delegate, so the panel can save settings
			// without holding the component.
			this.panel.SaveContentPanelSettings = this.SaveContentPanelSettings;
			this.panel.InstallationAssistant = owner.InstallationAssistant;
			this.panel.DeviceSeriesDirectory = devinfo.DeviceSeriesDirectory;
			this.panel.CombinedDeviceInfoList = devinfo.CombinedDeviceInfoList;
			this.panel.LoadDocumentLibrary();

			UpdateLatestInfoManager.Register(this.panel);
		}

		public override void Terminate()
		{
			base.Terminate();
		}


		public override ControlPanel Panel { get => panel; }


	}
}
