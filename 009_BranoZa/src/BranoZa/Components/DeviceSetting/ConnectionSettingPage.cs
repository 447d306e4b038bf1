/*
 * A WinForms settings page that edits one device's connection: its nickname, its model and its
 * transport (a TCP/IP address, a USB printer or a remote device). The owner sets FirmwareInfoList
 * and AutoSettingModelInfo to fill the model combo box, then sets CurrentCombinedDeviceInfo, whose
 * setter calls SetValue to copy that object into the controls. From then on, control events write
 * each edit back into the same object and raise OnDeviceInfoValueChanged. The verify button reads
 * the device status over the chosen transport, matches its model and firmware version against
 * firmwareInfoList, updates the object and raises DeviceVerified. JudgeCombinedDeviceInfo checks
 * the nickname and IP against CombinedDeviceInfoList, and a dongle check in the constructor
 * decides whether the model combo can ever be enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using BranoZa.Components.Core;
using Jaltavel.Device;
using BranoZa.Components.DeviceSetting.Utility;
namespace BranoZa.Components.DeviceSetting
{
	/// <summary>
	/// Holds the device being edited in currentCombinedDeviceInfo, and compares it with the other
	/// entries of CombinedDeviceInfoList for duplicate nicknames and IP addresses.
	/// </summary>
	public class ConnectionSettingPage : SettingPage
	{
		/// <summary>
		/// OID string passed to SnmpPortInfo by CreateSnmpDefaultSetting; the resulting port is
		/// what Ethernet verification queries.
		/// </summary>
		private const string DEFAULT_OID = "1, 3, 6, 1, 4, 1, 1229, 2, 2, 2, 1, 24, 1";
		/// <summary>
		/// Built once in the constructor; verifyButton_Click uses it as the Summary service for
		/// every Ethernet check, without consulting the firmware lists.
		/// </summary>
		private ServicePortInfo snmpDefaultSetting;
		/// <summary>
		/// Set once from CheckDongle in the constructor; when false, the EnabledEditableUI setter
		/// keeps the model combo disabled whatever value it is given.
		/// </summary>
		private bool hasDongle;
		/// <summary>
		/// Written by the worker thread in QueryRemoteInfoThreadEntry and read on the UI thread in
		/// verifyButton_Click after StartQueryRemoteInfo returns.
		/// </summary>
		private bool queryRemoteInfoResult;
		/// <summary>
		/// Set to true only when the worker thread is aborted, so a false queryRemoteInfoResult
		/// with this flag false means the query itself failed.
		/// </summary>
		private bool queryRemoteInfoCancel;

		public ConnectionSettingPage()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
			// errorIconInc is a static field, so it is initialized before this constructor runs,
			// even though it is declared at the end of the class.
			Icon ic = new Icon( new System.IO.MemoryStream( Convert.FromBase64String(errorIconInc)));
			errorProvider.Icon = ic;

			
			// Must run before any verify, because the Ethernet path reads snmpDefaultSetting
			// without a null fallback.
			CreateSnmpDefaultSetting();

			// Must come before EnabledEditableUI is assigned, because that setter reads hasDongle
			// to decide the model combo's state.
			this.hasDongle = CheckDongle();

			// EnableEditUIを初期化しておく
			EnabledEditableUI = false;

			// LostFocus is wired here rather than in InitializeComponent; this is where the
			// nickname gets trimmed.
			this.nickNameTextBox.LostFocus += new EventHandler(this.nickNameTextBox_LostFocus);

			// リモートデバイス関連は非表示
			this.remoteDeviceRadioButton.Visible = false;
			// Hidden controls keep their handlers, so SetValue can still check
			// remoteDeviceRadioButton for a device whose type is Remote.
			this.enabledRemoteAccessCheckBox.Visible = false;
		}
		
		/// <summary>
		/// Labels get their texts from ResourceService keys; the two remote controls get fixed
		/// texts instead, since they are hidden.
		/// </summary>
		public override void Localize()
		{
			base.Localize();

			this.nickNameLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_NickName");
			this.modelNameLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_ModelName");
			this.portLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_Port");
			this.tcpipRadioButton.Text = ResourceService.GetString("DeviceSettingForm_RadioButton_TcpIP");
			this.ipAddressLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_IP");
			this.usbRadioButton.Text = ResourceService.GetString("DeviceSettingForm_RadioButton_USB");
			this.usbPortLabel.Text = ResourceService.GetString("DeviceSettingForm_Label_UsbPort");
			this.verifyButton.Text = ResourceService.GetString("DeviceSettingForm_Button_Verify");
			this.modelNameStatusLabel.Text = ResourceService.GetString("DeviceSettingForm_StausLabel_ModelName");
			this.firmwareVersionStatusLabel.Text = ResourceService.GetString("DeviceSettingForm_StatusLabel_FirmwareVersion" );
			this.serialNumberStatusLabel.Text = ResourceService.GetString("DeviceSettingForm_StatusLabel_SerialNumber");
			this.statusStatusLabel.Text = ResourceService.GetString("DeviceSettingForm_StatusLabel_Status");

			this.remoteDeviceRadioButton.Text = "リモートデバイス(&R)";
			this.enabledRemoteAccessCheckBox.Text = "このデバイスに対して、リモートアクセスを許可する(&A)";
		}
		
		protected override void OnLoad(EventArgs e)
		{
			// The base class runs first, then the USB list is rebuilt on every load from the
			// printers present at that moment.
			base.OnLoad(e);
			
			// USBコンボボックスを生成。
			this.usbComboBox.Items.Clear();
			// CreateUsbComboItems looks drivers up in firmwareInfoList, so the list only reflects
			// firmware set through FirmwareInfoList before the page loads.
			this.usbComboBox.Items.AddRange(CreateUsbComboItems());
		}
		
		#region BranoZa.Components.DeviceSetting 内部

		/// <summary>
		/// Raised only at the end of a verify that obtained a status; the device info is passed in
		/// the event arguments.
		/// </summary>
		internal event EventHandler<SettingPageEventArgs> DeviceVerified;
		protected void OnDeviceVerified(CombinedDeviceInfo combinedDeviceInfo)
		{
			if(this.DeviceVerified != null) {
				this.DeviceVerified(this, new SettingPageEventArgs(combinedDeviceInfo));	
			}
		}
		#endregion BranoZa.Components.DeviceSetting 内部
		
		#region BranoZa.Components.DeviceSetting 外部
		
		/// <summary>
		/// Checks run in a fixed order and the first failure sets errorMessage; for example a
		/// nickname of "  " fails the empty check before the character check is reached. Note that
		/// the auto-setting exemption looks at the combo's current selection, not at
		/// info.ModelInfo.
		/// </summary>
		public override bool JudgeCombinedDeviceInfo(CombinedDeviceInfo info, out string errorMessage)						
		{
			bool isAutoSettingSelected = (this.modelNameComboBox.SelectedItem == this.autoSettingComboItem);
			string newNickName = info.NickName;
			if (isAutoSettingSelected) {
				// 自動設定の場合は無条件でOK
				errorMessage = string.Empty;
				return true;
			}

			// 入力がない場合はNG
			if (IsNameEmpty(newNickName)){
				errorMessage = ResourceService.GetString("DeviceSettingForm_ConnectionPage_NickNameEmpty");
				return false;
			}

			// 無効な文字が入力されている場合はNG
			char invalidChar;
			// The offending character is substituted as {0} into the localized format string.
			if (!IsNameValid(newNickName, out invalidChar)) {
				string formatString = ResourceService.GetString("DeviceSettingForm_ConnectionPage_NickNameInvalid");
				errorMessage = string.Format(formatString, invalidChar);
				return false;
			}
			
			// 同じ名前が存在する場合はNG
			if ( ContainNickName( newNickName, info ) ) {
				errorMessage = ResourceService.GetString( "DeviceSettingForm_ConnectionPage_NickNameExists" );
				return false;
			}

			// IP接続で同じIPアドレスが存在する場合はNG
			if( this.IsSameIpDeviceExists( info ) ) {
				errorMessage = ResourceService.GetString( "DeviceSettingForm_SameIpDeviceExists" );
				return false;
			}
			
			// チェックを通過
			errorMessage = string.Empty;
			return true;
		}
			
		#endregion BranoZa.Components.DeviceSetting 外部

		#region Helper
		
		/// <summary>
		/// Returns the first FirmwareInfo whose ModelInfoList holds a model with an equal
		/// MibModelName, or null when the list is unset or nothing matches.
		/// </summary>
		private FirmwareInfo FindFirmwareInfo(string modelName)
		{
			if (this.firmwareInfoList == null) {
				return null;
			}
			foreach (FirmwareInfo firmwareInfo in this.firmwareInfoList) {
				foreach (ModelInfo modelInfo in firmwareInfo.ModelInfoList) {
					if (modelInfo != null && modelInfo.MibModelName == modelName) {
						return firmwareInfo;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Called by both the FirmwareInfoList and AutoSettingModelInfo setters, so the combo is
		/// correct whichever one is set last. It adds one item per ModelInfo of each FirmwareInfo,
		/// then appends the auto item and selects it.
		/// </summary>
		private void InitilizeFirmwareInfoCombobox()
		{
			this.modelNameComboBox.Items.Clear();
			this.modelNameComboBox.BeginUpdate();
			if (this.firmwareInfoList != null) {
				foreach (FirmwareInfo info in this.firmwareInfoList) {
					foreach (ModelInfo modelInfo in info.ModelInfoList) {
						ComboboxItem cbi = new ComboboxItem(modelInfo, info);
						this.modelNameComboBox.Items.Add(cbi);
					}
				}
			}
			if ( autoSettingComboItem != null ) {
				int index = this.modelNameComboBox.Items.Add(this.autoSettingComboItem);
				// Setting SelectedIndex raises modelNameComboBox_SelectedIndexChanged, which may
				// rename and re-model currentCombinedDeviceInfo if one is already set.
				this.modelNameComboBox.SelectedIndex = index;
			}
			this.modelNameComboBox.EndUpdate();
		}

		/// <summary>
		/// With no device, it blanks and disables the editors; otherwise it copies the device into
		/// the controls. DeviceInfoValueChanged is raised in both cases, with null in the first.
		/// </summary>
		private void SetValue()
		{
			// load
			if ( currentCombinedDeviceInfo == null) {
				this.nickNameTextBox.Text = String.Empty;
				this.SetIpAddress("");
				this.usbComboBox.SelectedIndex = -1;
				this.modelNameComboBox.SelectedIndex = -1;
				EnabledEditableUI = false;
				this.enabledRemoteAccessCheckBox.Enabled = false;
			}
			else {
				string newNickName = currentCombinedDeviceInfo.NickName;
				if (String.IsNullOrEmpty(newNickName)) {
					// An empty nickname is replaced by a generated one and written back into the
					// device, so the page and the object agree.
					newNickName = CreateNickName(currentCombinedDeviceInfo.ModelInfo);
					currentCombinedDeviceInfo.NickName = newNickName;
				}
				this.nickNameTextBox.Text = newNickName;

				if (currentCombinedDeviceInfo.ModelInfo != null) {
					foreach (ComboboxItem cbi in this.modelNameComboBox.Items) {
						// A model item matches only when both MibModelName and LongModelName are
						// equal; the first matching item is selected.
						if (cbi != null
							&& cbi.ModelInfo.MibModelName == currentCombinedDeviceInfo.ModelInfo.MibModelName
							&& cbi.ModelInfo.LongModelName == currentCombinedDeviceInfo.ModelInfo.LongModelName) {
							modelNameComboBox.SelectedItem = cbi;
						
							break;
						}
					}
				}

				// Checking a radio fires its CheckedChanged handler, which writes the same type
				// back into DeviceInfo and ConnectionSetting.
				if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet ) {
					this.tcpipRadioButton.Checked = true;
				}
				else if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Usb ) {
					this.usbRadioButton.Checked = true;
				}
				else if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Remote ) {
					this.remoteDeviceRadioButton.Checked = true;
				}
				else {
					this.SetIpAddress("");
					this.usbComboBox.SelectedItem = string.Empty;
				}
				// The IP text is set after the radio, so IpAddressTextChanged sees the final type
				// and stores the address only for Ethernet devices.
				this.SetIpAddress(this.currentCombinedDeviceInfo.DeviceInfo.IpAddress.ToString());
				this.usbComboBox.SelectObject(this.currentCombinedDeviceInfo.DeviceInfo.UsbPortName);

				this.modelValueLabel.Text = string.Empty;
				this.firmwareVersionValueLabel.Text = string.Empty;
				this.serialNumberValueLabel.Text = string.Empty;
				this.statusTextValueLabel.Text = string.Empty;
				
				// Runs after the radio has been chosen, because EnabledTcpOrUSBRadioOrRemote
				// enables the IP boxes or the USB combo according to which radio is checked.
				EnabledEditableUI = true;

				this.ipAddressTextBox1.Select();
				this.ipAddressTextBox1.Focus();

				this.enabledRemoteAccessCheckBox.Enabled = true;
				if ( currentCombinedDeviceInfo.DeviceInfo != null ) {
					this.enabledRemoteAccessCheckBox.Checked = currentCombinedDeviceInfo.DeviceInfo.IsEnabledRemoteAccess;
				}

			}
			this.OnDeviceInfoValueChanged(new SettingPageEventArgs(currentCombinedDeviceInfo));
		}

		private void SetIpAddress(string ipAddress)
		{
			if (ipAddress == "") {
				this.ipAddressTextBox1.Text = "";
				this.ipAddressTextBox2.Text = "";
				this.ipAddressTextBox3.Text = "";
				this.ipAddressTextBox4.Text = "";
				return;
			}

			string[] strs = ipAddress.Split('.');

			// Each assignment fires TextChanged; a three-digit part such as "192" also moves the
			// focus on to the next box.
			this.ipAddressTextBox1.Text = strs[0];
			this.ipAddressTextBox2.Text = strs[1];
			this.ipAddressTextBox3.Text = strs[2];
			this.ipAddressTextBox4.Text = strs[3];
		}

		/// <summary>
		/// Returns the dotted form only when all four boxes parse as integers, otherwise an empty
		/// string. Values are re-formatted, so "010" becomes "10". There is no range check here;
		/// the caller's IPAddress.TryParse decides.
		/// </summary>
		private string GetIpAddress()
		{
			int ip1, ip2, ip3, ip4;
			if ( int.TryParse( this.ipAddressTextBox1.Text, out ip1 ) &&
				 int.TryParse( this.ipAddressTextBox2.Text, out ip2 ) &&
				 int.TryParse( this.ipAddressTextBox3.Text, out ip3 ) &&
				 int.TryParse( this.ipAddressTextBox4.Text, out ip4 ) ) {
				
				return string.Format( "{0}.{1}.{2}.{3}", ip1, ip2, ip3, ip4 );
			}
			else {
				return string.Empty;
			}

		}

		private void SetIpAddressTextBoxesEnable(bool enable)
		{
			this.ipAddressTextBox1.Enabled = enable;
			this.ipAddressTextBox2.Enabled = enable;
			this.ipAddressTextBox3.Enabled = enable;
			this.ipAddressTextBox4.Enabled = enable;
		}

		/// <summary>
		/// Resets the page to an unverified TCP/IP entry whose address is IPAddress.Any, which
		/// shows as 0.0.0.0.
		/// </summary>
		public void Clear()
		{
			this.nickNameTextBox.Text = String.Empty;
			this.SetIpAddress(IPAddress.Any.ToString());
			this.usbComboBox.SelectedItem = string.Empty;
			this.tcpipRadioButton.Checked = true;
			this.modelValueLabel.Text = String.Empty;
			this.firmwareVersionValueLabel.Text = String.Empty;
			this.serialNumberValueLabel.Text = String.Empty;
			this.statusTextValueLabel.Text = String.Empty;

			this.enabledRemoteAccessCheckBox.Checked = false;
		}
		#endregion Helper

		#region Event

		/// <summary>
		/// Clears any nickname error, then acts only when a device is loaded and the selected item
		/// carries a different ModelInfo reference than the device holds.
		/// </summary>
		private void modelNameComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.errorProvider.SetError(this.nickNameTextBox, String.Empty);	//後片付け

			if (this.currentCombinedDeviceInfo != null) {
				ComboboxItem createdNew = this.modelNameComboBox.SelectedItem as ComboboxItem;
				if (this.currentCombinedDeviceInfo.ModelInfo != createdNew.ModelInfo) {		//モデル名が変わったとき
					string nickName = this.currentCombinedDeviceInfo.NickName;
					nickName.Trim();
					// The name is regenerated when it is empty or starts with the new model's
					// MibModelName; for example "XR#2" becomes a fresh name when the model XR is
					// chosen.
					if (string.IsNullOrEmpty(nickName) || this.IsDefaultNickName(nickName, createdNew.ModelInfo)) {
						nickName = this.CreateNickName(createdNew.ModelInfo);
					}
					this.nickNameTextBox.Text = nickName;
					
					// Model, firmware and nickname are all written back before one change event is
					// raised.
					this.currentCombinedDeviceInfo.NickName = nickName;	// ※フォーカスは移動しないので終了処理では補填しない
					this.currentCombinedDeviceInfo.ModelInfo = createdNew.ModelInfo;
					this.currentCombinedDeviceInfo.FirmwareInfo = createdNew.FirmwareInfo;
					this.OnDeviceInfoValueChanged(new SettingPageEventArgs(this.currentCombinedDeviceInfo));
				}
			}
		}
		
		/// <summary>
		/// Tries the bare MibModelName first, then "Name#2", "Name#3" and so on until
		/// ContainNickName finds no other device using it; if "XR" and "XR#2" are taken the result
		/// is "XR#3". A null model or the auto-setting model gives an empty name.
		/// </summary>
		private string CreateNickName(ModelInfo info)
		{
			if (info == null) {
				return string.Empty;
			}

			// 自動設定が選択されていたらNickNMameは生成しない
			if (info == autoSettingComboItem.ModelInfo) {
				return string.Empty;
			}

			int loop = 2;
			string result = info.MibModelName;
			while ( loop < int.MaxValue ) {
				if ( !ContainNickName( result, this.currentCombinedDeviceInfo ) ) {
					break;
				}
				result = string.Format( "{0}#{1}", info.MibModelName, loop );
				loop++;
			}
			return result;
		}

		/// <summary>
		/// Exact, case-sensitive match against every listed device except exceptCombinedDeviceInfo;
		/// null or empty names never count as duplicates.
		/// </summary>
		private bool ContainNickName(string nickName, CombinedDeviceInfo exceptCombinedDeviceInfo)
		{
			if (String.IsNullOrEmpty(nickName)) {
				return false;
			}

			foreach (CombinedDeviceInfo combinedDeviceInfo in this.CombinedDeviceInfoList) {
				// Devices still on the auto-setting model are skipped, because their nicknames are
				// empty while auto setting runs.
				if (combinedDeviceInfo != exceptCombinedDeviceInfo
					&& combinedDeviceInfo.ModelInfo != autoSettingComboItem.ModelInfo		// 自動設定実行中はニックネームは空
					&& combinedDeviceInfo.NickName == nickName) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// ニックネームが空であるかを判定する。
		/// </summary>
		/// <param name="name">空白判定対象文字列</param>
		/// <returns>空白であるか否か</returns>
		private bool IsNameEmpty(string name)
		{
			// A name made only of whitespace counts as empty, as " " trims to "".
			if (name.Trim() == String.Empty) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// ニックネームに使用できない文字が使用されていないかを判定する。
		/// </summary>
		/// <param name="name">使用可否判定対象</param>
		/// <param name="invalidChar">使用不可文字</param>
		/// <returns>使用可否判定結果</returns>
		/// <remarks>
		/// この関数を呼び出すメソッド側で、以下の文字列の存在チェックをスキップしているため
		/// この関数で追加の判定が必要な文字になった時は、この関数を直接呼び出すメソッド側でも対応が必要。
		/// ファイル名、フォルダ名として使用できない文字
		/// </remarks>
		private bool IsNameValid(string name, out char invalidChar)
		{
			invalidChar = '\0';

			// The three explicit characters are tested before Path.GetInvalidPathChars, and the
			// first hit is reported; for "a/b?" the result is '/'.
			if (name.Contains('\\')) {
				invalidChar = '\\';
				return false;
			}
			if (name.Contains('/')) {
				invalidChar = '/';
				return false;
			}
			if (name.Contains('?')) {
				invalidChar = '?';
				return false;
			}
			foreach (char ch in Path.GetInvalidPathChars()) {
				if (name.Contains(ch)) {
					invalidChar = ch;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// True when the nickname begins with the model's MibModelName; for example "XR#2" for
		/// model "XR". A null model or an empty MibModelName gives false.
		/// </summary>
		private bool IsDefaultNickName(string nickName, ModelInfo modelInfo)
		{
			if ( modelInfo != null && !string.IsNullOrEmpty(modelInfo.MibModelName) && nickName.IndexOf(modelInfo.MibModelName) == 0) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Trims the text and stores it. Writing the trimmed text back also raises TextChanged,
		/// which stores the same value again.
		/// </summary>
		private void nickNameTextBox_LostFocus(object sender, EventArgs e)
		{
			if (this.currentCombinedDeviceInfo == null) {
				return;
			}

			string newNickName = this.nickNameTextBox.Text;
			newNickName = newNickName.Trim();
			this.nickNameTextBox.Text = newNickName;

			this.currentCombinedDeviceInfo.NickName = newNickName;
			this.OnDeviceInfoValueChanged(new SettingPageEventArgs(this.currentCombinedDeviceInfo));
		}

		/// <summary>
		/// Stores the untrimmed text into the device on every keystroke and raises the change
		/// event; trimming waits for LostFocus.
		/// </summary>
		private void nickNameTextBox_TextChanged(object sender, EventArgs e)
		{
			if (this.currentCombinedDeviceInfo != null) {
				string result = this.nickNameTextBox.Text;
				this.nickNameTextBox.Text = result;

				this.currentCombinedDeviceInfo.NickName = result;
				this.OnDeviceInfoValueChanged(new SettingPageEventArgs(this.currentCombinedDeviceInfo));
			}
		}

		private void nickNameTextBox_Validating(object sender, CancelEventArgs e)
		{
			// NOTE:Validatingイベントでは値を補正できない。コンボボックスの選択移動もキャラセルしてしまう。
			//      補正処理はFocusオフ時に行うので、ここでは何もしない。
			return;
		}

		/// <summary>
		/// Radio CheckedChanged events fire for both the newly checked and the unchecked button, so
		/// each handler only sets the state it owns. When unchecked, this one only disables the IP
		/// boxes and leaves the USB combo to its own handler.
		/// </summary>
		private void tcpipRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( tcpipRadioButton.Checked ) {
				// IP Address有効
				this.SetIpAddressTextBoxesEnable( true );
				// USBコンボボックス無効
				usbComboBox.Enabled = false;

				if ( this.currentCombinedDeviceInfo != null ) {
				    // Both VerifyingDeviceType and ConnectionSetting.Type are updated, since
				    // verification reads the first and the status query receives
				    // ConnectionSetting.
				    this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType = VerifyingDeviceType.Ethernet;
					this.currentCombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type = ConnectionType.Ethernet;
					this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
				}
			}
			else {
				// IP Address無効
				this.SetIpAddressTextBoxesEnable( false );
				// USBコンボボックス変化なし
			}
		}

		private void usbRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( usbRadioButton.Checked ) {
				// IP Address無効
				this.SetIpAddressTextBoxesEnable( false );
				// USBコンボボックス有効
				usbComboBox.Enabled = true;

				if ( this.currentCombinedDeviceInfo != null ) {
				    this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType = VerifyingDeviceType.Usb;
					this.currentCombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type = ConnectionType.Usb;
					this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
				}
			}
			else {
				// IP AddressはTCP/IP選択時のみ有効
				this.SetIpAddressTextBoxesEnable( this.tcpipRadioButton.Checked );
				// USBコンボボックス無効
				usbComboBox.Enabled = false;
			}
		}

		/// <summary>
		/// There is no unchecked branch; the handler of whichever radio becomes checked sets the IP
		/// and USB controls.
		/// </summary>
		private void remoteDeviceRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( remoteDeviceRadioButton.Checked ) {
				// IP Address無効
				this.SetIpAddressTextBoxesEnable( false );
				// USBコンボボックス無効
				usbComboBox.Enabled = false;

				if ( this.currentCombinedDeviceInfo != null ) {
				    this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType = VerifyingDeviceType.Remote;
					this.currentCombinedDeviceInfo.DeviceInfo.ConnectionSetting.Type = ConnectionType.Remote;
					this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
				}
			}
		}

		private void ipAddressTextBox1_TextChanged(object sender, EventArgs e)
		{
			IpAddressTextChanged();
			// MaxLength is 3, so three characters mean the part is complete and the focus moves to
			// the next box.
			if ( this.ipAddressTextBox1.Text.Length == 3 ) {
				this.ipAddressTextBox2.Focus();
			}
		}

		private void ipAddressTextBox2_TextChanged(object sender, EventArgs e)
		{
			IpAddressTextChanged();
			if ( this.ipAddressTextBox2.Text.Length == 3 ) {
				this.ipAddressTextBox3.Focus();
			}
		}

		private void ipAddressTextBox3_TextChanged(object sender, EventArgs e)
		{
			IpAddressTextChanged();
			if ( this.ipAddressTextBox3.Text.Length == 3 ) {
				this.ipAddressTextBox4.Focus();
			}
		}

		private void ipAddressTextBox4_TextChanged(object sender, EventArgs e)
		{
			IpAddressTextChanged();
		}

		/// <summary>
		/// Stores the address only for Ethernet devices and only when all four parts form a
		/// parsable address. A partly typed address such as "192", "168", "", "" gives an empty
		/// string, so the previous IpAddress is kept.
		/// </summary>
		private void IpAddressTextChanged()
		{
			IPAddress outAddress;
			if ( this.currentCombinedDeviceInfo != null ) {
				if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet ) {
					if ( IPAddress.TryParse( GetIpAddress(), out outAddress ) ) {
						this.currentCombinedDeviceInfo.DeviceInfo.IpAddress = outAddress;
						this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
					}
				}
			}
		}
		
		private void usbComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( this.currentCombinedDeviceInfo != null ) {
				if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Usb ) {
					// SelectedItem is a UsbComboItem, whose ToString returns the printer name;
					// that name is what gets stored as UsbPortName.
					this.currentCombinedDeviceInfo.DeviceInfo.UsbPortName = this.usbComboBox.SelectedItem.ToString();
					this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
				}
			}
		}

		private void enabledRemoteAccessCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if ( this.CurrentCombinedDeviceInfo != null && this.CurrentCombinedDeviceInfo.DeviceInfo != null ) {
				// Writes the flag straight into DeviceInfo.
				this.CurrentCombinedDeviceInfo.DeviceInfo.IsEnabledRemoteAccess = this.enabledRemoteAccessCheckBox.Checked;
			}
		}
		#endregion Event

		/// <summary>
		/// Disables the button, clears the result labels, rejects a duplicate Ethernet IP, obtains
		/// a status over the chosen transport, matches it to a model and firmware version, shows
		/// the result and raises the events. Every exit path re-enables the button.
		/// </summary>
		private void verifyButton_Click(object sender, EventArgs e)
		{
			bool found = false;
			
			FirmwareInfo foundFirmwareInfo = null;
			FirmwareVersionInfo foundFirmwareVersionInfo = null;
			
			verifyButton.Enabled = false;
			this.modelValueLabel.Text = String.Empty;
			this.firmwareVersionValueLabel.Text = String.Empty;
			this.serialNumberValueLabel.Text = String.Empty;
			this.statusTextValueLabel.Text = String.Empty;
			// Sleepを入れないとFormが再描画されない
			System.Threading.Thread.Sleep(100);
			if ( this.IsSameIpDeviceExists( this.currentCombinedDeviceInfo ) ) {
				MessageBox.Show( ResourceService.GetString( "DeviceSettingForm_SameIpDeviceExists" ), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error );
				verifyButton.Enabled = true;
				return;
			}
			if ( currentCombinedDeviceInfo != null) {
				DeviceStatus status = null;
			    ServicePortInfo foundServicePortInfo = null;

				if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet ) {
				    // STATUS_NOTIFYERに依存しないデフォールト設定
					foundServicePortInfo = this.snmpDefaultSetting;
				}
                else if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Usb ) {
					// USB uses the Summary port of the firmware version paired with the chosen
					// printer; with nothing selected the port stays null, no status is read and
					// DeviceNotFound is shown.
					if ( usbComboBox.SelectedItem != null && usbComboBox.SelectedItem is UsbComboItem ) {
					    var fwInfo = ( usbComboBox.SelectedItem as UsbComboItem ).FirmwareVersionInfo;
                        foundServicePortInfo = fwInfo.ServicePortInfoList[ ServiceType.Summary ];
					}
				}
				else if ( this.currentCombinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Remote ) {
					// A RemoteDevice is started for this one check and stopped on each path out of
					// the remote branch, including the cancel return.
					RemoteDevice remote = new RemoteDevice( string.Format( "{0}/RemoteControlServer", ServerResource.DefaultServer ) );
					remote.Start();
					// With the auto-setting model, the user picks a device in a dialog; cancelling
					// ends the verify with no messages.
					if ( this.currentCombinedDeviceInfo.ModelInfo == this.AutoSettingModelInfo ) {
						SelectRemoteDeviceForm selectForm = new SelectRemoteDeviceForm(remote);
						if (selectForm.ShowDialog() == DialogResult.OK) {
							if ( !string.IsNullOrEmpty(selectForm.SelectedStatus) ) {
								status = new DeviceStatus(selectForm.SelectedStatus);
							}
						}
						else {
							remote.Stop();
							verifyButton.Enabled = true;
							return;
						}
					}
					else {
						// 情報を取得
						var modelName = currentCombinedDeviceInfo.LastValidDeviceInfo.ModelName;
						var serialNumber = currentCombinedDeviceInfo.LastValidDeviceInfo.SerialNumber;
						if ( !string.IsNullOrEmpty( modelName ) && !String.IsNullOrEmpty( serialNumber ) ) {
							var s = remote.GetStatus( modelName, serialNumber, 10000 );
							if ( !string.IsNullOrEmpty( s ) ) {
								status = new DeviceStatus( s );
							}
						}
					}
					remote.Stop();
				}
				// The status query runs only when no status was obtained yet, so a status from the
				// remote path is never overwritten; 2000 is passed as the timeout.
				if ( foundServicePortInfo != null && status == null ) {
					status = StatusNotifyer.GetStatus(this.currentCombinedDeviceInfo.DeviceInfo.ConnectionSetting, foundServicePortInfo, 2000);
				}
				if ( status == null ) {
					MessageBox.Show( ResourceService.GetString( "DeviceSettingForm_DeviceNotFound" ), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else {
					foundFirmwareInfo = null;
					foundFirmwareVersionInfo = null;

					// Scans the model items for a MibModelName equal to the reported model, then
					// looks for the reported FmiVersion in that firmware's version list, and stops
					// at the first item for which both are found.
					foreach (ComboboxItem item in this.modelNameComboBox.Items) {
						if (item.ModelInfo.MibModelName == status.ModelName) {
							foundFirmwareInfo = this.FindFirmwareInfo(status.ModelName);
							if (foundFirmwareInfo != null && foundFirmwareInfo.FirmwareVersionInfoList.Count > 0) {
								FirmwareVersionInfo versioninfo = foundFirmwareInfo.FirmwareVersionInfoList.Find(status.FmiVersion);
								if (versioninfo != null) {
									modelNameComboBox.SelectedItem = item;
									this.currentCombinedDeviceInfo.ModelInfo = item.ModelInfo;
									foundServicePortInfo = versioninfo.ServicePortInfoList.Find(ServiceType.Summary);
								
									// The raw status bytes are decoded again with the matched
									// version's key tables and endian type. The decoded text is
									// also kept as VerifiedConnectionSummary.
									var b = status.Encoding.GetString(status.RawData);
									status = new DeviceStatus(b, foundServicePortInfo.KeyTableList, foundServicePortInfo.PresentationControlInfo.EndianType);
								
									this.currentCombinedDeviceInfo.FirmwareInfo = foundFirmwareInfo;
									currentCombinedDeviceInfo.SetDeviceStatus(status);
									this.currentCombinedDeviceInfo.VerifiedConnectionSummary = b;
									foundFirmwareVersionInfo = versioninfo;
									break;
								}
							}
						}
					}
					
					// modelinfoが見つからなかった時
					if (foundFirmwareInfo == null) {
						this.currentCombinedDeviceInfo.ModelInfo = this.autoSettingModelInfo;
						this.modelNameComboBox.SelectedItem = this.autoSettingComboItem;
						MessageBox.Show( string.Format("{0} [{1}]\r\n\r\n{2}", ResourceService.GetString( "DeviceSettingForm_StausLabel_ModelName" ), status.ModelName, ResourceService.GetString( "DeviceSettingForm_UnknownModel" )), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else if ( foundFirmwareVersionInfo == null ) {
						// 未サポートのファームウェアバージョンメッセージ				
						this.currentCombinedDeviceInfo.ModelInfo = this.autoSettingModelInfo;
						this.modelNameComboBox.SelectedItem = this.autoSettingComboItem;
						MessageBox.Show( string.Format("{0} [{1}]\r\n\r\n{2}", ResourceService.GetString( "DeviceSettingForm_StausLabel_ModelName" ), status.ModelName, ResourceService.GetString("UnsupportedFirmwareVersion_BaloonTip")), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else {
						// デバイスを作ったので、working FolderNameが必要。
						this.currentCombinedDeviceInfo.MakeWorkingFolderName();
					}
										
					this.modelValueLabel.Text = status.ModelName;
					this.firmwareVersionValueLabel.Text = status.FirmwareVersion;
					this.serialNumberValueLabel.Text = status.SerialNumber;
					// An unknown model is shown with DeviceType.UnKnown.
					this.statusTextValueLabel.Text = ActiveDeviceStatus.GetActiveString(status, foundFirmwareInfo == null ? DeviceType.UnKnown : foundFirmwareInfo.DeviceType);
					found = true;
				}
				// found is true whenever a status was read, even for an unknown model, so both
				// events are still raised in that case.
				if ( found ) {
					if ( foundFirmwareInfo != null && foundFirmwareVersionInfo != null ) {
						// DeviceConfigurerはデバイスを作れる状態になっているので、
						// ここでも、working FolderNameを作成しておいて、
						// PrintWatcherが問い合わせを行えるようにしておく。
						currentCombinedDeviceInfo.MakeWorkingFolderName();
						// The server query runs only for a fully matched device and only when an
						// installation id and a RemoteInfoManager are present.
						if ( this.HasInstallationId && this.RemoteInfoManager != null ) {
							this.StartQueryRemoteInfo( this.currentCombinedDeviceInfo );
							// The error is shown only when the query finished without success; a
							// skip by the user shows nothing.
							if ( !queryRemoteInfoCancel && !queryRemoteInfoResult ) {
								string message = ResourceService.GetString( "DeviceSettingForm_CannotConnectServer" );
								MessageBox.Show( ParentForm, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
				    this.OnDeviceInfoValueChanged( new SettingPageEventArgs( this.currentCombinedDeviceInfo ) );
					// DeviceInfoValueChanged is raised before DeviceVerified, so listeners of the
					// second see the updated values.
					this.OnDeviceVerified( this.currentCombinedDeviceInfo );
				}
			}
			verifyButton.Enabled = true;
		}
		
		/// <summary>
		/// Null or non-Ethernet input gives false. Otherwise it looks for another listed Ethernet
		/// device, compared by reference, whose IpAddress is equal by IPAddress.Equals.
		/// </summary>
		private bool IsSameIpDeviceExists( CombinedDeviceInfo info )
		{
			CombinedDeviceInfo testing = info;
			if ( testing == null || testing.DeviceInfo.VerifyingDeviceType != VerifyingDeviceType.Ethernet ) {
				return false;
			}
			foreach ( CombinedDeviceInfo combinedDeviceInfo in this.CombinedDeviceInfoList ) {
				if ( testing != combinedDeviceInfo &&
				     combinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet &&
				     combinedDeviceInfo.DeviceInfo.IpAddress.Equals( testing.DeviceInfo.IpAddress ) ) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Resets the result, then runs QueryRemoteInfoThreadEntry through a TaskWaiter that shows
		/// a message and a skip button. It returns queryRemoteInfoResult as it stands when DoWork
		/// returns.
		/// </summary>
		private bool StartQueryRemoteInfo( CombinedDeviceInfo combinedDeviceInfo )
		{
			// 結果を初期化
			this.queryRemoteInfoResult = false;
			// サーバ情報取得中のメッセージを表示
			TaskWaiter waiter = new TaskWaiter( this.ParentForm );
			waiter.Message = ResourceService.GetString( "DeviceSettingForm_DeviceFoundAndGettingServerInfoMessage" );
			waiter.CancelButtonText = ResourceService.GetString( "DeviceSettingForm_Skip" );
			waiter.DoWork( new ParameterizedThreadStart( this.QueryRemoteInfoThreadEntry ), combinedDeviceInfo );
			
			return this.queryRemoteInfoResult;
		}
		
		/// <summary>
		/// The cancel flag is reset at the start of the thread; on abort it is set and the
		/// exception rethrown, and the result stays false from the reset in StartQueryRemoteInfo.
		/// Other exceptions are not caught here.
		/// </summary>
		private void QueryRemoteInfoThreadEntry( object parameter )
		{
			this.queryRemoteInfoCancel = false;
			try {
				CombinedDeviceInfo combinedDeviceInfo = (CombinedDeviceInfo) parameter;
				bool result = DeviceManagedOperation.QueryRemoteInfo( this.RemoteInfoManager, combinedDeviceInfo );
				this.queryRemoteInfoResult = result;
			}
			catch ( ThreadAbortException ) {
				this.queryRemoteInfoCancel = true;
				throw;
			}
		}

		/// <summary>
		/// Called once from the constructor; the port is shared by all Ethernet verifications.
		/// </summary>
		private void CreateSnmpDefaultSetting()
		{
            var snmp = new SnmpPortInfo( DEFAULT_OID );
			this.snmpDefaultSetting = new ServicePortInfo( ServiceType.Summary, snmp );
		}
		
		/// <summary>
		/// A write-only switch for all editors: the nickname, the radios with their IP boxes and
		/// USB combo, and the verify button follow the value, while the model combo also needs
		/// hasDongle.
		/// </summary>
		private bool EnabledEditableUI {
			set {
				this.nickNameTextBox.Enabled = value;
				if ( this.hasDongle ) {
					// ドングルを検出できている場合のみモデルコンボボックスを有効化する
					this.modelNameComboBox.Enabled = value;
				}
				else {
					// ドングル未検出の場合は無効化
					this.modelNameComboBox.Enabled = false;
				}
				this.EnabledTcpOrUSBRadioOrRemote( value );
				this.verifyButton.Enabled = value;
			}
		}
		
		/// <summary>
		/// When enabling, all three radios are enabled, and only the checked radio's input stays
		/// usable. With no radio checked, both the IP boxes and the USB combo stay disabled.
		/// </summary>
		private void EnabledTcpOrUSBRadioOrRemote( bool value )
		{
			// 有効値[value]が無効のときはRadioとIPとUSBをすべて無効
			if ( !value ) {
				this.tcpipRadioButton.Enabled = false;
				this.usbRadioButton.Enabled = false;
				this.remoteDeviceRadioButton.Enabled = false;
				this.SetIpAddressTextBoxesEnable( false );
				this.usbComboBox.Enabled = false;
				return;
			}
			
			this.tcpipRadioButton.Enabled = true;
			this.usbRadioButton.Enabled = true;
			this.remoteDeviceRadioButton.Enabled = true;

			// IP選択中はIP有効 USB無効
			if ( this.tcpipRadioButton.Checked ) {
				this.SetIpAddressTextBoxesEnable( true );
				this.usbComboBox.Enabled = false;
				return;
			}
			
			// USB選択中はIP無効 USB有効
			if ( this.usbRadioButton.Checked ) {
				this.SetIpAddressTextBoxesEnable( false );
				this.usbComboBox.Enabled = true;
				return;
			}

			// リモートデバイス選択中はIP無効 USB無効
			if ( remoteDeviceRadioButton.Checked ) {
				this.SetIpAddressTextBoxesEnable( false );
				this.usbComboBox.Enabled = false;
				return;
			}

			// 非選択中はIP無効 USB無効
			this.SetIpAddressTextBoxesEnable( false );
			this.usbComboBox.Enabled = false;
		}
		#region プロパティ
		public override CombinedDeviceInfoList CombinedDeviceInfoList
		{
			get{ return this.combinedDeviceInfoList; }
			set{ this.combinedDeviceInfoList = value; }
		}
		
		public override FirmwareInfo[] FirmwareInfoList
		{
			get{ return this.firmwareInfoList; }
			// Replacing the firmware list rebuilds the model combo, which also reselects the auto
			// item.
			set{
				this.firmwareInfoList = value;
				this.InitilizeFirmwareInfoCombobox();
			}
		}
		
		public override CombinedDeviceInfo CurrentCombinedDeviceInfo
		{
			get{ return this.currentCombinedDeviceInfo; }
			// Assigning a device reloads every control through SetValue and raises
			// DeviceInfoValueChanged.
			set{
				this.currentCombinedDeviceInfo = value;
				this.SetValue();
			}
		}
		
		public override ContainerControl Owner
		{
			get{ return this.owner; }
			// The ErrorProvider follows the owner, so error icons are placed in the owner's
			// container.
			set {
				this.owner = value;
				this.errorProvider.ContainerControl = value;
			}
		}

		internal BranoZa.Common.ServerResources.DeviceManagement ServerResource { get; set; }
		// Databaseのモデル情報として使われるModelInfoは1種類だけ（ModelInfo.MibModelNameがNullになっている）
		private ModelInfo autoSettingModelInfo;
		private ComboboxItem autoSettingComboItem;
		/// <summary>
		/// Each assignment creates a new auto item and rebuilds the combo; CreateNickName,
		/// ContainNickName and the verify fallback compare models against this item by reference.
		/// </summary>
		public ModelInfo AutoSettingModelInfo
		{
			get { return this.autoSettingModelInfo; }
			set {
				this.autoSettingModelInfo = value;
				this.autoSettingComboItem = new ConnectionSettingPage.ComboboxItem( autoSettingModelInfo, null );
				this.InitilizeFirmwareInfoCombobox();
			}
		}
		#endregion プロパティ

		#region ModelNameComboBox用アイテムクラス
		//ModelInfoを表示するためにComboBoxItemを拡張したItem
		//一応使用しているfirmwareInfoもアイテムとして持たせている．
		private class ComboboxItem
		{
			/// <summary>
			/// Never assigned apart from its initializer; ToString returns it only when the item
			/// has no ModelInfo.
			/// </summary>
			private string text = string.Empty;
			private FirmwareInfo firmwareInfo;
			private ModelInfo modelInfo;

			public ComboboxItem(ModelInfo modelInfo, FirmwareInfo firmwareInfo)
			{
				this.modelInfo = modelInfo;
				this.firmwareInfo = firmwareInfo;
			}

			public FirmwareInfo FirmwareInfo { get { return firmwareInfo;}}
			public ModelInfo ModelInfo { get { return modelInfo;} }
			public string Text { get { return text; } }

			/// <summary>
			/// Shows LongModelName, or an empty string for an item without a model.
			/// </summary>
			public override string ToString()
			{
				if (modelInfo != null) {
					return modelInfo.LongModelName;
				}
				return text;
			}
		}
		#endregion ModelNameComboBox用アイテムクラス

		#region PanelEx用インナークラス
		/// <summary>
		/// A panel that draws its own border in BorderColor inside the client area. The standard
		/// border is hidden and forced to None so it cannot draw a second frame.
		/// </summary>
		public class PanelEx : Panel
		{
			private Color borderColor = Color.FromArgb(113,158,188);
			
			protected override void OnPaintBackground(PaintEventArgs e)
			{
				base.OnPaintBackground (e);
				
				Rectangle r = this.ClientRectangle;
				// Shrinks the rectangle by one pixel on each side, so a 366x93 panel gets a frame
				// at (1,1) sized 364x91.
				r.Inflate( -1, -1);
				using ( Pen p = new Pen( borderColor ) ) {
					e.Graphics.DrawRectangle( p, r );
				}
			}
			
			public new BorderStyle BorderStyle
			{
				get{ return BorderStyle.None; }
				set{ base.BorderStyle = BorderStyle.None; }
			}
			
			public Color BorderColor
			{
				get { return this.borderColor; }
				set { this.borderColor = value; }
			}
		}
		#endregion PanelEx用インナークラス

		#region IPアドレス入力チェック用メソッド
		/// <summary>
		/// Digits and backspace pass through; every other key is swallowed, and '.' also moves the
		/// focus on to the next box. The last box has no box after it, so there '.' is only
		/// swallowed.
		/// </summary>
		private void ipAddressTextBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 数字とBackSpaceのみを処理する
			if ( (( '0' <= e.KeyChar) && (e.KeyChar <= '9')) || (e.KeyChar == '\x8')) {
			}
			else {
				e.Handled = true;
				if ( '.' == e.KeyChar ) {
					this.ipAddressTextBox2.Focus();
				}
			}
		}

		private void ipAddressTextBox2_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 数字とBackSpaceのみを処理する
			if ( (( '0' <= e.KeyChar) && (e.KeyChar <= '9')) || (e.KeyChar == '\x8')) {
				// 数字かBackSpacekeyが押された時は何もしない
			}
			else {
				e.Handled = true;
				if ( '.' == e.KeyChar ) {
					this.ipAddressTextBox3.Focus();
				}
			}
		}

		private void ipAddressTextBox3_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 数字とBackSpaceのみを処理する
			if ( (( '0' <= e.KeyChar) && (e.KeyChar <= '9')) || (e.KeyChar == '\x8')) {
				// 数字かBackSpacekeyが押された時は何もしない
			}
			else {
				e.Handled = true;
				if ( '.' == e.KeyChar ) {
					this.ipAddressTextBox4.Focus();
				}
			}
		}

		private void ipAddressTextBox4_KeyPress(object sender, KeyPressEventArgs e)
		{
			// 数字とBackSpaceのみを処理する
			if ( (( '0' <= e.KeyChar) && (e.KeyChar <= '9')) || (e.KeyChar == '\x8')) {
				// 数字かBackSpaceKeyが押された時は何もしない
			}
			else {
				e.Handled = true;	// 数字ではない時は反応しない
			}
		}
		#endregion IPアドレス入力チェック用メソッド



		/// <summary>
		/// Any missing piece (DLL, type, failed read or a different string) gives false, and any
		/// exception is caught and also gives false. The member names are resolved by reflection at
		/// run time.
		/// </summary>
		private bool CheckDongle()
		{
			bool isTrue = true;
			try {
				// Jaltavel.Dongle.dllと、このdll(BranoZa.Components.DeviceSetting.dll)は
				// 同じディレクトリに配置されることを前提としています。
				var dllPath = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( Application.ExecutablePath ), "Jaltavel.Dongle.dll" );

				// The DLL is looked up in the executable's directory.
				if ( File.Exists( dllPath ) ) {
					// 念のためロード済みのアセンブリを調べる。
					// 通常は他で読まれているはずなので、LoadFromは行わない。
					var assembly = this.CheckLoadedAssembly( dllPath );
					if ( assembly == null ) {
						// なかった場合はそのままの情報でLoadFromを行う。
						assembly = Assembly.LoadFrom( dllPath );
					}

					var tp = assembly.GetType( "Jaltavel.Dongle.HaspDongle" );
					if ( tp != null ) {
						var haspDongle = tp.InvokeMember( null, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null, null, null );
						// The size read from the type sets the buffer length, and both are passed
						// to ReadData.
						var readSize = ( uint ) tp.InvokeMember( "MAX_READ_SIZE", BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.GetField | BindingFlags.GetProperty, null, null, null );
						var buf = new byte[ readSize ];
						if ( ( bool ) tp.InvokeMember( "ReadData", BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.InvokeMethod, null, haspDongle, new object[]{ buf, readSize } ) ) {
							// The whole buffer, readSize bytes, is decoded as ASCII, so any
							// trailing bytes are part of the string that must match the fixed
							// value exactly.
							var str = Encoding.ASCII.GetString(buf);
							if (0 == String.Compare("VersaWorks:AllModel:MODE=2", str)) {
								isTrue = true;
							}
							else {
								isTrue = false;
							}
						}
						else {
							isTrue = false;
						}
					}
					else {
						isTrue = false;
					}
				}
				else {
					// HASPドングルの実装が無いということは開発者。
					isTrue = false;
				}
			}
			catch (Exception ) {
				isTrue = false;
			}
			return isTrue;
		}

		/// <summary>
		/// すでにアプリケーションドメインへロードされたアセンブリのフルパスを比較し、
		/// 一致したアセンブリオブジェクトを取得する。
		/// </summary>
		/// <param name="dllName">フルパス</param>
		/// <returns>一致したアセンブリオブジェクト</returns>
		private Assembly CheckLoadedAssembly( string dllName )
		{
			// Compares each loaded assembly's Location with the path, ignoring case, and returns
			// the first match or null.
			var hits = AppDomain.CurrentDomain.GetAssemblies();
			foreach ( var hit in hits ) {
				if ( string.Compare( hit.Location, dllName, true ) == 0 ) {
					return hit;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Keeps only installed printers whose driver name FindUsbDllDriver resolves to a firmware
		/// version, pairing each printer with that version for the USB verify path.
		/// </summary>
		private UsbComboItem[] CreateUsbComboItems()
		{
			var usbComboItems = new List<UsbComboItem>();
			var printers = Win32Printer.GetPrinters();
			foreach ( var p in printers ) {
                // このSPはDllDriverのみを見る
                FirmwareVersionInfo f = this.firmwareInfoList
                    .FindUsbDllDriver(p.DriverName);
				if ( f != null ) {
					usbComboItems.Add( new UsbComboItem( p, f ) );
				}
			}
			return usbComboItems.ToArray();
		}

		/// <summary>
		/// Displays the printer name, which usbComboBox_SelectedIndexChanged stores as UsbPortName;
		/// verification reads FirmwareVersionInfo from the selected item.
		/// </summary>
		public class UsbComboItem {
			public PrinterInfo PrinterInfo { get; private set; }
			public FirmwareVersionInfo FirmwareVersionInfo { get; private set; }
			
			public UsbComboItem( PrinterInfo printerInfo, FirmwareVersionInfo firmwareVersionInfo ) {
				this.PrinterInfo = printerInfo;
				this.FirmwareVersionInfo = firmwareVersionInfo;
			}
			
			public override string ToString()
			{
				return this.PrinterInfo.PrinterName;
			}
		}

		#region コンポーネント デザイナで生成されたコード

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label nickNameLabel;
		private System.Windows.Forms.TextBox nickNameTextBox;
		private System.Windows.Forms.ComboBox modelNameComboBox;
		private System.Windows.Forms.RadioButton tcpipRadioButton;
		private System.Windows.Forms.Label ipAddressLabel;
		private System.Windows.Forms.RadioButton usbRadioButton;
		private System.Windows.Forms.Label usbPortLabel;
		private System.Windows.Forms.Button verifyButton;
		private System.Windows.Forms.Label modelNameStatusLabel;
		private System.Windows.Forms.Label firmwareVersionStatusLabel;
		private System.Windows.Forms.Label serialNumberStatusLabel;
		private System.Windows.Forms.Label statusStatusLabel;
		private System.Windows.Forms.Label modelNameLabel;
		private System.Windows.Forms.Label modelValueLabel;
		private System.Windows.Forms.Label firmwareVersionValueLabel;
		private System.Windows.Forms.Label serialNumberValueLabel;
		private System.Windows.Forms.Label statusTextValueLabel;
		private System.Windows.Forms.Label portLabel;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private ConnectionSettingPage.PanelEx panel1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox ipAddressTextBox4;
		private System.Windows.Forms.TextBox ipAddressTextBox3;
		private System.Windows.Forms.TextBox ipAddressTextBox2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox ipAddressTextBox1;
		private System.Windows.Forms.ComboBox usbComboBox;
		private System.Windows.Forms.RadioButton remoteDeviceRadioButton;
		private System.Windows.Forms.CheckBox enabledRemoteAccessCheckBox;

		/// <summary>
		/// Releases the designer's component container, which holds the ErrorProvider, before base
		/// disposal.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Wires most control handlers; each IP box is limited to three characters and starts at
		/// "0". LostFocus for the nickname is added in the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.nickNameLabel = new System.Windows.Forms.Label();
			this.nickNameTextBox = new System.Windows.Forms.TextBox();
			this.modelNameComboBox = new System.Windows.Forms.ComboBox();
			this.tcpipRadioButton = new System.Windows.Forms.RadioButton();
			this.ipAddressLabel = new System.Windows.Forms.Label();
			this.usbRadioButton = new System.Windows.Forms.RadioButton();
			this.usbPortLabel = new System.Windows.Forms.Label();
			this.verifyButton = new System.Windows.Forms.Button();
			this.modelNameStatusLabel = new System.Windows.Forms.Label();
			this.firmwareVersionStatusLabel = new System.Windows.Forms.Label();
			this.serialNumberStatusLabel = new System.Windows.Forms.Label();
			this.statusStatusLabel = new System.Windows.Forms.Label();
			this.modelNameLabel = new System.Windows.Forms.Label();
			this.modelValueLabel = new System.Windows.Forms.Label();
			this.firmwareVersionValueLabel = new System.Windows.Forms.Label();
			this.serialNumberValueLabel = new System.Windows.Forms.Label();
			this.statusTextValueLabel = new System.Windows.Forms.Label();
			this.portLabel = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.panel1 = new ConnectionSettingPage.PanelEx();
			this.ipAddressTextBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ipAddressTextBox2 = new System.Windows.Forms.TextBox();
			this.ipAddressTextBox3 = new System.Windows.Forms.TextBox();
			this.ipAddressTextBox4 = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.usbComboBox = new System.Windows.Forms.ComboBox();
			this.remoteDeviceRadioButton = new System.Windows.Forms.RadioButton();
			this.enabledRemoteAccessCheckBox = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// nickNameLabel
			// 
			this.nickNameLabel.AutoSize = true;
			this.nickNameLabel.Location = new System.Drawing.Point(12, 18);
			this.nickNameLabel.Name = "nickNameLabel";
			this.nickNameLabel.Size = new System.Drawing.Size(57, 12);
			this.nickNameLabel.TabIndex = 0;
			this.nickNameLabel.Text = "nick name";
			// 
			// nickNameTextBox
			// 
			this.nickNameTextBox.Location = new System.Drawing.Point(114, 15);
			this.nickNameTextBox.Name = "nickNameTextBox";
			this.nickNameTextBox.Size = new System.Drawing.Size(266, 19);
			this.nickNameTextBox.TabIndex = 1;
			this.nickNameTextBox.TextChanged += new System.EventHandler(this.nickNameTextBox_TextChanged);
			this.nickNameTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.nickNameTextBox_Validating);
			// 
			// modelNameComboBox
			// 
			this.modelNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.modelNameComboBox.FormattingEnabled = true;
			this.modelNameComboBox.Location = new System.Drawing.Point(114, 47);
			this.modelNameComboBox.Name = "modelNameComboBox";
			this.modelNameComboBox.Size = new System.Drawing.Size(266, 20);
			this.modelNameComboBox.TabIndex = 2;
			this.modelNameComboBox.SelectedIndexChanged += new System.EventHandler(this.modelNameComboBox_SelectedIndexChanged);
			// 
			// tcpipRadioButton
			// 
			this.tcpipRadioButton.AutoSize = true;
			this.tcpipRadioButton.Location = new System.Drawing.Point(114, 80);
			this.tcpipRadioButton.Name = "tcpipRadioButton";
			this.tcpipRadioButton.Size = new System.Drawing.Size(54, 16);
			this.tcpipRadioButton.TabIndex = 3;
			this.tcpipRadioButton.TabStop = true;
			this.tcpipRadioButton.Text = "tcp/ip";
			this.tcpipRadioButton.UseVisualStyleBackColor = true;
			this.tcpipRadioButton.CheckedChanged += new System.EventHandler(this.tcpipRadioButton_CheckedChanged);
			// 
			// ipAddressLabel
			// 
			this.ipAddressLabel.AutoSize = true;
			this.ipAddressLabel.Location = new System.Drawing.Point(140, 101);
			this.ipAddressLabel.Name = "ipAddressLabel";
			this.ipAddressLabel.Size = new System.Drawing.Size(14, 12);
			this.ipAddressLabel.TabIndex = 5;
			this.ipAddressLabel.Text = "ip";
			// 
			// usbRadioButton
			// 
			this.usbRadioButton.AutoSize = true;
			this.usbRadioButton.Location = new System.Drawing.Point(114, 120);
			this.usbRadioButton.Name = "usbRadioButton";
			this.usbRadioButton.Size = new System.Drawing.Size(41, 16);
			this.usbRadioButton.TabIndex = 8;
			this.usbRadioButton.TabStop = true;
			this.usbRadioButton.Text = "usb";
			this.usbRadioButton.UseVisualStyleBackColor = true;
			this.usbRadioButton.CheckedChanged += new System.EventHandler(this.usbRadioButton_CheckedChanged);
			// 
			// usbPortLabel
			// 
			this.usbPortLabel.AutoSize = true;
			this.usbPortLabel.Location = new System.Drawing.Point(140, 139);
			this.usbPortLabel.Name = "usbPortLabel";
			this.usbPortLabel.Size = new System.Drawing.Size(25, 12);
			this.usbPortLabel.TabIndex = 7;
			this.usbPortLabel.Text = "port";
			// 
			// verifyButton
			// 
			this.verifyButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.verifyButton.Location = new System.Drawing.Point(294, 170);
			this.verifyButton.Name = "verifyButton";
			this.verifyButton.Size = new System.Drawing.Size(86, 23);
			this.verifyButton.TabIndex = 10;
			this.verifyButton.Text = "verify";
			this.verifyButton.UseVisualStyleBackColor = true;
			this.verifyButton.Click += new System.EventHandler(this.verifyButton_Click);
			// 
			// modelNameStatusLabel
			// 
			this.modelNameStatusLabel.AutoSize = true;
			this.modelNameStatusLabel.Location = new System.Drawing.Point(14, 13);
			this.modelNameStatusLabel.Name = "modelNameStatusLabel";
			this.modelNameStatusLabel.Size = new System.Drawing.Size(35, 12);
			this.modelNameStatusLabel.TabIndex = 10;
			this.modelNameStatusLabel.Text = "model";
			// 
			// firmwareVersionStatusLabel
			// 
			this.firmwareVersionStatusLabel.AutoSize = true;
			this.firmwareVersionStatusLabel.Location = new System.Drawing.Point(14, 32);
			this.firmwareVersionStatusLabel.Name = "firmwareVersionStatusLabel";
			this.firmwareVersionStatusLabel.Size = new System.Drawing.Size(90, 12);
			this.firmwareVersionStatusLabel.TabIndex = 11;
			this.firmwareVersionStatusLabel.Text = "firmware version";
			// 
			// serialNumberStatusLabel
			// 
			this.serialNumberStatusLabel.AutoSize = true;
			this.serialNumberStatusLabel.Location = new System.Drawing.Point(14, 51);
			this.serialNumberStatusLabel.Name = "serialNumberStatusLabel";
			this.serialNumberStatusLabel.Size = new System.Drawing.Size(74, 12);
			this.serialNumberStatusLabel.TabIndex = 12;
			this.serialNumberStatusLabel.Text = "serial number";
			// 
			// statusStatusLabel
			// 
			this.statusStatusLabel.AutoSize = true;
			this.statusStatusLabel.Location = new System.Drawing.Point(14, 70);
			this.statusStatusLabel.Name = "statusStatusLabel";
			this.statusStatusLabel.Size = new System.Drawing.Size(37, 12);
			this.statusStatusLabel.TabIndex = 13;
			this.statusStatusLabel.Text = "status";
			// 
			// modelNameLabel
			// 
			this.modelNameLabel.AutoSize = true;
			this.modelNameLabel.Location = new System.Drawing.Point(12, 50);
			this.modelNameLabel.Name = "modelNameLabel";
			this.modelNameLabel.Size = new System.Drawing.Size(66, 12);
			this.modelNameLabel.TabIndex = 14;
			this.modelNameLabel.Text = "model name";
			// 
			// modelValueLabel
			// 
			this.modelValueLabel.Location = new System.Drawing.Point(140, 13);
			this.modelValueLabel.Name = "modelValueLabel";
			this.modelValueLabel.Size = new System.Drawing.Size(198, 12);
			this.modelValueLabel.TabIndex = 15;
			// 
			// firmwareVersionValueLabel
			// 
			this.firmwareVersionValueLabel.Location = new System.Drawing.Point(140, 32);
			this.firmwareVersionValueLabel.Name = "firmwareVersionValueLabel";
			this.firmwareVersionValueLabel.Size = new System.Drawing.Size(198, 12);
			this.firmwareVersionValueLabel.TabIndex = 16;
			// 
			// serialNumberValueLabel
			// 
			this.serialNumberValueLabel.Location = new System.Drawing.Point(140, 51);
			this.serialNumberValueLabel.Name = "serialNumberValueLabel";
			this.serialNumberValueLabel.Size = new System.Drawing.Size(198, 12);
			this.serialNumberValueLabel.TabIndex = 17;
			// 
			// statusTextValueLabel
			// 
			this.statusTextValueLabel.Location = new System.Drawing.Point(140, 70);
			this.statusTextValueLabel.Name = "statusTextValueLabel";
			this.statusTextValueLabel.Size = new System.Drawing.Size(198, 12);
			this.statusTextValueLabel.TabIndex = 18;
			// 
			// portLabel
			// 
			this.portLabel.AutoSize = true;
			this.portLabel.Location = new System.Drawing.Point(12, 82);
			this.portLabel.Name = "portLabel";
			this.portLabel.Size = new System.Drawing.Size(25, 12);
			this.portLabel.TabIndex = 19;
			this.portLabel.Text = "port";
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// panel1
			// 
			this.panel1.BorderColor = System.Drawing.Color.FromArgb(113, 158, 188);
			this.panel1.Controls.Add(this.modelNameStatusLabel);
			this.panel1.Controls.Add(this.statusStatusLabel);
			this.panel1.Controls.Add(this.serialNumberStatusLabel);
			this.panel1.Controls.Add(this.firmwareVersionStatusLabel);
			this.panel1.Controls.Add(this.statusTextValueLabel);
			this.panel1.Controls.Add(this.serialNumberValueLabel);
			this.panel1.Controls.Add(this.firmwareVersionValueLabel);
			this.panel1.Controls.Add(this.modelValueLabel);
			this.panel1.Location = new System.Drawing.Point(14, 208);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(366, 93);
			this.panel1.TabIndex = 30;
			// 
			// ipAddressTextBox1
			// 
			this.ipAddressTextBox1.Location = new System.Drawing.Point(227, 98);
			this.ipAddressTextBox1.MaxLength = 3;
			this.ipAddressTextBox1.Name = "ipAddressTextBox1";
			this.ipAddressTextBox1.Size = new System.Drawing.Size(28, 19);
			this.ipAddressTextBox1.TabIndex = 4;
			this.ipAddressTextBox1.Text = "0";
			this.ipAddressTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ipAddressTextBox1.TextChanged += new System.EventHandler(this.ipAddressTextBox1_TextChanged);
			this.ipAddressTextBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ipAddressTextBox1_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(258, 101);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(7, 12);
			this.label1.TabIndex = 32;
			this.label1.Text = ".";
			// 
			// ipAddressTextBox2
			// 
			this.ipAddressTextBox2.Location = new System.Drawing.Point(268, 98);
			this.ipAddressTextBox2.MaxLength = 3;
			this.ipAddressTextBox2.Name = "ipAddressTextBox2";
			this.ipAddressTextBox2.Size = new System.Drawing.Size(28, 19);
			this.ipAddressTextBox2.TabIndex = 5;
			this.ipAddressTextBox2.Text = "0";
			this.ipAddressTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ipAddressTextBox2.TextChanged += new System.EventHandler(this.ipAddressTextBox2_TextChanged);
			this.ipAddressTextBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ipAddressTextBox2_KeyPress);
			// 
			// ipAddressTextBox3
			// 
			this.ipAddressTextBox3.Location = new System.Drawing.Point(310, 98);
			this.ipAddressTextBox3.MaxLength = 3;
			this.ipAddressTextBox3.Name = "ipAddressTextBox3";
			this.ipAddressTextBox3.Size = new System.Drawing.Size(28, 19);
			this.ipAddressTextBox3.TabIndex = 6;
			this.ipAddressTextBox3.Text = "0";
			this.ipAddressTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ipAddressTextBox3.TextChanged += new System.EventHandler(this.ipAddressTextBox3_TextChanged);
			this.ipAddressTextBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ipAddressTextBox3_KeyPress);
			// 
			// ipAddressTextBox4
			// 
			this.ipAddressTextBox4.Location = new System.Drawing.Point(352, 98);
			this.ipAddressTextBox4.MaxLength = 3;
			this.ipAddressTextBox4.Name = "ipAddressTextBox4";
			this.ipAddressTextBox4.Size = new System.Drawing.Size(28, 19);
			this.ipAddressTextBox4.TabIndex = 7;
			this.ipAddressTextBox4.Text = "0";
			this.ipAddressTextBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.ipAddressTextBox4.TextChanged += new System.EventHandler(this.ipAddressTextBox4_TextChanged);
			this.ipAddressTextBox4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ipAddressTextBox4_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(341, 101);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(7, 12);
			this.label3.TabIndex = 37;
			this.label3.Text = ".";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(300, 101);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(7, 12);
			this.label4.TabIndex = 38;
			this.label4.Text = ".";
			// 
			// usbComboBox
			// 
			this.usbComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.usbComboBox.FormattingEnabled = true;
			this.usbComboBox.Location = new System.Drawing.Point(229, 136);
			this.usbComboBox.Name = "usbComboBox";
			this.usbComboBox.Size = new System.Drawing.Size(151, 20);
			this.usbComboBox.TabIndex = 39;
			this.usbComboBox.SelectedIndexChanged += new System.EventHandler(this.usbComboBox_SelectedIndexChanged);
			// 
			// remoteDeviceRadioButton
			// 
			this.remoteDeviceRadioButton.AutoSize = true;
			this.remoteDeviceRadioButton.Location = new System.Drawing.Point(114, 166);
			this.remoteDeviceRadioButton.Name = "remoteDeviceRadioButton";
			this.remoteDeviceRadioButton.Size = new System.Drawing.Size(95, 16);
			this.remoteDeviceRadioButton.TabIndex = 40;
			this.remoteDeviceRadioButton.TabStop = true;
			this.remoteDeviceRadioButton.Text = "remote device";
			this.remoteDeviceRadioButton.UseVisualStyleBackColor = true;
			this.remoteDeviceRadioButton.CheckedChanged += new System.EventHandler(this.remoteDeviceRadioButton_CheckedChanged);
			// 
			// enabledRemoteAccessCheckBox
			// 
			this.enabledRemoteAccessCheckBox.AutoSize = true;
			this.enabledRemoteAccessCheckBox.Location = new System.Drawing.Point(14, 216);
			this.enabledRemoteAccessCheckBox.Name = "enabledRemoteAccessCheckBox";
			this.enabledRemoteAccessCheckBox.Size = new System.Drawing.Size(136, 16);
			this.enabledRemoteAccessCheckBox.TabIndex = 41;
			this.enabledRemoteAccessCheckBox.Text = "enable remote access";
			this.enabledRemoteAccessCheckBox.UseVisualStyleBackColor = true;
			this.enabledRemoteAccessCheckBox.CheckedChanged += new System.EventHandler(this.enabledRemoteAccessCheckBox_CheckedChanged);
			// 
			// ConnectionSettingPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.enabledRemoteAccessCheckBox);
			this.Controls.Add(this.remoteDeviceRadioButton);
			this.Controls.Add(this.usbComboBox);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ipAddressTextBox4);
			this.Controls.Add(this.ipAddressTextBox3);
			this.Controls.Add(this.ipAddressTextBox2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ipAddressTextBox1);
			this.Controls.Add(this.modelNameLabel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.portLabel);
			this.Controls.Add(this.verifyButton);
			this.Controls.Add(this.usbPortLabel);
			this.Controls.Add(this.ipAddressLabel);
			this.Controls.Add(this.usbRadioButton);
			this.Controls.Add(this.tcpipRadioButton);
			this.Controls.Add(this.modelNameComboBox);
			this.Controls.Add(this.nickNameTextBox);
			this.Controls.Add(this.nickNameLabel);
			this.Name = "ConnectionSettingPage";
			this.Size = new System.Drawing.Size(398, 360);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Icon bytes in base64, decoded into errorProvider's icon by the constructor.
		/// </summary>
		private static readonly string errorIconInc = "AAABAAEAEBAAAAEAIABoBAAAFgAAACgAAAAQAAAAIAAAAAEAIAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAANPc+zVPZq2PIz2TzBswd9YXLHHaFi582jZLkaSMmcpKAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAH+U1IIuTav/HEG4/ww80P8DOeH/Ajbb/wYzvP8IKpb/ESl73mZ5smgAAAAAAAAAAAAAAAAAAAAAAAAAAIic24I7Wrr/HEzd/wlD+v8GQfn/R3P6/0Zx9v8AOOz/ADbj/wUvtf8RKnvhZ3myggAAAAAAAAAAAAAAANnj/jVQa8b/Llrj/x1S/f8aUP3/Vn/8//7+/v/+/v7/WYD6/wA77/8AN+T/BS+2/xIqeuGCkcNAAAAAAAAAAACNoeCjTXDZ/yxf//8tYf//LV///2OJ/v/+/v7//v7+/1B5+/8DP/n/ADru/wA25P8JKpb/O1CWmgAAAAAAAAAAcIjVzEty7v8/bf//QW///z5t//85av//ao7//2KH/v8bUvz/DUj7/wA9+P8AOer/BjO9/xgueskAAAAAAAAAAIGU0cxRePv/Unz//1V///9SfP//XoX///7+/v/+/v7/PW39/xhQ+/8KRfn/ADvz/wI23f8YLXTPAAAAAAAAAACKm9TMYIb7/2WK//9ojv//Zoz//5Wv///+/v7//v7+/3ma//8hV/3/EUn7/wI++P8DOeL/GzF2yQAAAAAAAAAAip7czHmW8v94mv//fJz//3mZ//+xxP///v7+//7+/v+iuP7/KFz+/xdP+/8HQfj/DDvQ/yE6jLQAAAAAAAAAAKy66KONouX/h6X//42o//+Io///xdP+//7+/v/+/v7/tcf+/yxf//8bUvz/CUP6/xxBuP9NY6WaAAAAAAAAAADm7P9Cl6fd/5Sq8f+Zsv//jaj//6m+///+/v7//v7+/4Oh//8uYv//HFP9/xxM3P8uTKzMo6/UVQAAAAAAAAAAAAAAALTC7KObqt3/lavx/4el//94mv//ZIv//1J8//8/bf//LWH//y5a4/86WbvMZXvDjwAAAAAAAAAAAAAAAAAAAAAAAAAAtMLso5en3f+No+X/eZby/2CG+/9Qevv/THPu/01w2P9Qa8bMaH/GdwAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAADm7f9CrLrogoqe3MyKm9TMgZTRzHCJ1aOdreBozNj+UwAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA//+sQfAPrEHgB6xBwAOsQYABrEGAAaxBgAGsQYABrEGAAaxBgAGsQYABrEGAAaxBwAOsQeAHrEHwD6xB//+sQQ==";

	}
}
