/*
 * Base control for device setting panels. The shared device list, firmware list, current device
 * and owner are set from outside through virtual properties, which subclasses may override to
 * react to changes. Subclasses also override Localize and JudgeCombinedDeviceInfo, whose defaults
 * do nothing and accept every device, and they call OnDeviceInfoValueChanged to notify subscribers
 * with a SettingPageEventArgs. The file also defines that event-argument class and a menu item
 * whose caption comes from resources.
 */
using Jaltavel;
using Jaltavel.Device;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    public class SettingPage : UserControl
    {
        // メンバー値に相当するプロパティの実体格納先
        protected CombinedDeviceInfoList combinedDeviceInfoList;
        protected FirmwareInfo[] firmwareInfoList;
        protected CombinedDeviceInfo currentCombinedDeviceInfo;
        protected ContainerControl owner;

        // BranoZaエディション情報
        public BranoZaEdition BranoZaEdition { get; set; }

        // リモートシステム情報
        public RemoteInfoManager RemoteInfoManager { get; set; }

        public event SettingPageEventHandler DeviceInfoValueChanged;

        public Action<CombinedDeviceInfoList> ApplyCombinedDeviceInfoList { get; set; }

        /// <summary>
        /// Override this to localize the panel like a label
        /// </summary>
        public virtual void Localize()
        {
        }

        /// <summary>
        /// Judge whether combinedDeviceInfo satisfies the panel condition
        /// </summary>
        public virtual bool JudgeCombinedDeviceInfo(CombinedDeviceInfo info, out string errorMessage)
        {
            errorMessage = String.Empty;
            return true;
        }

        [Browsable(false)]
        protected bool HasInstallationId
        {
            // With no RemoteInfoManager assigned this reports true, so pages act as if an
            // installation id exists; otherwise the value comes from the installation assistant.
            get { return this.RemoteInfoManager == null || this.RemoteInfoManager.InstallationAssistant.HasInstallationId; }
        }

        protected virtual void OnDeviceInfoValueChanged(SettingPageEventArgs e)
        {
            // The null check lets a page raise the event when nothing has subscribed.
            if (this.DeviceInfoValueChanged != null)
                DeviceInfoValueChanged(this, e);
        }

        /// <summary>
        /// Browsable(false) hides these runtime values from the Properties window, and Hidden keeps
        /// the designer from writing them into generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CombinedDeviceInfoList CombinedDeviceInfoList
        {
            get
            {
                return this.combinedDeviceInfoList;
            }
            set
            {
                this.combinedDeviceInfoList = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual FirmwareInfo[] FirmwareInfoList
        {
            get
            {
                return this.firmwareInfoList;
            }
            set
            {
                this.firmwareInfoList = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual CombinedDeviceInfo CurrentCombinedDeviceInfo
        {
            get
            {
                return this.currentCombinedDeviceInfo;
            }
            set
            {
                this.currentCombinedDeviceInfo = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual ContainerControl Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }
    }

    public class SettingPageEventArgs : EventArgs
    {
        private CombinedDeviceInfo combinedDeviceInfo;
        /// <summary>
        /// Defaults to true, so args built from a CombinedDeviceInfo report a valid condition.
        /// </summary>
        private bool validContidion = true;

        public SettingPageEventArgs(CombinedDeviceInfo combinedDeviceInfo)
        {
            this.combinedDeviceInfo = combinedDeviceInfo;
        }

        /// <summary>
        /// This constructor leaves CombinedDeviceInfo null; the property setter can fill it in
        /// later.
        /// </summary>
        public SettingPageEventArgs(bool validContidion)
        {
            this.validContidion = validContidion;
        }

        public CombinedDeviceInfo CombinedDeviceInfo
        {
            get { return combinedDeviceInfo; }
            set { combinedDeviceInfo = value; }
        }

        public bool ValidContidion
        {
            get { return validContidion; }
        }
    }

    public class DeviceSettingMeneItem : ToolStripMenuItem, ILocalizable
    {
        public void Localize()
        {
            // Sets the caption from the resource key each time it is called.
            this.Text = ResourceService.GetString("DeviceSettingForm_Menu_DeviceSetting");
        }
    }
}
