/*
 * Lets the user edit a list of device entries: a ListView shows one row per CombinedDeviceInfo
 * (linked through each row's Tag), and the selected row's entry is pushed to the connection,
 * remote and license setting pages, which edit it and raise DeviceInfoValueChanged so the row text
 * is refreshed. Sort keeps combinedDeviceInfoList in the same order as the view by renumbering
 * each row's Order, which the up and down buttons swap. On OK every entry is validated and checked
 * for duplicates, auto-setting entries are dropped, and in the VersaWorks edition the user may be
 * asked to put devices under management. CombinedDeviceInfoList must be assigned before the form
 * loads, because OnLoad reads its Count, and Localize creates the auto-setting ModelInfo that the
 * rest of the code compares against.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ServiceModel;
using System.Threading;
using Jaltavel.Device;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.FieldService;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.Common.ServerResources;

namespace BranoZa.Components.DeviceSetting
{
    public partial class DeviceSettingForm : Core.Dialog
    {
        /// <summary>
        /// Same list reference the caller passes in and the pages receive; add, delete and Sort
        /// change it in place, and Sort clears and refills it in row order, so after any Sort its
        /// order matches the view.
        /// </summary>
        CombinedDeviceInfoList   combinedDeviceInfoList = null;
        /// <summary>
        /// Kept here and forwarded to each page in pages by the FirmwareInfoList setter.
        /// </summary>
        FirmwareInfo[]           firmwareInfoList = null;
        
        /// <summary>
        /// Pages that receive shared state in fan-out loops; OnLoad removes pages whose tab is
        /// removed, so fan-outs after loading reach only the remaining pages.
        /// </summary>
        List<SettingPage> pages = null;
        /// <summary>
        /// One delegate instance subscribed to all three pages, so any page's edit reaches
        /// PageDeviceInfoValueChanged.
        /// </summary>
        SettingPageEventHandler  pageDeviceInfoValueChanged = null;
        
        /// <summary>
        /// ModelInfo instance created by the AutoSettingString setter; an entry whose ModelInfo is
        /// compared with == against it is an auto-setting entry, which is drawn grey, skipped by
        /// validation and duplicate checks, cannot be uploaded or exported and is removed on OK. It
        /// stays null until Localize runs.
        /// </summary>
        ModelInfo   autoSettingModelInfo = null;
        /// <summary>
        /// Localized text used as the LongModelName of the auto-setting ModelInfo.
        /// </summary>
        string      autoSettingString = null;

        /// <summary>
        /// Field initializers run before the constructor body, so all three pages exist when the
        /// constructor docks them into their tabs.
        /// </summary>
        ConnectionSettingPage connSettingPage = new ConnectionSettingPage();
        RemoteSettingPage remoteSettingPage = new RemoteSettingPage();
        LicenseSettingPage licenseSetttingPage = new LicenseSettingPage();

        /// <summary>
        /// Per entry, whether its device history file existed when the list was assigned; new
        /// entries get false, deleted entries are removed, and a successful upload sets it to
        /// false. SelectedIndexChanged reads it to enable the upload button.
        /// </summary>
        Dictionary<CombinedDeviceInfo, bool> dhfUploadableFlagList = new Dictionary<CombinedDeviceInfo, bool>();

        /// <summary>
        /// Minimum width in pixels for any resized column other than the hidden first one.
        /// </summary>
        const int minColumnWidth = 40;

        DeviceHistoryManager _deviceHistoryManager;
        DeviceManagement _serverResource;

        /// <summary>
        /// Passes straight through to the license page, which owns the value.
        /// </summary>
        internal IEnumerable<SoftwareInfo> SoftwareList
        {
            get { return this.licenseSetttingPage.SoftwareList; }
            set { this.licenseSetttingPage.SoftwareList = value; }
        }

        public DeviceSettingForm()
        {
            // Must run first: every control used below is created here.
            InitializeComponent();
            // Mono closes a modal dialog as soon as a button gives it its DialogResult, before the
            // button's Click runs; there okButton_Click gives OK itself once its checks pass.
            if (Type.GetType("Mono.Runtime") != null) this.okButton.DialogResult = DialogResult.None;

            // ButtonEx draws one of these four images depending on enabled, hover and pressed
            // state, chosen in its Image getter.
            this.addButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.add_rest;
            this.addButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.add_disable;
            this.addButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.add_select;
            this.addButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.add_press;
            
            this.delButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.del_rest;
            this.delButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.del_disable;
            this.delButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.del_select;
            this.delButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.del_press;

            this.upButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.up_rest;
            this.upButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.up_disable;
            this.upButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.up_select;
            this.upButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.up_press;

            this.downButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.down_rest;
            this.downButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.down_disable;
            this.downButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.down_select;
            this.downButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.down_press;

            this.dhfUploadButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.upload_rest;
            this.dhfUploadButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.upload_disable;
            this.dhfUploadButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.upload_select;
            this.dhfUploadButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.upload_press;

            licenseUpdateButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_reload_rest;
            licenseUpdateButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_reload_disable;
            licenseUpdateButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_reload_hover;
            licenseUpdateButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_reload_press;

            deviceExportButton.EnabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_exportToFile_rest;
            deviceExportButton.DiabledImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_exportToFile_disable;
            deviceExportButton.SelectedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_exportToFile_hover;
            deviceExportButton.PressedImage = global::BranoZa.Components.DeviceSetting.Properties.Resources.ico_exportToFile_press;

            // The image list holds no images; with 18x18 as its size, each Details row is sized to
            // fit that height.
            imageList.ImageSize = new Size(18, 18);
            deviceListListView.SmallImageList = imageList;
            
            // Nothing is selected yet; deviceListListView_SelectedIndexChanged re-enables these
            // from the selection.
            this.upButton.Enabled = false;
            this.downButton.Enabled = false;
            this.dhfUploadButton.Enabled = false;
            this.deviceExportButton.Enabled = false;
            
            // Rows are ordered by DeviceListViewItem.Order, not by text, whenever Sort runs.
            this.deviceListListView.ListViewItemSorter = new DeviceListViewSorter();
            
            // Order here sets the order of every later fan-out loop.
            SettingPage[] p = { this.connSettingPage, this.remoteSettingPage, this.licenseSetttingPage };
            this.pages = new List<SettingPage>(p);
            this.pageDeviceInfoValueChanged = new SettingPageEventHandler(this.PageDeviceInfoValueChanged);
            
            // Each page fills its tab, gets this form as Owner and reports edits through the
            // shared handler.
            this.connSettingPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connSettingPage.Owner = this;
            this.connSettingPage.DeviceInfoValueChanged += this.pageDeviceInfoValueChanged;
            this.connSettingTabPage.Controls.Add(this.connSettingPage);
            
            this.remoteSettingPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.remoteSettingPage.Owner = this;
            this.remoteSettingPage.DeviceInfoValueChanged += this.pageDeviceInfoValueChanged;
            this.remoteTabPage.Controls.Add(this.remoteSettingPage);
            
            this.licenseSetttingPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.licenseSetttingPage.Owner = this;
            this.licenseSetttingPage.DeviceInfoValueChanged += this.pageDeviceInfoValueChanged;
            this.licenseTabPage.Controls.Add(this.licenseSetttingPage);
        }

        public override void Localize()
        {
            this.Text = ResourceService.GetString("DeviceSettingForm_Title");
            this.deviceListLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_DeviceList");
            this.nicknameColumnHeader.Text = ResourceService.GetString("DeviceSettingForm_Column_NickName");
            this.modelNameColumnHeader.Text = ResourceService.GetString("DeviceSettingForm_Column_ModelName");
            this.portColumnHeader.Text = ResourceService.GetString("DeviceSettingForm_Column_Port");
            this.welsalioIdColumnHeader.Text = ResourceService.GetString("DeviceSettingForm_WelsalioId");
            this.okButton.Text = ResourceService.GetString("DeviceSettingForm_Button_OK");
            this.cancelButton.Text = ResourceService.GetString("DeviceSettingForm_Button_Cancel");
            this.connSettingTabPage.Text = ResourceService.GetString("DeviceSettingForm_ConnectionPage_Title");
            this.remoteTabPage.Text = ResourceService.GetString("DeviceSettingForm_RemotePage_Title");
            this.licenseTabPage.Text = ResourceService.GetString("DeviceSettingForm_License_Setting");
            // Setting this builds a new auto-setting ModelInfo and hands it to the connection and
            // license pages. Each call makes a fresh instance, so entries created with an earlier
            // instance no longer compare equal to the current one.
            this.AutoSettingString = ResourceService.GetString("DeviceSettingForm_AutoSetting");
            this.addButton.Text = ResourceService.GetString("DeviceSettingForm_AddButton");
            this.delButton.Text = ResourceService.GetString("DeviceSettingForm_DeleteButton");
            this.upButton.Text = ResourceService.GetString("DeviceSettingForm_UpButton");
            this.downButton.Text = ResourceService.GetString("DeviceSettingForm_DownButton");
            this.dhfUploadButton.Text = ResourceService.GetString("DeviceSettingForm_UploadDHFButton");
            this.deviceExportButton.Text = ResourceService.GetString("DeviceSettingForm_DeviceInfo_Export");
            this.licenseUpdateButton.Text = ResourceService.GetString("DeviceSettingForm_Reload");

            // Only pages still in the list are localized; after OnLoad removes a page, later
            // Localize calls skip it.
            foreach (SettingPage p in this.pages)
            {
                p.Localize();
            }
        }

        /// <summary>
        /// フォームが最初にロードされる前に発生します。
        /// </summary>
        /// <param name="e">イベント データを格納している System.EventArgs。</param>
        protected override void OnLoad(EventArgs e)
        {
            // Edition is given to all three pages before any of them are removed below.
            foreach (SettingPage page in pages)
            {
                page.BranoZaEdition = BranoZaEdition;
            }

            // With remote support, every page, not only the remote one, gets the
            // RemoteInfoManager; without it the remote page leaves both the fan-out list and the
            // tab control.
            if (RemoteComponent.Enabled)
            {
                foreach (SettingPage page in pages)
                {
                    page.RemoteInfoManager = RemoteComponent.RemoteInfoManager;
                }
            }
            else
            {
                pages.Remove(remoteSettingPage);
                tabControl1.TabPages.Remove(remoteTabPage);
            }

            // The reload button is hidden in every edition. Outside VersaWorks only the connection
            // tab remains and export is hidden; the upload button shows only in FieldService.
            licenseUpdateButton.Visible = false;
            if (BranoZaEdition != BranoZaEdition.VersaWorks)
            {
                pages.Remove(remoteSettingPage);
                tabControl1.TabPages.Remove(remoteTabPage);
                pages.Remove(licenseSetttingPage);
                tabControl1.TabPages.Remove(licenseTabPage);
                deviceExportButton.Visible = false;
            }
            if (BranoZaEdition != BranoZaEdition.FieldService)
            {
                dhfUploadButton.Visible = false;
            }

            // Reset on each load; only SetDeviceManagement during OK can set it back to true.
            this.RequireSetDeviceManagementIfManaged = false;

            // Starts with no selection, so every page receives a null entry.
            this.connSettingPage.Clear();
            this.CurrentListViewItem = null;

            // An empty list gets one auto-setting entry at once, through the same path as the add
            // button, so the form always opens with at least one row.
            if (this.CombinedDeviceInfoList.Count == 0)
            {
                this.addButton_Click(this.addButton, EventArgs.Empty);
            }
            // VersaWorks lays the buttons right to left from the tab control's right edge, with
            // 9-pixel gaps around export and 1-pixel gaps between the rest. With tabControl1.Right
            // at 422 and 23-pixel buttons: reload 399, export 367, down 335, up 311, delete 287,
            // add 263. The hidden reload button still reserves its place.
            if (this.BranoZaEdition == BranoZaEdition.VersaWorks)
            {
                this.licenseUpdateButton.Left = this.tabControl1.Right - this.licenseUpdateButton.Width;
                this.deviceExportButton.Left = this.licenseUpdateButton.Left - (9 + this.deviceExportButton.Width);
                this.downButton.Left = this.deviceExportButton.Left - (9 + this.downButton.Width);
                this.upButton.Left = this.downButton.Left - (1 + this.upButton.Width);
                this.delButton.Left = this.upButton.Left - (1 + this.delButton.Width);
                this.addButton.Left = this.delButton.Left - (1 + this.addButton.Width);
            }

            // Raises Load after all edition-specific changes, so Load handlers see the final tabs
            // and button positions.
            base.OnLoad(e);
        }

        /// <summary>
        /// ListView初期化
        /// </summary>
        public void InitializeListView()
        {
            // Rebuilds every row from combinedDeviceInfoList, with redrawing held until EndUpdate.
            this.deviceListListView.BeginUpdate();

            this.deviceListListView.Items.Clear();
            
            if (combinedDeviceInfoList != null)
            {
                foreach (CombinedDeviceInfo info in combinedDeviceInfoList)
                {
                    // The check runs before each add, so rows are added while the count is 20 or
                    // less: at most 21 rows. Entries past that get no row, and the Sort below
                    // rebuilds combinedDeviceInfoList from the rows only, so they also leave the
                    // list.
                    if (this.deviceListListView.Items.Count > 20) break;
                    
                    ListViewItem item = CreateListViewItem(info);
                    if (item != null)
                    {
                        this.deviceListListView.Items.Add(item);
                    }
                }
            }

            // Orders rows by Order and writes the row order back into combinedDeviceInfoList;
            // combinedDeviceInfoList must not be null here, since Sort clears it.
            this.Sort();
            
            this.deviceListListView.EndUpdate();
        }
        
        /// <summary>
        /// ListViewItem作成
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private ListViewItem CreateListViewItem(CombinedDeviceInfo info)
        {
            // The item text sits in the zero-width first column, so the visible nickname is the
            // sub-item added below. Sub-items end up as 0 hidden text, 1 nickname, 2 model, 3
            // port, 4 WelsalioID, 5 empty; PageDeviceInfoValueChanged writes indices 1 to 4 by
            // position, so this order must stay.
            DeviceListViewItem item = new DeviceListViewItem(info.NickName);
            // Tag is the only link from a row back to its entry; FindListViewItem, selection and
            // the list rebuild in Sort all read it.
            item.Tag = info;
            item.Selected = false;
            item.Focused = false;

            // ニックネーム
            ListViewItem.ListViewSubItem subitem1 = new ListViewItem.ListViewSubItem();
            subitem1.Text = info.NickName;
            item.SubItems.Add(subitem1);

            // モデル名
            ListViewItem.ListViewSubItem subitem2 = new ListViewItem.ListViewSubItem();
            // An entry without ModelInfo shows an empty model cell.
            if (info.ModelInfo != null)
            {
                subitem2.Text = info.ModelInfo.LongModelName;
                subitem2.Tag = info.ModelInfo;
            }
            item.SubItems.Add(subitem2);

            // ポート
            ListViewItem.ListViewSubItem subitem3 = new ListViewItem.ListViewSubItem();
            // Port text here is chosen by DeviceInfo.VerifyingDeviceType, while
            // PageDeviceInfoValueChanged chooses it by ConnectionSetting.Type; types other than
            // the three listed leave the cell empty.
            if (info.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet)
            {
                subitem3.Text = String.Format("IP:{0}", info.DeviceInfo.IpAddress);
            }
            else if (info.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Usb)
            {
                subitem3.Text = String.Format("USB:{0}", info.DeviceInfo.UsbPortName);
            }
            else if (info.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Remote)
            {
                subitem3.Text = "Remote";
            }
            item.SubItems.Add(subitem3);

            // ローランドID
            item.SubItems.Add(info.RemoteManagementInfo.WelsalioID);

            // Sixth cell, beyond the five column headers.
            item.SubItems.Add(string.Empty);

            return item;
        }
        
        /// <summary>
        /// Online or Standalone/VersaWorks/FieldService
        /// </summary>
        public BranoZaEdition BranoZaEdition { get; set; }

        /// <summary>
        /// デバイス情報リスト
        /// </summary>
        public CombinedDeviceInfoList CombinedDeviceInfoList
        {
            // Order matters: upload flags are rebuilt, then the rows are rebuilt (whose Sort
            // refills this same list from the rows), and only then do the pages get the reference.
            get { return this.combinedDeviceInfoList; }
            set
            {
                this.combinedDeviceInfoList = value;
                this.InitializeDhfUploadableFlagList();
                this.InitializeListView();
                
                foreach (SettingPage page in this.pages)
                {
                    page.CombinedDeviceInfoList = value;
                }
            }
        }

        /// <summary>
        /// ファームウエア情報リスト
        /// </summary>
        public FirmwareInfo[] FirmwareInfoList
        {
            // Write-only; reaches only the pages in pages at the time it is set, so setting it
            // after OnLoad skips removed pages.
            set
            {
                this.firmwareInfoList = value;
                
                foreach (SettingPage page in this.pages)
                {
                    page.FirmwareInfoList = value;
                }
            }
        }

        /// <summary>
        /// RemoteComponent
        /// </summary>
        public RemoteComponent RemoteComponent { get; set; }

        /// <summary>
        /// LoginComponent
        /// </summary>
        public LoginComponent LoginComponent
        {
            // Stored on the remote page even in editions where that tab is removed; the page
            // object still exists, and this form reads login state through it for upload and
            // device management.
            get { return this.remoteSettingPage.LoginComponent; }
            set { this.remoteSettingPage.LoginComponent = value; }
        }

        /// <summary>
        /// DHF出力管理クラス
        /// </summary>
        public DeviceHistoryManager DeviceHistoryManager
        {
            get { return this._deviceHistoryManager; }
            set { this._deviceHistoryManager = value; }
        }
        
        /// <summary>
        /// サーバー資産
        /// </summary>
        public DeviceManagement ServerResource
        {
            // Only the connection page receives it; UploadDHFWithDialog reads its FieldService
            // server URL.
            get { return this._serverResource; }
            set
            {
                this._serverResource = value;
                this.connSettingPage.ServerResource = value;
            }
        }
        
        /// <summary>
        /// 適用
        /// </summary>
        public Action<CombinedDeviceInfoList> ApplyCombinedDeviceInfoList
        {
            // Write-only and handed to each page in pages at the time it is set, like
            // FirmwareInfoList.
            set
            {
                foreach (SettingPage settingPage in this.pages)
                {
                    settingPage.ApplyCombinedDeviceInfoList = value;
                }
            }
        }
        
        /// <summary>
        /// RequireSetDeviceManagementIfManaged
        /// </summary>
        public bool RequireSetDeviceManagementIfManaged { get; private set; }
        
        /// <summary>
        /// RemoteSettingPage
        /// </summary>
        public RemoteSettingPage RemoteSettingPage
        {
            get { return this.remoteSettingPage; }
        }

        /// <summary>
        /// [追加]ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addButton_Click(object sender, EventArgs e)
        {
            // At most one auto-setting entry exists: if one is already in the view it is selected
            // instead of adding another.
            ListViewItem autoListViewItem = FindAutoSettingListViewItem();
            
            if (autoListViewItem != null)
            {
                this.CurrentListViewItem = autoListViewItem;
            }
            else
            {
                // New entry with an empty nickname whose ModelInfo is the auto-setting instance,
                // so it counts as an auto-setting entry until its ModelInfo is replaced.
                CombinedDeviceInfo newInfo = new CombinedDeviceInfo(string.Empty);
                newInfo.ModelInfo = this.autoSettingModelInfo;
                
                // Entry goes into the list, the view and the flags together; its flag starts
                // false.
                this.combinedDeviceInfoList.Add(newInfo);

                ListViewItem item = CreateListViewItem(newInfo);

                this.deviceListListView.Items.Add(item);

                dhfUploadableFlagList.Add(newInfo, false);

                // Selecting it also sets it as the current entry of every page.
                this.CurrentListViewItem = item;
            }
            
            // ソート(内部でcombinedDeviceInfoListも更新される)
            this.Sort();
            
            // Adding is allowed below 20 rows and disabled at 20 or more.
            if (this.deviceListListView.Items.Count >= 20)
            {
                this.addButton.Enabled = false;
            }
            else
            {
                this.addButton.Enabled = true;
            }
        }
        
        /// <summary>
        /// 自動設定ListViewItemを探す
        /// </summary>
        /// <returns></returns>
        private ListViewItem FindAutoSettingListViewItem()
        {
            // Returns the first row whose entry uses the auto-setting ModelInfo, or null.
            foreach (ListViewItem item in this.deviceListListView.Items)
            {
                CombinedDeviceInfo info = item.Tag as CombinedDeviceInfo;
                if (info != null && info.ModelInfo == this.autoSettingModelInfo)
                {
                    return item;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// [削除]ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delButton_Click(object sender, EventArgs e)
        {
            // Acts only on a single selection; the view does not allow multiple selection.
            if (this.deviceListListView.SelectedItems.Count == 1)
            {
                ListViewItem selectedItem = this.deviceListListView.SelectedItems[0];
                
                CombinedDeviceInfo info = selectedItem.Tag as CombinedDeviceInfo;
                if (info != null)
                {
                    DialogResult result = MessageBox.Show(
                        ResourceService.GetString("EventMailPanel_NoticeSettings_ItemDeleteQuestion")
                        , Application.ProductName
                        , MessageBoxButtons.OKCancel);

                    // Any answer other than OK returns before the list, view, flags and button
                    // state are touched.
                    if (result != DialogResult.OK)
                    {
                        return;
                    }

                    // Entry leaves the list, the view and the flag table together, keeping the
                    // three in step.
                    this.combinedDeviceInfoList.Remove(info);
                    this.deviceListListView.Items.Remove(selectedItem);

                    dhfUploadableFlagList.Remove(info);
                }
            }

            // Renumbers Order with no gap and re-enables adding once fewer than 20 rows remain.
            this.Sort();
            
            if (this.deviceListListView.Items.Count >= 20)
            {
                this.addButton.Enabled = false;
            }
            else
            {
                this.addButton.Enabled = true;
            }
        }

        /// <summary>
        /// ListView SelectedIndexChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceListListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // CurrentListViewItem is null unless exactly one row is selected; a selection change
            // can arrive as a deselect followed by a select, so this branch may run just before
            // the new row is reported.
            if (this.CurrentListViewItem == null)
            {
                foreach (SettingPage settingPage in pages)
                {
                    settingPage.CurrentCombinedDeviceInfo = null;
                }

                this.upButton.Enabled = false;
                this.downButton.Enabled = false;
                this.dhfUploadButton.Enabled = false;
                this.deviceExportButton.Enabled = false;
            }
            else
            {
                CombinedDeviceInfo info = this.CurrentListViewItem.Tag as CombinedDeviceInfo;

                foreach (SettingPage settingPage in this.pages)
                {
                    settingPage.CurrentCombinedDeviceInfo = info;
                }

                // Up is enabled unless the row is first, down unless it is last.
                this.upButton.Enabled = this.HasPrev;
                this.downButton.Enabled = this.HasNext;

                // Upload needs a non-auto-setting entry, then a login, then a true flag; an entry
                // missing from the flag table keeps the value from the login check. Example:
                // logged in, entry not in the table, upload enabled.
                bool dhfUploadable = info != null && info.ModelInfo != this.autoSettingModelInfo;

                if (dhfUploadable)
                {
                    dhfUploadable = this.LoginComponent.IsLogined;
                }
                if (dhfUploadable)
                {
                    if (this.dhfUploadableFlagList.ContainsKey(info))
                    {
                        dhfUploadable = this.dhfUploadableFlagList[info];
                    }
                }
                this.dhfUploadButton.Enabled = dhfUploadable;
                // Export needs only a non-auto-setting entry, with no login check.
                this.deviceExportButton.Enabled = info != null && info.ModelInfo != this.autoSettingModelInfo;
            }
        }

        /// <summary>
        /// 選択中のリストビューアイテム
        /// </summary>
        private ListViewItem CurrentListViewItem
        {
            get
            {
                // Null for no selection and for more than one selected row.
                if (this.deviceListListView.SelectedItems.Count != 1)
                {
                    return null;
                }

                return this.deviceListListView.SelectedItems[0];
            }
            set
            {
                // Clears the old selection before selecting the new row.
                foreach (ListViewItem item in this.deviceListListView.SelectedItems)
                {
                    item.Selected = false;
                    item.Selected = false;
                }
                
                // Selects, focuses and scrolls to the row, and also sets it on every page
                // directly, not only through SelectedIndexChanged; null clears every page.
                if (value != null)
                {
                    value.Selected = true;
                    value.Focused = true;
                    this.deviceListListView.Select();
                    
                    // IndexOf gives -1 for a row not in the view, and scrolling is then skipped.
                    int index = this.deviceListListView.Items.IndexOf(value);
                    
                    if (index >= 0)
                    {
                        this.deviceListListView.EnsureVisible(index);
                    }
                    
                    foreach (SettingPage settingPage in this.pages)
                    {
                        settingPage.CurrentCombinedDeviceInfo = value.Tag as CombinedDeviceInfo;
                    }
                }
                else
                {
                    foreach (SettingPage settingPage in this.pages)
                    {
                        settingPage.CurrentCombinedDeviceInfo = null;
                    }
                }
            }
        }
        
        /// <summary>
        /// ListViewItemを探す
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        ListViewItem FindListViewItem(CombinedDeviceInfo info)
        {
            // Linear search matching each row's Tag against the entry with ==; null input returns
            // null.
            if (info == null)
            {
                return null;
            }
            
            foreach (ListViewItem item in this.deviceListListView.Items)
            {
                if ((item.Tag as CombinedDeviceInfo) == info)
                {
                    return item;
                }
            }
            
            return null;
        }
        
        /// <summary>
        /// ページの接続情報変化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageDeviceInfoValueChanged(object sender, SettingPageEventArgs e)
        {
            // Entries with no row, such as ones not shown in the view, leave the view unchanged.
            ListViewItem item = this.FindListViewItem(e.CombinedDeviceInfo);
            
            if (item != null)
            {
                Color color;
                
                // Auto-setting entries are drawn grey in every cell, others in the normal text
                // colour.
                if (e.CombinedDeviceInfo.ModelInfo == this.autoSettingModelInfo)
                {
                    color = Color.Gray;
                }
                else
                {
                    color = System.Drawing.SystemColors.ControlText;
                }

                string nickName = e.CombinedDeviceInfo.NickName;

                // Indices follow the sub-item layout built in CreateListViewItem.
                item.SubItems[1].Text = nickName;
                item.SubItems[1].ForeColor = color;

                item.SubItems[2].Text = (e.CombinedDeviceInfo.ModelInfo != null) ? e.CombinedDeviceInfo.ModelInfo.LongModelName : string.Empty;
                item.SubItems[2].ForeColor = color;

                // Port text follows ConnectionSetting.Type; a type other than the three listed
                // leaves the earlier port text in place while its colour is still updated.
                if (e.CombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type == Jaltavel.Device.ConnectionType.Ethernet)
                {
                    item.SubItems[3].Text = String.Format("IP:{0}", e.CombinedDeviceInfo.DeviceInfo.IpAddress);
                }
                else if (e.CombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type == Jaltavel.Device.ConnectionType.Usb)
                {
                    item.SubItems[3].Text = String.Format("USB:{0}", e.CombinedDeviceInfo.DeviceInfo.UsbPortName);
                }
                else if (e.CombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type == Jaltavel.Device.ConnectionType.Remote)
                {
                    item.SubItems[3].Text = "Remote";
                }
                item.SubItems[3].ForeColor = color;

                item.SubItems[4].Text = e.CombinedDeviceInfo.RemoteManagementInfo.WelsalioID;
                item.SubItems[4].ForeColor = color;
            }
        }

        /// <summary>
        /// OKボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The selected entry is checked first so its own error is shown before errors in other
            // entries.
            if (CurrentListViewItem != null)
            {
                CombinedDeviceInfo info = (CombinedDeviceInfo)CurrentListViewItem.Tag;

                if (JudgeCombinedDeviceInfo(info) == false)
                {
                    // okButton carries DialogResult.OK from the designer (not under Mono, see the
                    // constructor). Resetting it to None keeps the dialog open when a check fails.
                    DialogResult = DialogResult.None;
                    return;
                }
            }
            // Entries are checked in list order, and each is compared with all others right after
            // its own check passes. Example: with A valid, B invalid and C a duplicate of A, the
            // duplicate message appears before B's error, because A's comparisons run first.
            foreach (CombinedDeviceInfo info in this.CombinedDeviceInfoList)
            {
                if (JudgeCombinedDeviceInfo(info) == false)
                {
                    // DialogResult None keeps the dialog open after the first failure.
                    DialogResult = DialogResult.None;
                    return;
                }
                
                // Each pair is compared twice, once from each side; the first duplicate found
                // stops the whole check.
                foreach (CombinedDeviceInfo conflict in combinedDeviceInfoList)
                {
                    if (info != conflict)
                    {
                        if (CheckSameDevice(info, conflict))
                        {
                            MessageBox.Show(
                                ResourceService.GetString("DeviceSettring_RegisterSameDevice"),
                                Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                            
                            this.DialogResult = DialogResult.None;
                            return;
                        }
                    }
                }
            }
            
            // Auto-setting entries are collected first and removed afterwards, so the list is not
            // changed while it is being enumerated; their rows stay in the view.
            List<CombinedDeviceInfo> removeInfos = new List<CombinedDeviceInfo>();

            foreach (CombinedDeviceInfo info in this.combinedDeviceInfoList)
            {
                if (info.ModelInfo == this.autoSettingModelInfo)
                {
                    removeInfos.Add(info);
                }
            }
            foreach (CombinedDeviceInfo info in removeInfos)
            {
                this.combinedDeviceInfoList.Remove(info);
            }

            // Only VersaWorks may ask about device management before closing.
            if (BranoZaEdition == BranoZaEdition.VersaWorks)
            {
                SetDeviceManagement();
                ShowVersaWorksRestartMessage();
            }
            // Set explicitly because under Mono the button carries no DialogResult.
            DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// Auto-setting entries never count as duplicates.
        /// </summary>
        private bool CheckSameDevice(CombinedDeviceInfo info1, CombinedDeviceInfo info2)
        {
            if (info1.ModelInfo == this.autoSettingModelInfo)
            {
                return false;
            }
            if (info2.ModelInfo == this.autoSettingModelInfo)
            {
                return false;
            }
            
            // Two Ethernet entries with equal IpAddress (compared with Equals), or two USB entries
            // with equal UsbPortName, match at once. Unequal addresses or ports do not end the
            // check; the model and serial comparison below still runs.
            if (info1.DeviceInfo.ConnectionType == ConnectionType.Ethernet
                && info2.DeviceInfo.ConnectionType == ConnectionType.Ethernet)
            {
                if (info1.DeviceInfo.IpAddress.Equals(info2.DeviceInfo.IpAddress))
                {
                    return true;
                }
            }
            else if (info1.DeviceInfo.ConnectionType == ConnectionType.Usb
                && info2.DeviceInfo.ConnectionType == ConnectionType.Usb)
            {
                if (info1.DeviceInfo.UsbPortName == info2.DeviceInfo.UsbPortName)
                {
                    return true;
                }
            }
            
            // Model name and serial number come from DeviceInfo unless it holds string.Empty, in
            // which case LastValidDeviceInfo supplies them. Example: two Ethernet entries with
            // different addresses but the same resolved model and serial are still reported as the
            // same device.
            string modelName1 = (info1.DeviceInfo.ModelName != string.Empty) ? 
                info1.DeviceInfo.ModelName : info1.LastValidDeviceInfo.ModelName;
            string modelName2 = (info2.DeviceInfo.ModelName != string.Empty) ? 
                info2.DeviceInfo.ModelName : info2.LastValidDeviceInfo.ModelName;
            
            string serialNumber1 = (info1.DeviceInfo.SerialNumber != string.Empty) ? 
                info1.DeviceInfo.SerialNumber : info1.LastValidDeviceInfo.SerialNumber;
            string serialNumber2 = (info2.DeviceInfo.SerialNumber != string.Empty) ? 
                info2.DeviceInfo.SerialNumber : info2.LastValidDeviceInfo.SerialNumber;
            
            if (modelName1 == modelName2 && serialNumber1 == serialNumber2)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Auto-setting entries always pass; others are judged by the connection page, which also
        /// supplies the error text.
        /// </summary>
        private bool JudgeCombinedDeviceInfo(CombinedDeviceInfo info)
        {
            if (info.ModelInfo == this.autoSettingModelInfo)
            {
                return true;
            }
            
            string reason;
            
            // On failure the connection tab is shown and the failing entry selected, so the
            // message box appears over the entry it describes.
            bool result = this.connSettingPage.JudgeCombinedDeviceInfo(info, out reason);
            
            if (result == false)
            {
                this.tabControl1.SelectedTab = this.connSettingTabPage;
                this.CurrentListViewItem = this.FindListViewItem(info);
                
                string title = Application.ProductName;
                
                MessageBox.Show(this, reason, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            return result;
        }

        private void SetDeviceManagement()
        {
            // Reset first, so every early return below leaves it false.
            this.RequireSetDeviceManagementIfManaged = false;

            // Nothing is asked without remote support or without an installation id.
            if (!RemoteComponent.Enabled)
            {
                return;
            }
            if (!RemoteComponent.RemoteInfoManager.InstallationAssistant.HasInstallationId)
            {
                return;
            }

            bool result = false;

            // Asks only when at least one entry is not yet managed; the loop stops at the first
            // such entry.
            foreach (CombinedDeviceInfo info in combinedDeviceInfoList)
            {
                if (RemoteInfoManager.IsManaged(info) == false)
                {
                    result = true;
                    break;
                }
            }

            if (result == false)
            {
                return;
            }
            
            string title = Application.ProductName;
            string message = ResourceService.GetString("DeviceSettingForm_ManageAllDevices");
            
            DialogResult answer = MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            
            // Anything but Yes leaves the flag false.
            if (answer != DialogResult.Yes)
            {
                return;
            }

            // The form hides while logging in and is shown again only after a successful login; on
            // failure it returns with the form still hidden and the flag false, and okButton_Click
            // then sets DialogResult OK anyway.
            if (!LoginComponent.IsLogined)
            {
                this.Visible = false;
                LoginComponent.Login();
                if (LoginComponent.LoginDialogResult != LoginDialog.Result.OK)
                {
                    return;
                }
                this.Visible = true;
            }

            // Read by the caller after the dialog closes.
            this.RequireSetDeviceManagementIfManaged = true;
        }

        private void ShowVersaWorksRestartMessage()
        {
        }

        /// <summary>
        /// 自動設定文字列
        /// </summary>
        private string AutoSettingString
        {
            get
            {
                return autoSettingString;
            }
            // Builds the auto-setting ModelInfo whose LongModelName is the localized text and
            // hands it to the connection and license pages; the remote page does not receive it.
            set
            {
                autoSettingString = value;
                autoSettingModelInfo = new ModelInfo();
                autoSettingModelInfo.LongModelName = autoSettingString;

                if (connSettingPage != null)
                {
                    connSettingPage.AutoSettingModelInfo = autoSettingModelInfo;
                }
                
                if (licenseSetttingPage != null)
                {
                    licenseSetttingPage.AutoSettingModelInfo = autoSettingModelInfo;
                }
            }
        }

        /// <summary>
        /// [Up]ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upButton_Click(object sender, EventArgs e)
        {
            // Swaps the selected row's Order with the row above, then Sort moves the rows.
            // Example: Orders 0, 1, 2 with the last row selected become 0, 2, 1; Sort places it at
            // index 1 and renumbers all rows 0, 1, 2. The selection moves with the row.
            if (this.HasPrev)
            {
                DeviceListViewItem currentItem = this.CurrentListViewItem as DeviceListViewItem;
                
                if (currentItem != null)
                {
                    DeviceListViewItem beforeItem = 
                        this.deviceListListView.Items[currentItem.Index - 1] as DeviceListViewItem;
                    
                    if (beforeItem != null)
                    {
                        // 即値交換ではソートできないのでOrderプロパティ使用
                        
                        int tmp = beforeItem.Order;
                        beforeItem.Order = currentItem.Order;
                        currentItem.Order = tmp;
                        
                        // ソート
                        this.Sort();

                        // The moved row may now be first or last, so both buttons are
                        // re-evaluated.
                        this.upButton.Enabled = this.HasPrev;
                        this.downButton.Enabled = this.HasNext;
                    }
                }
            }
        }

        /// <summary>
        /// [Down]ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downButton_Click(object sender, EventArgs e)
        {
            // Mirror of upButton_Click, swapping Order with the row below before sorting.
            if (this.HasNext)
            {
                DeviceListViewItem currentItem = this.CurrentListViewItem as DeviceListViewItem;
                
                if (currentItem != null)
                {
                    DeviceListViewItem nextItem = 
                        this.deviceListListView.Items[currentItem.Index + 1] as DeviceListViewItem;
                    
                    if (nextItem != null)
                    {
                        // 即値交換ではソートできないのでOrderプロパティ使用
                        
                        int tmp = nextItem.Order;
                        nextItem.Order = currentItem.Order;
                        currentItem.Order = tmp;
                        
                        // ソート
                        this.Sort();

                        this.upButton.Enabled = this.HasPrev;
                        this.downButton.Enabled = this.HasNext;
                    }
                }
            }
        }
        
        /// <summary>
        /// 表示位置移動可能
        /// </summary>
        private bool HasNext
        {
            // True when a single DeviceListViewItem is selected and is not the last row. Example:
            // 3 rows, selected index 2, so 2 > 2 is false.
            get
            {
                ListViewItem currentItem = this.CurrentListViewItem;
            
                if (currentItem == null)
                {
                    return false;
                }
            
                DeviceListViewItem currentDeviceItem = currentItem as DeviceListViewItem;
                
                if (currentDeviceItem == null)
                {
                    return false;
                }
                
                return (this.deviceListListView.Items.Count - 1) > currentDeviceItem.Index;
            }
        }
        
        /// <summary>
        /// 表示位置移動可能
        /// </summary>
        private bool HasPrev
        {
            // True when a single DeviceListViewItem is selected and its index is above 0.
            get
            {
                ListViewItem currentItem = this.CurrentListViewItem;
            
                if (currentItem == null)
                {
                    return false;
                }
            
                DeviceListViewItem currentDeviceItem = currentItem as DeviceListViewItem;
                
                if (currentDeviceItem == null)
                {
                    return false;
                }
                
                return currentDeviceItem.Index > 0;
            }
        }
        
        /// <summary>
        /// ソート
        /// </summary>
        private void Sort()
        {
            // After the ListView sort, combinedDeviceInfoList is refilled in row order and each
            // row's Order is set to its index, so Orders are always 0 to n-1 afterwards. Rows
            // whose Tag is not a CombinedDeviceInfo, and entries with no row, are left out of the
            // list.
            this.deviceListListView.Sort();

            // デバイス情報リストを更新
            this.combinedDeviceInfoList.Clear();
            
            foreach (ListViewItem item in this.deviceListListView.Items)
            {
                DeviceListViewItem deviceItem = item as DeviceListViewItem;
                
                if (deviceItem != null)
                {
                    deviceItem.Order = deviceItem.Index;
                    
                    CombinedDeviceInfo info = deviceItem.Tag as CombinedDeviceInfo;
                    
                    if (info != null)
                    {
                        this.combinedDeviceInfoList.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// デバイスリストビュー カラム幅変更中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceListListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // A drag that would take any column, including the zero-width first one, below 40
            // pixels is cancelled.
            if (e.NewWidth < minColumnWidth)
            {
                e.Cancel = true;
            }
        }
        
        /// <summary>
        /// デバイスリストビュー カラム幅変更完了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deviceListListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Catches widths below 40 that were not cancelled while changing; the first column is
            // exempt so it can stay at zero. Setting 40 raises this event again, but then the
            // width is no longer below 40 and it stops.
            if (e.ColumnIndex != 0 && this.deviceListListView.Columns[e.ColumnIndex].Width < minColumnWidth)
            {
                this.deviceListListView.Columns[e.ColumnIndex].Width = minColumnWidth;
            }
        }

        /// <summary>
        /// DHFアップロードボタン クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dhfUploadButton_Click(object sender, EventArgs e)
        {
            ExecuteUploadDHF();
        }

        /// <summary>
        /// DHFアップロード可否情報リスト初期化
        /// </summary>
        private void InitializeDhfUploadableFlagList()
        {
            // Each entry is flagged true when a file exists at its device history path; a null
            // list leaves the table empty.
            Dictionary<CombinedDeviceInfo, bool> infoList = this.dhfUploadableFlagList;

            infoList.Clear();
            if (this.combinedDeviceInfoList != null)
            {
                foreach (var info in this.combinedDeviceInfoList)
                {
                    string dhfFilePath = DeviceHistoryManager.MakeDeviceHistoryFilePath(info);
                    infoList[info] = File.Exists(dhfFilePath);
                }
            }
        }

        private void ExecuteUploadDHF()
        {
            // Throws in other editions, where OnLoad hides the upload button.
            if (BranoZaEdition != BranoZaEdition.FieldService)
            {
                throw new InvalidOperationException("DHFアップロードはフィールドサービス版のみの機能です。");
            }
            // With no single selection the button is disabled and nothing is uploaded.
            if (this.CurrentListViewItem == null)
            {
                this.dhfUploadButton.Enabled = false;
                return;
            }
            CombinedDeviceInfo info = this.CurrentListViewItem.Tag as CombinedDeviceInfo;
            if (info == null)
            {
                return;
            }
            // Message is the prompt, a blank line, then one model line and one serial number line;
            // += on the null start gives plain concatenation.
            string confirmMessage = null;
            confirmMessage += ResourceService.GetString("DeviceSettingForm_ConfirmUploadDHF");
            confirmMessage += "\r\n\r\n";
            confirmMessage += String.Format("{0} {1}\r\n", ResourceService.GetString("DeviceSettingForm_StausLabel_ModelName"), (info.ModelInfo != null) ? info.ModelInfo.LongModelName : string.Empty);
            confirmMessage += String.Format("{0} {1}\r\n", ResourceService.GetString("DeviceSettingForm_StatusLabel_SerialNumber"), info.DeviceInfo.SerialNumber);
            if (MessageBox.Show(this, confirmMessage, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.None) != DialogResult.OK)
            {
                return;
            }
            // After a successful upload the flag goes false and the selection handler runs again,
            // which disables the upload button for this entry.
            if (UploadDHFWithDialog(info) == FieldServiceClientResultCode.Success)
            {
                dhfUploadableFlagList[info] = false;
                this.deviceListListView_SelectedIndexChanged(this.deviceListListView, EventArgs.Empty);
            }
        }

        private FieldServiceClientResultCode UploadDHFWithDialog(CombinedDeviceInfo combinedDeviceInfo)
        {
            // Posts the entry's device history to the FieldService URL under the logged-in id,
            // waiting in a TaskWaiter dialog, and shows a message for any outcome other than
            // cancel.
            DeviceSettingForm form = this;
            // Stays UnknownError if the worker never assigns it.
            FieldServiceClientResultCode resultCode = FieldServiceClientResultCode.UnknownError;
            Exception error = null;

            FieldServiceClient client = new FieldServiceClient(combinedDeviceInfo)
            {
                DeviceHistoryManager = this.DeviceHistoryManager,
                ServiceUrl = ServerResource.ManagementServiceFS.ServerUrl,
                ServicemanId = LoginComponent.LoginId,
            };

            // resultCode and error are captured locals the worker writes, and this method reads
            // them right after DoWork returns.
            ParameterizedThreadStart asyncWorker = parameter =>
                {
                    try
                    {
                        client.UploadDHF();
                        resultCode = FieldServiceClientResultCode.Success;
                    }
                    catch (ThreadAbortException)
                    {
                        // Cancel is recorded before the abort continues.
                        resultCode = FieldServiceClientResultCode.Cancel;
                        throw;
                    }
                    catch (FieldServiceClientException ex)
                    {
                        // Keeps the client's result code, and the inner exception when there is
                        // one, for the error message.
                        error = ex;
                        resultCode = ex.ResultCode;
                        if (ex.InnerException != null)
                        {
                            error = ex.InnerException;
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                        resultCode = FieldServiceClientResultCode.UnknownError;
                    }
                };

            TaskWaiter waiter = new TaskWaiter(form)
            {
                Message = ResourceService.GetString("DeviceSettingForm_UpdatingServerInfoMessage"),
                CancelButtonText = ResourceService.GetString("Form_Cancel"),
            };

            waiter.DoWork(asyncWorker, null);

            if (resultCode == FieldServiceClientResultCode.Success)
            {
                string message = ResourceService.GetString("DeviceSettingForm_UploadDHF_Success");
                MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else if (resultCode != FieldServiceClientResultCode.Cancel)
            {
                string message;
                // ServiceClientError messages come from the exception; other codes get a generic
                // message built from the code.
                if (resultCode == FieldServiceClientResultCode.ServiceClientError)
                {
                    message = ServiceModelClientErrorMessages.GetMessage(error);
                }
                else
                {
                    message = ServiceModelClientErrorMessages.FormatUnknownErrorMessage(resultCode);
                }
                MessageBox.Show(this, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return resultCode;
        }

        /// <summary>
        /// Locks the list and tabs only; the buttons stay enabled.
        /// </summary>
        internal void SetEnabledUI(bool enable)
        {
            this.deviceListListView.Enabled = enable;
            this.tabControl1.Enabled = enable;
        }

        internal Form Invoker { get; set; }

        private void licenseUpdateButton_Click(object sender, EventArgs e)
        {
            // List and tabs are locked while the remote query runs on a thread-pool thread.
            SetEnabledUI(false);
            ThreadPool.QueueUserWorkItem(delegate(object state)
            {
                try
                {
                    // Any exception from the query is swallowed, so the UI is always re-enabled
                    // below.
                    if (RemoteComponent.Enabled)
                    {
                        DeviceManagedOperation.QueryAllRemoteInfo(RemoteComponent.RemoteInfoManager, CombinedDeviceInfoList);
                    }
                }
                catch (Exception) { }

                // UI updates go back to the form's thread through Invoke, and only if the window
                // handle still exists; without it the controls stay locked.
                if (IsHandleCreated)
                {
                    this.Invoke((Action)delegate
                    {
                        try
                        {
                            remoteSettingPage.UpdateByCurrentCombinedDeviceInfo();
                        }
                        catch (Exception) { }
                        SetEnabledUI(true);
                    });
                }
            });
        }

        private void deviceExportButton_Click(object sender, EventArgs e)
        {
            // Exports only the single selected entry.
            CombinedDeviceInfo info = (this.CurrentListViewItem == null ? null : this.CurrentListViewItem.Tag as CombinedDeviceInfo);
            if (info != null)
            {
                var dialog = new SaveFileDialog();
                dialog.Title = ResourceService.GetString("DeviceSettingForm_ExportDeviceSettingDlg_Title");
                dialog.DefaultExt = "dif";
                dialog.Filter = ResourceService.GetString("DeviceSettingForm_ExportDeviceSettingDlg_Filter");
                dialog.RestoreDirectory = true;
                dialog.FileName = Utility.DeviceSettingExtensions.GetDefaultExportFilename(info, "DeviceInfo") + ".rdi";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string dhyFilepath = String.Empty;
                    const uint maxDataSize = 0;
                    uint dataSize = 0;

                    // Both calls run, history accumulation first, and export goes on only if both
                    // succeed; dhyFilepath receives the file that CreateDhyFile wrote.
                    bool accumlateResult = DeviceHistoryManager.AccumulateInitialDeviceHistory(info);
                    bool createResult = DeviceHistoryManager.CreateDhyFile(info, maxDataSize, 0, out dhyFilepath, out dataSize);

                    if (accumlateResult && createResult)
                    {
                        var identityList = new List<BranoZa.IdentityModel.Identity>();
                        // The device history file is read whole and then deleted; its bytes travel
                        // as Base64 inside one Identity record along with this machine's
                        // fingerprint and the entry's last valid model, serial and firmware.
                        var dhyBinary = File.ReadAllBytes(dhyFilepath);
                        File.Delete(dhyFilepath);
                        var identity = new BranoZa.IdentityModel.Identity
                        {
                            Creation = DateTime.Now,
                            CpuId = FingerPrint.CpuID,
                            MacAddress = FingerPrint.MacAddress,
                            MachineName = FingerPrint.MachineName,
                            ModelName = info.LastValidDeviceInfo.ModelName,
                            SerialNumber = info.LastValidDeviceInfo.SerialNumber,
                            FirmwareVersion = info.LastValidDeviceInfo.FirmwareVersion,
                            Dhy = Convert.ToBase64String(dhyBinary, 0, dhyBinary.Length, Base64FormattingOptions.None),
                            Function = BranoZa.IdentityModel.FunctionType.VersaworksExport,
                            IsInstalledVersaworks = BranoZa.IdentityModel.Identity.IsInstalledVersaWorks,
                            VersaworksVersion = BranoZa.IdentityModel.Identity.VersaWorksVersion,
                            PublishID = BranoZa.IdentityModel.Identity.GeneratePublishID(),
                            Type = "export"
                        };
                        identityList.Add(identity);
                        // The written file holds an array with this one record.
                        BranoZa.IdentityModel.IdentityFile.Write(dialog.FileName, identityList.ToArray());
                    }
                    else
                    {
                        MessageBox.Show(Core.ResourceService.GetString("DeviceSettingForm_ExportError"), "Welsalio BranoZa", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }


        #region ボタン基底クラス
        /// <summary>
        /// ボタン基底クラス.
        /// </summary>
        private class ButtonEx : Button
        {

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public ButtonEx()
            {
                // At construction Text is still empty, so no tooltip is set yet; the Text setter
                // calls this again once text is assigned.
                SetupToolTip();

                // Enables double-buffered painting for the state image redraws.
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            }

            #region イベント宣言

            /// <summary>
            /// 自身が描かれる直前に発生します
            /// </summary>
            public event PaintEventHandler Paint;

            #endregion イベント宣言

            #region 公開メソッド

            /// <summary>
            /// 画面の描画を行います.
            /// </summary>
            /// <param name="e">描画EventArgs</param>
            protected override void OnPaint(PaintEventArgs e)
            {
                // Clears to the control colour and draws only the state image, centred in the
                // client rectangle shrunk by one pixel. Example: 23x23 button with a 16x16 image,
                // rect 22x22, image drawn at (3, 3); rect.X is 0 here, so adding it twice changes
                // nothing.
                Rectangle rect = ClientRectangle;
                rect.Width--;
                rect.Height--;

                e.Graphics.Clear(SystemColors.Control);

                // Image is this class's state-dependent property; a null state image draws
                // nothing.
                if (Image != null)
                {
                    int imageX = rect.X + (rect.Width - Image.Width) / 2;
                    int imageY = rect.Y + (rect.Height - Image.Height) / 2;

                    Point imagePosition = new Point(rect.X + imageX, rect.Y + imageY);

                    e.Graphics.DrawImageUnscaled(Image, imagePosition);
                }

                // base.OnPaint is not called, so subscribers are reached only through this class's
                // own Paint event, raised after the image is drawn.
                if (Paint != null)
                {
                    Paint.Invoke(this, e);
                }
            }

            #endregion 公開メソッド

            #region ユーティリティメソッド

            /// <summary>
            /// 背景色の描画を行います.
            /// </summary>
            /// <param name="g">描画Graphicsオブジェクト</param>
            /// <param name="rectangle">背景を描く矩形</param>
            private void DrawBackground(Graphics g, Rectangle rectangle)
            {
                // Insets by one pixel, draws with anti-aliasing and restores the caller's
                // SmoothingMode at the end; it paints only when the button is enabled and hovered,
                // with the pressed colours while a mouse button is down.
                Rectangle rect = rectangle;
                rect.Inflate(-1, -1);

                SmoothingMode mode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                if (Enabled)
                {
                    if (MouseIsOver)
                    {
                        GraphicsPath borderPath = CreateBorderPath(rect, 1.2f);
                        if (MouseIsDown)
                        {
                            using (Brush backBrush = new LinearGradientBrush(
                                rect,
                                Color.FromArgb(220, 218, 209),
                                Color.FromArgb(235, 234, 229),
                                LinearGradientMode.Vertical))
                            using (Pen borderPen = new Pen(Color.FromArgb(157, 157, 146)))
                            {
                                g.FillPath(backBrush, borderPath);
                                g.DrawPath(borderPen, borderPath);
                            }
                        }
                        else
                        {
                            using (Brush backBrush = new LinearGradientBrush(
                               rect,
                               Color.FromArgb(254, 254, 253),
                               Color.FromArgb(228, 225, 214),
                               LinearGradientMode.Vertical))
                            using (Pen borderPen = new Pen(Color.FromArgb(206, 206, 195)))
                            {
                                g.FillPath(backBrush, borderPath);
                                g.DrawPath(borderPen, borderPath);
                            }
                        }
                    }
                }

                g.SmoothingMode = mode;
            }

            /// <summary>
            /// 枠線のパスを生成します.
            /// </summary>
            /// <param name="rect">矩形</param>
            /// <param name="cut">切り落とす領域差分</param>
            /// <returns>枠線パス</returns>
            private GraphicsPath CreateBorderPath(Rectangle rect, float cut)
            {
                // Shrinks by one pixel, then traces an octagon whose corners are cut by cut
                // pixels. Example: rect (0, 0, 20, 20) with cut 1.2 gives a top edge from 1.2 to
                // 17.8 and a right edge at 19.
                rect.Width--;
                rect.Height--;

                GraphicsPath path = new GraphicsPath();
                path.AddLine(rect.Left + cut, rect.Top, rect.Right - cut, rect.Top);
                path.AddLine(rect.Right - cut, rect.Top, rect.Right, rect.Top + cut);
                path.AddLine(rect.Right, rect.Top + cut, rect.Right, rect.Bottom - cut);
                path.AddLine(rect.Right, rect.Bottom - cut, rect.Right - cut, rect.Bottom);
                path.AddLine(rect.Right - cut, rect.Bottom, rect.Left + cut, rect.Bottom);
                path.AddLine(rect.Left + cut, rect.Bottom, rect.Left, rect.Bottom - cut);
                path.AddLine(rect.Left, rect.Bottom - cut, rect.Left, rect.Top + cut);
                path.AddLine(rect.Left, rect.Top + cut, rect.Left + cut, rect.Top);
                return path;
            }

            /// <summary>
            /// Repaints on leave and on every move so the state image is chosen again from the
            /// cursor position.
            /// </summary>
            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);

                Invalidate();
            }

            protected override void OnMouseMove(MouseEventArgs mevent)
            {
                base.OnMouseMove(mevent);

                Invalidate();
            }

            /// <summary>
            /// Shared by every ButtonEx and created on first use.
            /// </summary>
            private static ToolTip toolTip = null;

            private void SetupToolTip()
            {
                if (toolTip == null)
                {
                    toolTip = new ToolTip();

                    // Setting AutomaticDelay also resets the other delays, so the two 500 ms
                    // settings must come after it.
                    toolTip.AutomaticDelay = 5000;
                    toolTip.InitialDelay = 500;
                    toolTip.ReshowDelay = 500;
                    toolTip.ShowAlways = true;
                }

                // Empty text leaves any earlier tooltip for this button unchanged.
                if (!String.IsNullOrEmpty(Text))
                {
                    toolTip.SetToolTip(this, Text);
                }
            }

            private static readonly Pen focusedOutlinePen = new Pen(Color.FromArgb(0, 60, 116));
            private static readonly Color focusedOutlineColor1 = Color.FromArgb(206, 231, 255);
            private static readonly Color focusedOutlineColor2 = Color.FromArgb(105, 130, 238);
            #endregion

            public override string Text
            {
                get
                {
                    return base.Text;
                }
                set
                {
                    base.Text = value;
                    SetupToolTip();
                }
            }

            private Image enabledImage;
            public Image EnabledImage
            {
                get { return enabledImage; }
                set { enabledImage = value; }
            }

            private Image diabledImage;
            public Image DiabledImage
            {
                get { return diabledImage; }
                set { diabledImage = value; }
            }

            private Image pressedImage;
            public Image PressedImage
            {
                get { return pressedImage; }
                set { pressedImage = value; }
            }

            private Image selectedImage;
            public Image SelectedImage
            {
                get { return selectedImage; }
                set { selectedImage = value; }
            }

            

            /// <summary>
            /// Hides Button.Image: the setter ignores values, so the designer's Image = null has no
            /// effect. The getter returns the disabled image when disabled, the enabled image when
            /// not hovered, the pressed image when hovered with a mouse button down, and the
            /// selected image otherwise.
            /// </summary>
            public new Image Image
            {
                get
                {
                    if (Enabled)
                    {
                        if(MouseIsOver)
                        {
                            if(MouseIsDown)
                            {
                                return pressedImage;
                            }
                            else
                            {
                                return selectedImage;
                            }
                        }
                        else
                        {
                            return enabledImage;
                        }
                    }
                    else
                    {
                        return diabledImage;
                    }
                }
                set { }
            }

            /// <summary>
            /// Hover uses the button's bounds shrunk by 2 pixels per side, mapped to screen
            /// coordinates. Example: a 23x23 button at (399, 13) counts as hovered only inside the
            /// 19x19 area starting at (401, 15).
            /// </summary>
            bool MouseIsOver
            {
                get
                {
                    if (Parent == null)
                    {
                        return false;
                    }
                    Rectangle bounds = Bounds;
                    bounds.Inflate(-2, -2);
                    return Parent.RectangleToScreen(bounds).Contains(Control.MousePosition);
                }
            }
            /// <summary>
            /// True while any mouse button is down anywhere, not only over this button.
            /// </summary>
            bool MouseIsDown
            {
                get
                {
                    return Control.MouseButtons != MouseButtons.None;
                }
            }
        }
        #endregion
        #region デバイスリストビュアイテムクラス
        /// <summary>
        /// デバイスリストビュにアイテム追加
        /// </summary>
        private class DeviceListViewItem : ListViewItem
        {
            /// <summary>
            /// Starts at int.MaxValue so rows not yet numbered by Sort sort after numbered ones.
            /// </summary>
            private int order = int.MaxValue;

            public DeviceListViewItem(string text)
                : base(text)
            { }

            public int Order
            {
                get { return this.order; }
                set { this.order = value; }
            }
        }
        #endregion

     
        /// <summary>
        /// Static, so every form instance shares it, and each constructor sets its size again.
        /// </summary>
        private static readonly ImageList imageList = new ImageList();


        private class DeviceListViewSorter : IComparer
        {
            public DeviceListViewSorter()
            {
            }

            public int Compare(Object o1, Object o2)
            {
                DeviceListViewItem firstItem  = o1 as DeviceListViewItem;
                DeviceListViewItem secondItem = o2 as DeviceListViewItem;

                // Subtraction cannot overflow because Orders are 0 to n-1 or int.MaxValue.
                // Example: int.MaxValue - 2 is positive, so the new row goes after Order 2; two
                // unnumbered rows compare as 0.
                return firstItem.Order - secondItem.Order;
            }
        }

        
#region 待ち受けダイアログ

        /// <summary>
        /// Modal waiting box kept as a single static instance; it opens fully transparent and
        /// becomes visible only if still open after the 500 ms timer.
        /// </summary>
        private class WattingMessageBox : Form
        {
            private string message = string.Empty;
            private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

            private static WattingMessageBox instance;

            /// <summary>
            /// 待ち受けダイアログ
            /// </summary>
            /// <param name="message">メッセージ</param>
            public static void Show(string message)
            {
                // After Hide clears instance, the next Show makes a new box.
                if (instance == null)
                {
                    instance = new WattingMessageBox();
                }

                instance.message = message;
                instance.timer.Start();
                // ShowDialog blocks the calling thread until Close runs.
                instance.ShowDialog();
            }

            /// <summary>
            /// 表示中
            /// </summary>
            public static bool IsShow
            {
                get { return (instance != null && instance.Visible); }
            }

            /// <summary>
            /// 非表示
            /// </summary>
            public static void Hide()
            {
                if (instance != null)
                {
                    instance.Close();
                }
                // Close runs before instance is cleared, so Close can still reach the timer
                // through instance.
                instance = null;
            }

            /// <summary>
            /// クローズ
            /// </summary>
            public new void Close()
            {
                // Hide may run on another thread; the call is marshalled to the form's thread
                // before closing.
                if (this.InvokeRequired)
                {
                    Delegate method = new Action(Close);
                    this.Invoke(method);
                    return;
                }

                instance.timer.Stop();
                base.Close();
            }

            private WattingMessageBox()
            {
                this.ControlBox = false;
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.ClientSize = this.DefaultSize;
                this.StartPosition = FormStartPosition.CenterParent;
                this.Opacity = 0.0;

                this.timer.Interval = 500;
                this.timer.Tick += new EventHandler(timer_Tick);
            }

            void timer_Tick(object sender, EventArgs e)
            {
                // Opacity values above 1.0 are clamped, so this makes the box fully opaque;
                // stopping the timer keeps it from firing again.
                this.Opacity = 10.0;
                this.timer.Stop();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // Lines are split only to measure the widest one; the whole message, blank lines
                // included, is drawn below.
                string[] lines = this.message.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                float maxWidth = 0f;

                foreach (string line in lines)
                {
                    SizeF lineSize = e.Graphics.MeasureString(line, this.Font);
                    maxWidth = Math.Max(maxWidth, lineSize.Width);
                }

                int x = (int)((this.ClientRectangle.Width - maxWidth) / 2.0f + 0.5f);
                Rectangle rect = new Rectangle(
                    this.ClientRectangle.X + x, 
                    this.ClientRectangle.Y, 
                    this.ClientRectangle.Width - x, 
                    this.ClientRectangle.Height);
                using (StringFormat sf = new StringFormat())
                {
                    sf.LineAlignment = StringAlignment.Center;

                    e.Graphics.DrawString(this.message, this.Font, SystemBrushes.ControlText, rect, sf);
                }
            }

            protected override Size DefaultSize
            {
                get
                {
                    // Also sets the client size in the constructor, so the box is 290 by 70.
                    return new Size(290, 70);
                }
            }
        }
#endregion
    }
}
