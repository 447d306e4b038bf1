/*
 * Keeps the list of registered devices in memory and stores it as an XML document under the
 * application data folder. On Initialize, the component creates the series directory, loads
 * detected firmware info into the list, migrates and reads the device list file, connects a
 * monitor for unsupported firmware to the main form's status watcher, and then renames legacy
 * working folders. Terminate writes the list back. CombinedDeviceInfo holds one device's nickname,
 * connection settings, last valid status and remote management data, and it reads and writes its
 * own XML element, with FirmwareUpdateInfo nested inside it. Loading and saving catch and discard
 * exceptions at the component level, so an unreadable file or a failed write leaves the in-memory
 * list as it was.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Jaltavel;
using Jaltavel.Device;
using BranoZa.Common.RemoteService;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Cryptography;

namespace BranoZa.Components.DeviceSetting
{
	public class CombinedDeviceInfoComponent : AbstractCombinedDeviceInfoComponent
	{
		const string DEVICE_LIST_FILE_NAME = "DeviceList.xml";
		/// <summary>
		/// The root element name and its two attributes are written by CreateDeviceListXml;
		/// LoadDeviceList checks only the root element name.
		/// </summary>
		const string DEVICELIST_XML_ROOT_NODE = "DeviceList";
		const string DEVICELIST_XML_ROOT_ATTR_VER = "Version";
		const string DEVICELIST_XML_ROOT_ATTR_Edition = "Edition";

		/// <summary>
		/// There is one list instance for the component's lifetime. Loads fill it, saves serialize
		/// it, and the monitor reaches it through a handler rather than holding its own copy.
		/// </summary>
		protected CombinedDeviceInfoList combinedDeviceInfoList = new CombinedDeviceInfoList();
		/// <summary>
		/// Created together with the component, but connected only when the main form is a
		/// DeviceInfoApplicationForm.
		/// </summary>
		UnsupportedFmiMonitor unsupportedFmiMonitor = new UnsupportedFmiMonitor();

		#region Initialize

		public CombinedDeviceInfoComponent()
		{
			order = 100;
		}

		public override void Initialize(Assembly assembly, BranoZaContext owner)
		{
			// Base initialization runs first; later steps such as DeviceListFilePath read the
			// inherited owner field.
			base.Initialize(assembly, owner);

			this.DeviceSeriesDirectory = new DeviceSeriesDirectory();
			this.DeviceSeriesDirectory.Initialize();

			// The firmware info list is assigned before LoadDeviceList fills the device entries.
			combinedDeviceInfoList.FirmwareInfoList = this.DeviceSeriesDirectory.LoadDetectedFmi();

			// Migration of the file runs before it is read, so LoadDeviceList sees the migrated
			// file.
			RcfCodecFile.MigrateToRcf(this.DeviceListFilePath);
			LoadDeviceList(this.DeviceListFilePath);

			InitializeUnsupportedFmiMonitor(owner);

			// Runs last because it renames folders for the entries LoadDeviceList has just read,
			// and it may save the list.
			Migrate_VS640_WorkingFolder();
		}

		void InitializeUnsupportedFmiMonitor(BranoZaContext owner)
		{
			// The as-cast yields null for any other form type. The method then returns, and the
			// monitor stays unconnected, with no event subscription and no registration.
			var mainForm = owner.MainForm as BranoZa.Components.DeviceSetting.DeviceInfoApplicationForm;
			if (null == mainForm)
				return;

			this.unsupportedFmiMonitor.BalloonTip = mainForm.BalloonTip;
			this.unsupportedFmiMonitor.Owner = mainForm;
			this.unsupportedFmiMonitor.StatusWatcher = mainForm.StatusWatcher;
			// These handlers are lambdas, so the monitor reads the owner's culture and this
			// component's list at each call instead of values captured now.
			this.unsupportedFmiMonitor.GetCurrentCultureHandler     = () => owner.Culture;
			this.unsupportedFmiMonitor.GetCombinedDeviceInfoListHandler = () => this.combinedDeviceInfoList;

			// From here on, status changes from the main form's watcher reach the monitor.
			mainForm.StatusWatcher.StatusChanged += this.unsupportedFmiMonitor.DeviceStatusChanged;

			// Registration happens after every property above is set, so the manager receives a
			// fully wired monitor.
			UpdateLatestInfoManager.Register(this.unsupportedFmiMonitor);
		}

		#endregion Initialize

		#region Termination

		public override void Terminate()
		{
			base.Terminate();

			// Saves on shutdown after base termination; SaveDeviceList swallows any failure.
			SaveCombinedDeviceInfoList(false);
		}
		#endregion Termination

		#region Load/Save device information

		public void LoadCombinedDeviceInfoList()
		{
			// Reads the file into the existing list; a missing or unreadable file leaves the list
			// unchanged.
			this.LoadDeviceList(this.DeviceListFilePath);
		}

		public void SaveCombinedDeviceInfoList()
		{
			// Parameterless form, also called by the folder migration after renaming.
			SaveCombinedDeviceInfoList(true);
		}

		public void SaveCombinedDeviceInfoList(bool saveForVersaWorks)
		{
			// Locks on the component, so two saves through this component do not write the file at
			// the same time.
			lock(this)
			{
				this.SaveDeviceList(this.DeviceListFilePath);
			}
		}

		/// <summary>
		/// Builds the whole document first and then writes it in one call.
		/// </summary>
		void SaveDeviceList(string filePath)
		{
			try
			{
				// Any exception, from building the XML or from writing it, is caught and dropped,
				// so callers get no sign that the save failed.
				CreateDeviceListXml().SaveAsRcf(filePath);
			}
			catch (Exception)
			{}
		}

		XmlDocument CreateDeviceListXml()
		{
			XmlDocument document = new XmlDocument();
			// The declaration is appended before the root, so it comes first in the document.
			document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", ""));

			XmlNode root = document.CreateElement(DEVICELIST_XML_ROOT_NODE);

			XmlAttribute attrVer = document.CreateAttribute(DEVICELIST_XML_ROOT_ATTR_VER);
			// Records the version of the assembly containing this code in dotted form, such as
			// 1.2.3.4.
			attrVer.InnerText = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			root.Attributes.Append(attrVer);

			// The attribute variable is reused for the edition; Append has already attached the
			// version attribute.
			attrVer = document.CreateAttribute(DEVICELIST_XML_ROOT_ATTR_Edition);
			attrVer.InnerText = owner.EditionName;
			root.Attributes.Append(attrVer);

			// When the list returns null, no child is added and the root carries only its two
			// attributes.
			XmlNode listXml = combinedDeviceInfoList.Save(document);
			if (null != listXml)
				root.AppendChild(listXml);

			document.AppendChild(root);

			return document;
		}

		/// <summary>
		/// Each missing level (document, root element, list element) stops the load quietly and
		/// leaves the list as it was.
		/// </summary>
		void LoadDeviceList(string filePath)
		{
			try
			{
				// A null document means there is nothing to read.
				XmlDocument document = RcfCodecFile.LoadRcfOrPlain(filePath);
				if (null == document)
					return;

				// The selection is relative to the document node, so only a root element with
				// exactly this name matches.
				XmlNode root = document.SelectSingleNode(DEVICELIST_XML_ROOT_NODE);
				if (null != root)
				{
					// The list supplies its own element name, so CombinedDeviceInfoList decides
					// the layout of the entries.
					XmlNode listNode = root.SelectSingleNode(combinedDeviceInfoList.RootNodeString);
					if (null != listNode)
						combinedDeviceInfoList.Load(listNode);
				}
			}
			catch (System.IO.FileNotFoundException)
			{}
			catch (System.Exception)
			{}
		}
		#endregion Load/Save device information

		#region Public properties

		public CombinedDeviceInfoList CombinedDeviceInfoList
		{
			get { return combinedDeviceInfoList; }
		}

		private string DeviceListFilePath
		{
			// Recomputed on every access from owner.ApplicationDataPath; for example, a data path
			// of C:\Data gives C:\Data\DeviceList.xml.
			get	{ return Path.Combine(owner.ApplicationDataPath, DEVICE_LIST_FILE_NAME); }
		}

		private string DeviceListFilePath_SystemRoot
		{
			// Uses the same file name, placed under the series directory's user path instead of
			// the application data folder.
			get	{ return Path.Combine(this.DeviceSeriesDirectory.DeviceDirectoryPath_SystemRoot_User, DEVICE_LIST_FILE_NAME); }
		}

		/// <summary>
		/// Initialize assigns a new instance here; the property is null before that.
		/// </summary>
		public DeviceSeriesDirectory DeviceSeriesDirectory { get; protected set; }

		#endregion Public properties

		#region For compatibility

		/// <summary>
		/// Renames working folders, and the names stored for them, when the name begins with a
		/// fixed legacy prefix, putting the device's MIB model name in place of that text.
		/// </summary>
		void Migrate_VS640_WorkingFolder()
		{
			bool needSave = false;

			// Working folders live in a DeviceHistory folder inside the application data path.
			string rootDirPath = Path.Combine(owner.ApplicationDataPath, "DeviceHistory");

			foreach (CombinedDeviceInfo combDevInfo in combinedDeviceInfoList)
			{
				// Only entries whose working folder name starts with the prefix are touched. After
				// renaming they no longer start with it unless the model name itself does, so
				// later starts skip them.
				if (!combDevInfo.WorkingFolderName.StartsWith("VersaCAMM VS"))
					continue;

				var modelName = combDevInfo.ModelInfo.MibModelName;
				if( string.IsNullOrEmpty(modelName))
				{
					// A null or empty MIB name falls back to a fixed default model name.
					modelName = "VS-640";
				}
				var oldDirName = combDevInfo.WorkingFolderName;
				// Replace changes every occurrence of the prefix, not only the leading one; for
				// example, "<prefix> 123" with model "M-1" becomes "M-1 123".
				var newDirName = combDevInfo.WorkingFolderName.Replace( "VersaCAMM VS", modelName);
				try
				{
					var oldPath = Path.Combine(rootDirPath, oldDirName);
					var newPath = Path.Combine(rootDirPath, newDirName);
					// The folder is moved only when the old one exists; an entry without a folder
					// still gets its stored name updated.
					if (Directory.Exists(oldPath))
					{
						Directory.Move(oldPath, newPath);
					}
				}
				catch (Exception) { }

				// The stored name is updated whether or not the move succeeded, because exceptions
				// from the move are swallowed above.
				combDevInfo.WorkingFolderName = newDirName;
				needSave = true;
			}

			// A single save covers all renamed entries, and nothing is written when no entry
			// matched.
			if (needSave)
				SaveCombinedDeviceInfoList();
		}

		#endregion For compatibility
	}
	
	/// <summary>
	/// 機器の状態を格納するクラスです
	/// </summary>
	public class CombinedDeviceInfo : ICombinedDeviceInfo, IDeviceInfo, IXmlIO, ICloneable
	{
		/// <summary>
		/// These strings start out empty, so Save writes empty attributes for a device that was
		/// never loaded or edited.
		/// </summary>
		private string nickName = String.Empty;
		private string seriesName = String.Empty;
		private string workingFolderName = String.Empty;
		private string currentVersionNumber = String.Empty;
		/// <summary>
		/// Holds the current device info. lastValidDeviceInfo keeps a copy taken whenever a
		/// non-null status was last set or loaded.
		/// </summary>
		private DeviceInfo deviceInfo = new DeviceInfo();
		private DeviceInfo lastValidDeviceInfo = new DeviceInfo();

		/// <summary>
		/// Load never sets this field, so it stays null unless assigned. Save then takes the MIB
		/// name from lastValidDeviceInfo.
		/// </summary>
		private ModelInfo modelInfo;
		private FirmwareInfo firmwareInfo;
		/// <summary>
		/// Load sets this to the MIB model name; the Tag property exposes it.
		/// </summary>
		private object tag;

		private const int INITIAL_ID = 100;
		/// <summary>
		/// A static counter shared by all instances. Each constructor call takes the current value
		/// and then advances it, so IDs start at 100 and rise by one per instance, including
		/// instances made by Clone.
		/// </summary>
		private static int currId = INITIAL_ID;

		private FirmwareUpdateInfo firmwareUpdateInfo = new FirmwareUpdateInfo();
		private RemoteManagementInfo remoteManagementInfo = new RemoteManagementInfo(); 
		private RemoteServiceSetting remoteServiceSetting = new RemoteServiceSetting();
		
		const string XML_ROOT_NODE = "CombinedDeviceInfo";
		const string XML_NICKNAME_ATTR = "NickName";
		const string XML_SERIES_ATTR = "SeriesName";
		const string XML_WORKINGFOLDER_NODE = "WorkingFolderName";
		const string XML_CURRENTVERSION_NUMBER = "CurrentVersionNumber";

		const string XML_CONNECTIONSETTING_NODE = "ConnectionSetting";
		const string XML_CONNECTIONSETTING_VERIFYTYPE = "VerifyingDeviceType";
		const string XML_CONNECTIONSETTING_PORTTYPE = "PortType";
		const string XML_CONNECTIONSETTING_IPADDRESS = "IpAddress";
		const string XML_CONNECTIONSETTING_PORTNAME = "PortName";
		const string XML_CONNECTIONSETTING_ENABLEDREMOTE = "RemoteAccess";

		const string XML_MODELINFO_NODE = "ModelInfo";
		const string XML_MODELINFO_LONGNAME = "LongModelName";
		const string XML_MODELINFO_MIBNAME = "MibModelName";
		const string XML_MODELINFO_SERIALNUMBER = "SerialNumber";
		const string XML_MODELINFO_FMIVERSION = "FmiVersion";

		const string XML_REMOTEMANAGEMENTINFO_NODE = "RemoteManagementInfo";
		const string XML_REMOTEMANAGEMENTINFO_COMPUTERNAME = "ComputerName"; 
		const string XML_REMOTEMANAGEMENTINFO_INSTALLATIONID = "InstallationId";
		const string XML_REMOTEMANAGEMENTINFO_BRIVAVOID = "BrivaVoId";
		const string XML_REMOTEMANAGEMENTINFO_SETUPDATETIME = "SetupDateTime";
		const string XML_REMOTEMANAGEMENTINFO_MAXEVENTSEQUENCENUMBER = "MaxEventSequenceNumber";
		const string XML_REMOTEMANAGEMENTINFO_UPLOADDATETIME = "LastUploadDateTime";
		const string XML_REMOTEMANAGEMENTINFO_REPLACE_EVENTNUMBER_UPLOAD_NEEDED = "ReplaceEventNumberUploadNeeded";

		const string XML_EVENTMAILINFO_NODE = "EventMailInfo";
		/// <summary>
		/// int.MinValue marks an unset ID. The id field starts with it, but both constructors
		/// replace it with a counter value.
		/// </summary>
		public const int INVALID_ID = int.MinValue;


		const string XML_FIRMWAREUPDATEINFO_NODE = "FirmwareUpdateInfo";

		const string XML_APPLIEDSETTINGNAME_NODE = "AppliedSettingName";

		private int id = INVALID_ID;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CombinedDeviceInfo()
		{
			// ID自動採番
			this.id = currId++;

			// GUIDは常に再生成されている仕組み
			this.Guid = System.Guid.NewGuid();
		}

		public CombinedDeviceInfo(string nickName)
			: this()
		{
			this.nickName = nickName;
			this.deviceInfo.IpAddress = IPAddress.Any;
		}

		/// <summary>
		/// デバイス情報を設定して格納する時に呼び出す.
		/// 
		/// 有効なデバイス情報を保持しているか、判定する時に
		/// 使用する.
		/// </summary>
		/// <param name="status"></param>
		public void SetDeviceStatus(DeviceStatus status)
		{
			// The current status is replaced even with null. Only a non-null status is copied into
			// lastValidDeviceInfo, so the last valid snapshot survives a cleared status.
			this.deviceInfo.DeviceStatus = status;
			if (null != status)
				this.lastValidDeviceInfo.Copy(this.deviceInfo);
		}

		/// <summary>
		/// 保持しているデバイス情報が有効な情報かどうか調べる
		/// </summary>
		/// <returns></returns>
		public bool IsDeviceInfoValid()
		{
			// Validity needs firmware info plus a model name and serial number that are not the
			// empty string, all taken from the current device info rather than the last valid
			// copy.
			if (null == FirmwareInfo)
				return false;

			if(DeviceInfo.ModelName == String.Empty)
				return false;
			
			if(DeviceInfo.SerialNumber == String.Empty)
				return false;
			
			return true;
		}

		public ActiveDeviceStatus.ActiveStatusKeyType ActiveStatusKeyType
		{
			// Derived on each read from the current status, not from the last valid one.
			get { return ActiveDeviceStatus.GetMostPriorityStatus(this.deviceInfo.DeviceStatus); }
		}

		public string GetActiveStatusString()
		{
			// Missing firmware info maps to DeviceType.UnKnown instead of failing.
			return ActiveDeviceStatus.GetActiveString( deviceInfo.DeviceStatus, firmwareInfo==null ? DeviceType.UnKnown : firmwareInfo.DeviceType );
		}

		public string MakeWorkingFolderName()
		{
			// Uses the last valid status, so the name can be built while the current status is
			// null. Without a last valid status, the stored name is returned unchanged.
			DeviceStatus status = this.LastValidDeviceInfo.DeviceStatus;
			if (null != status)
				this.workingFolderName = MakeWorkingFolderName(status);
			return this.workingFolderName;
		}

		public static string MakeWorkingFolderName(DeviceStatus status)
		{
			if (null == status)
				throw new ArgumentNullException("status");

			// Model and serial are joined by one space; for example, model "AB-1" and serial
			// "12345" give "AB-1 12345".
			return string.Format("{0} {1}", status.ModelName, status.SerialNumber);
		}

		#region Public properties

		/// <summary>
		/// マシンの名前
		/// <remarks>In Japanese, it presents "machine nick name as you like."</remarks>
		/// </summary>
		public string NickName
		{
			get { return this.nickName; }
			set { this.nickName = value; }
		}

		public string SeriesName
		{
			get { return this.seriesName; }
			set { this.seriesName = value; }
		}

		/// <summary>
		/// 作業用フォルダの名前
		/// <remarks>現在のデバイスモデル名とシリアル番号を元に作成する.</remarks>
		/// </summary>
		public string WorkingFolderName
		{
			get { return this.workingFolderName; }
			set { this.workingFolderName = value; }
		}

		/// <summary>
		/// バージョン番号
		/// </summary>
		public string CurrentVersionNumber
		{
			get { return this.currentVersionNumber; }
			set { this.currentVersionNumber = value; }
		}

		public bool IsWorkingFolderNameValid
		{
			// Only the empty string counts as invalid.
			get { return this.WorkingFolderName != String.Empty; }
		}

		/// <summary>
		/// 装置情報を参照する
		/// </summary>
		public DeviceInfo DeviceInfo
		{
			get { return this.deviceInfo; }
		}

		/// <summary>
		/// 直近の有効な Device Info を参照する
		/// </summary>
		public DeviceInfo LastValidDeviceInfo
		{
			get { return this.lastValidDeviceInfo; }
		}

		/// <summary>
		/// 正常に認証された時のサマリ情報
		/// </summary>
		public string VerifiedConnectionSummary { get; set; }


		public FirmwareUpdateInfo FirmwareUpdateInfo
		{
			get { return this.firmwareUpdateInfo; }
		}


		/// <summary>
		/// 遠隔管理情報を取得する
		/// </summary>
		public RemoteManagementInfo RemoteManagementInfo
		{
			get { return this.remoteManagementInfo; }
			set { this.remoteManagementInfo = value; }
		}

		public RemoteServiceSetting RemoteServiceSetting
		{
			get { return this.remoteServiceSetting; }
			set { this.remoteServiceSetting = value; }
		}

		/// <summary>
		/// モデル情報を取得する
		/// </summary>
		public ModelInfo ModelInfo
		{
			get { return this.modelInfo; }
			set { this.modelInfo = value; }
		}

		/// <summary>
		/// FMイメージを取得する
		/// </summary>
		public FirmwareInfo FirmwareInfo
		{
			get { return this.firmwareInfo; }
			set 
			{ 
				// A null value clears the firmware info but keeps SeriesName; a non-null value
				// overwrites SeriesName with the firmware's series.
				this.firmwareInfo = value;
				if (null != this.firmwareInfo)
				{
					this.SeriesName = this.firmwareInfo.SeriesName;
				}
			}
		}

		public int ID
		{
			get { return this.id; }
			set { this.id = value; }
		}

		/// <summary>
		/// The constructor sets a fresh Guid; Load and Copy may overwrite it.
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		/// ステータス画像を参照する
		/// </summary>
		public Image CurrentDeviceStatusIconImage
		{
			// Looked up again on each read from the current active status.
			get { return DeviceStatusIcon.GetStatusIcon(ActiveStatusKeyType); }
		}
		#endregion Public properties

		#region < ICombined/DeviceInfo >
		public string Name
		{
			get { return this.NickName; }
			set { this.NickName = value; }
		}

		public Image Image
		{
			get { return this.CurrentDeviceStatusIconImage; }
			// The setter ignores the value; the image always comes from the status.
			set { }
		}

		public bool IsManaged 
		{
			get 
			{
                string userName = "";

                // A device with no remote management info or an empty computer name counts as
                // unmanaged.
                if (this.RemoteManagementInfo != null)
                {
                    userName = this.RemoteManagementInfo.ComputerName;
                }

                if (!string.IsNullOrEmpty(userName))
				    return true;

				return false;
			}
		}
		#endregion

		/// <summary>
		/// XML から値をロードする
		/// </summary>
		/// <param name="node"></param>
		public void Load(XmlNode node)
		{
			// Without a NickName attribute, the whole node is ignored and every field keeps its
			// prior value.
			XmlAttribute attribute = node.Attributes[XML_NICKNAME_ATTR];
			if(attribute == null)
				return;
			this.nickName = attribute.InnerText;
			XmlNode childNode;

			//
			// Series name
			//
			attribute = node.Attributes[XML_SERIES_ATTR];
			if( null != attribute )
			{
				this.seriesName = attribute.Value;
			}

			//
			// WorkingFolder
			//
			attribute = node.Attributes[XML_WORKINGFOLDER_NODE];
			if(attribute != null)
				this.workingFolderName = attribute.Value;
            attribute = node.Attributes["Guid"];
            if (attribute != null)
            {
                try
                {
                    // A malformed Guid string throws here and is ignored, which keeps the Guid
                    // generated at construction.
                    this.Guid = new Guid(attribute.Value);
                }
                catch (Exception) { }
            }

			//
			// Device info
			//
			XmlNode connectionNode = node.SelectSingleNode(XML_CONNECTIONSETTING_NODE);
			if (null != connectionNode)
			{
				attribute = connectionNode.Attributes[XML_CONNECTIONSETTING_VERIFYTYPE];
				if(attribute != null)
				{
					try
					{
						// Enum.Parse with this overload is case-sensitive; when parsing fails, the
						// earlier value stays.
						this.deviceInfo.VerifyingDeviceType = (VerifyingDeviceType)System.Enum.Parse(typeof(VerifyingDeviceType), attribute.InnerText);
					}
						// enum.parse のサポートしていない文字列引数    
					catch(System.Exception)
					{}
				}

                attribute = connectionNode.Attributes[XML_CONNECTIONSETTING_PORTTYPE];
				if(attribute != null)
				{
					try
					{
						this.deviceInfo.ConnectionType = (ConnectionType)System.Enum.Parse(typeof(ConnectionType), attribute.InnerText);
					}
						// enum.parse のサポートしていない文字列引数
					catch(System.Exception)
					{}
				}

				XmlAttribute ipAddressAttr = connectionNode.Attributes[XML_CONNECTIONSETTING_IPADDRESS];
				IPAddress ipAddress;
				// Text that is not an IP address leaves the current address unchanged.
				if (null != ipAddressAttr && IPAddress.TryParse(ipAddressAttr.InnerText, out ipAddress))
				{
					this.deviceInfo.IpAddress = ipAddress;
				}

				XmlAttribute portNameAttr = connectionNode.Attributes[XML_CONNECTIONSETTING_PORTNAME];
				if (null != portNameAttr)
				{
					this.deviceInfo.UsbPortName = portNameAttr.InnerText;
				}

				System.Xml.XmlAttribute remoteAccessAttr = connectionNode.Attributes[XML_CONNECTIONSETTING_ENABLEDREMOTE];
				if( null != remoteAccessAttr)
				{
					bool isRemote = false;
					// Only "true" or "false", in any letter case, are accepted; any other text
					// leaves the flag unchanged.
					if( bool.TryParse( remoteAccessAttr.InnerText, out isRemote))
					{
						this.deviceInfo.IsEnabledRemoteAccess = isRemote;
					}
				}
			}

			XmlNode modelInfoNode = node.SelectSingleNode(XML_MODELINFO_NODE);
			if (null != modelInfoNode)
			{
				string longModelName = string.Empty;
				string mibName = string.Empty;

				XmlAttribute longModelInfoAttr = modelInfoNode.Attributes[XML_MODELINFO_LONGNAME];
				if (null != longModelInfoAttr)
				{
					longModelName = longModelInfoAttr.InnerText;
				}
				XmlAttribute mibNameAttr = modelInfoNode.Attributes[XML_MODELINFO_MIBNAME];
				if (null != mibNameAttr)
				{
					mibName = mibNameAttr.InnerText;
					this.tag = mibName;
				}

				// A new status is built only from the stored attributes; attributes that are
				// absent leave the DeviceStatus defaults in place.
				DeviceStatus status = new DeviceStatus();
				status.ModelName	= mibName;

				XmlAttribute serialNumberAttr = modelInfoNode.Attributes[XML_MODELINFO_SERIALNUMBER];
				if (null != serialNumberAttr)
					status.SerialNumber = serialNumberAttr.InnerText;

				attribute = modelInfoNode.Attributes["FirmwareVersion"];
				if(null != attribute)
					status.FirmwareVersion = attribute.Value;

				XmlAttribute fmiVersionAttr = modelInfoNode.Attributes[XML_MODELINFO_FMIVERSION];
				if (null != fmiVersionAttr)
					status.FmiVersion = fmiVersionAttr.InnerText;
				
				// Assigned directly rather than through SetDeviceStatus, then copied explicitly,
				// so the last valid info matches the loaded status.
				this.deviceInfo.DeviceStatus = status;

				this.lastValidDeviceInfo.Copy(this.deviceInfo);

				childNode = modelInfoNode.SelectSingleNode("Summary");
				if (null != childNode)
					VerifiedConnectionSummary = childNode.InnerText;
			}

			childNode = node.SelectSingleNode(XML_REMOTEMANAGEMENTINFO_NODE);
			if (null != childNode)
			{
				// Values are read into the existing remoteManagementInfo object rather than a new
				// one.
				this.LoadRemoteManagementInfo(childNode);
			}

			// FirmwareUpdateInfo supplies its own element name, which keeps this lookup in step
			// with what its Save writes.
			childNode = node.SelectSingleNode(this.FirmwareUpdateInfo.RootNodeString);
			if (null != childNode)
				this.FirmwareUpdateInfo.Load(childNode);
		}

		/// <summary>
		/// 遠隔管理情報を読み込む.
		/// </summary>
		/// <param name="node"></param>
		private void LoadRemoteManagementInfo(XmlNode node)
		{
			// The BrivaVoId attribute fills WelsalioID, and SaveRemoteManagementInfo writes the
			// same attribute from the same property.
			XmlAttribute attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_BRIVAVOID];
			if (null != attribute)
				this.remoteManagementInfo.WelsalioID = attribute.Value;

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_INSTALLATIONID];
			if (null != attribute)
				this.remoteManagementInfo.InstallationID = attribute.Value;

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_COMPUTERNAME];
			if (null != attribute)
				this.remoteManagementInfo.ComputerName = attribute.Value;

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_SETUPDATETIME];
			if (null != attribute)
				this.remoteManagementInfo.SetupDateTime = attribute.Value.ParseUtcTime();

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_UPLOADDATETIME];
			if (null != attribute)
				this.remoteManagementInfo.LastUploadDateTime = attribute.Value.ParseUtcTime();

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_MAXEVENTSEQUENCENUMBER];
			if (null != attribute)
				this.remoteManagementInfo.MaxEventSequenceNumber = uint.Parse(attribute.Value);

			attribute = node.Attributes[XML_REMOTEMANAGEMENTINFO_REPLACE_EVENTNUMBER_UPLOAD_NEEDED];
			if (null != attribute)
				this.remoteManagementInfo.ReplaceEventNumberUploadNeeded	= bool.Parse(attribute.Value);
		}

		/// <summary>
		/// 装置情報をXMLで返す
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public XmlNode Save(XmlDocument document)
		{
			XmlNode node = document.CreateElement(XML_ROOT_NODE);
			XmlNode childNode;

			XmlAttribute attribute = document.CreateAttribute(XML_NICKNAME_ATTR);
			attribute.InnerText = this.nickName;
			node.Attributes.Append(attribute);

			attribute = document.CreateAttribute(XML_SERIES_ATTR);
			attribute.InnerText = this.seriesName;
			node.Attributes.Append(attribute);

			attribute = document.CreateAttribute(XML_WORKINGFOLDER_NODE);
			attribute.InnerText = this.workingFolderName;
			node.Attributes.Append(attribute);

			attribute = document.CreateAttribute("Guid");
			// Written in the default hyphenated form, which the Guid constructor in Load parses
			// back.
			attribute.InnerText = this.Guid.ToString();
			node.Attributes.Append(attribute);


			XmlNode connectionNode = document.CreateElement(XML_CONNECTIONSETTING_NODE);

			XmlAttribute typeAttr = document.CreateAttribute(XML_CONNECTIONSETTING_VERIFYTYPE);
			typeAttr.InnerText = this.deviceInfo.VerifyingDeviceType.ToString();
			connectionNode.Attributes.Append(typeAttr);

			XmlAttribute portTypeAttr = document.CreateAttribute(XML_CONNECTIONSETTING_PORTTYPE);
			portTypeAttr.InnerText = this.deviceInfo.ConnectionType.ToString();
			connectionNode.Attributes.Append(portTypeAttr);

			XmlAttribute ipAddressAttr = document.CreateAttribute(XML_CONNECTIONSETTING_IPADDRESS);
			ipAddressAttr.InnerText = this.deviceInfo.IpAddress.ToString();
			connectionNode.Attributes.Append(ipAddressAttr);

			XmlAttribute userPortNameAttr = document.CreateAttribute(XML_CONNECTIONSETTING_PORTNAME);
			userPortNameAttr.InnerText = this.deviceInfo.UsbPortName;
			connectionNode.Attributes.Append(userPortNameAttr);

			// The connection element is attached before its last attribute is added. Because it is
			// attached by reference, the RemoteAccess attribute still appears in the output.
			node.AppendChild(connectionNode);

			XmlAttribute remoteAccessAttr = document.CreateAttribute(XML_CONNECTIONSETTING_ENABLEDREMOTE);
			remoteAccessAttr.InnerText = this.deviceInfo.IsEnabledRemoteAccess.ToString();
			connectionNode.Attributes.Append(remoteAccessAttr);


			XmlNode modelInfoNode = document.CreateElement(XML_MODELINFO_NODE);

			XmlAttribute longModelNameAttr = document.CreateAttribute(XML_MODELINFO_LONGNAME);
			// An entry whose description was not found at load has no modelInfo; it keeps the MIB
			// model name it was loaded with.
			longModelNameAttr.InnerText = this.modelInfo == null ? string.Empty : this.modelInfo.LongModelName;
			modelInfoNode.Attributes.Append(longModelNameAttr);

			XmlAttribute mibModelNameAttr = document.CreateAttribute(XML_MODELINFO_MIBNAME);
			// The fallback is the last valid model name, which Load filled from the stored MIB
			// attribute.
			mibModelNameAttr.InnerText = this.modelInfo == null ? this.lastValidDeviceInfo.ModelName : this.modelInfo.MibModelName;
			modelInfoNode.Attributes.Append(mibModelNameAttr);

			// シリアルナンバーはMIBで認証している場合がありえるので、
			// 全部直近の有効な機器情報から取得する
			XmlAttribute serialNumberAttr = document.CreateAttribute(XML_MODELINFO_SERIALNUMBER);
			serialNumberAttr.InnerText = this.lastValidDeviceInfo.SerialNumber;
			modelInfoNode.Attributes.Append(serialNumberAttr);

			attribute = document.CreateAttribute("FirmwareVersion");
			attribute.Value = this.lastValidDeviceInfo.FirmwareVersion;
			modelInfoNode.Attributes.Append(attribute);

			XmlAttribute fmiVersionAttr = document.CreateAttribute(XML_MODELINFO_FMIVERSION);
			fmiVersionAttr.InnerText = this.lastValidDeviceInfo.FmiVersion;
			modelInfoNode.Attributes.Append(fmiVersionAttr);

			childNode = document.CreateElement("Summary");
			// The Summary element is written even when VerifiedConnectionSummary was never set.
			childNode.InnerText = VerifiedConnectionSummary;
			modelInfoNode.AppendChild(childNode);

			node.AppendChild(modelInfoNode);


			// The remote management and firmware update children are always written, so both
			// sections are present for the next Load.
			childNode = this.SaveRemoteManagementInfo(document);
			node.AppendChild(childNode);

			childNode = this.FirmwareUpdateInfo.Save(document);
			node.AppendChild(childNode);

			return node;
		}

		/// <summary>
		/// 遠隔管理情報関連プロパティを XML 化する.
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		private XmlNode SaveRemoteManagementInfo(XmlDocument document)
		{
			XmlNode node = document.CreateElement(XML_REMOTEMANAGEMENTINFO_NODE);

			// ID
			XmlAttribute attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_BRIVAVOID);
			attr.Value = this.remoteManagementInfo.WelsalioID;
			node.Attributes.Append(attr);

			// インストレーション ID
			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_INSTALLATIONID);
			attr.Value = this.remoteManagementInfo.InstallationID;
			node.Attributes.Append(attr);

			// コンピュータ名			
			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_COMPUTERNAME);
			attr.Value = this.remoteManagementInfo.ComputerName;
			node.Attributes.Append(attr);

			// 遠隔管理の設定を行った日時
			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_SETUPDATETIME);
			// Both times use the universal sortable pattern "u" and are formatted as stored, with
			// no time zone conversion.
			attr.Value= this.remoteManagementInfo.SetupDateTime.ToString("u");
			node.Attributes.Append(attr);

			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_UPLOADDATETIME);
			attr.Value = this.remoteManagementInfo.LastUploadDateTime.ToString("u");
			node.Attributes.Append(attr);

			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_MAXEVENTSEQUENCENUMBER);
			attr.Value = this.remoteManagementInfo.MaxEventSequenceNumber.ToString();
			node.Attributes.Append(attr);

			attr = document.CreateAttribute(XML_REMOTEMANAGEMENTINFO_REPLACE_EVENTNUMBER_UPLOAD_NEEDED);
			attr.Value = this.remoteManagementInfo.ReplaceEventNumberUploadNeeded.ToString();
			node.Attributes.Append(attr);
			return node;
		}

		public string RootNodeString
		{
			get { return XML_ROOT_NODE; }
		}

		#region Incompatibility

		public object Tag
		{
			get	{ return this.tag; }
			set	{ this.tag = value; }
		}

		#endregion Incompatibility


		/// <summary>
		/// コピー
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dest"></param>
		public static void Copy(CombinedDeviceInfo src, CombinedDeviceInfo dest)
		{
			// Plain fields are copied, including ID and Guid, so the destination identifies as the
			// same device.
			dest.nickName	= src.nickName;
			dest.seriesName	= src.seriesName;
			dest.workingFolderName	= src.workingFolderName;
			dest.currentVersionNumber = src.currentVersionNumber;
			dest.ID				= src.ID;
			dest.Guid			= src.Guid;
			dest.deviceInfo.VerifyingDeviceType = src.deviceInfo.VerifyingDeviceType;
			dest.deviceInfo.IpAddress			= src.deviceInfo.IpAddress;
			dest.deviceInfo.UsbPortName			= src.deviceInfo.UsbPortName;
			// DeviceStatus is copied by reference, so both instances share one status object.
			dest.DeviceInfo.DeviceStatus		= src.deviceInfo.DeviceStatus;
			dest.deviceInfo.ConnectionType	= src.deviceInfo.ConnectionType;
			dest.deviceInfo.IsEnabledRemoteAccess = src.deviceInfo.IsEnabledRemoteAccess;

			// These assignments share objects rather than copying them: afterwards,
			// lastValidDeviceInfo, the remote management info, the service setting and the
			// firmware info all refer to the source's instances, so a change made through one is
			// seen through the other.
			dest.lastValidDeviceInfo = src.lastValidDeviceInfo;
			dest.VerifiedConnectionSummary = src.VerifiedConnectionSummary;
			dest.modelInfo					= (src.modelInfo == null) ? null : ((Information<ModelInfo>)src.modelInfo).Clone() as ModelInfo;
			// Only these two firmware update fields are copied, into the destination's own object.
			dest.firmwareUpdateInfo.DownloadedFileName  = src.firmwareUpdateInfo.DownloadedFileName;
			dest.firmwareUpdateInfo.NewestVersionNumber = src.firmwareUpdateInfo.NewestVersionNumber;
			dest.remoteManagementInfo		= src.remoteManagementInfo;
			dest.remoteServiceSetting		= src.remoteServiceSetting;
			dest.modelInfo					= src.modelInfo;
			dest.firmwareInfo				= src.firmwareInfo;
		}

		#region < ICloneable >
		/// <summary>
		/// CombinedDeviceInfoのコピーを生成する
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The new instance takes an ID from the static counter; Copy then overwrites it with
			// the source's ID and Guid, but the counter has still advanced.
			CombinedDeviceInfo newInfo = new CombinedDeviceInfo();
			CombinedDeviceInfo.Copy(this, newInfo);
			return newInfo;
		}
		#endregion
	}


	/// <summary>
	/// Firmware 更新情報を取得する
	/// </summary>
	public class FirmwareUpdateInfo : IXmlIO, ICloneable
	{
		/// <summary>
		/// 最新バージョンの管理番号
		/// </summary>
		private string newestVersionNumber = String.Empty;

		/// <summary>
		/// ダウンロード済みファイルの管理番号
		/// </summary>
		private string downloadedFileName = String.Empty;


		const string XML_ROOT_NODE = "FirmwareUpdateInfo";
		const string XML_LATEST_VERSION_NUMBER = "LatestVersionNumber";
		const string XML_DOWNLOADED_FILENAME = "DownloadedFileName";

		public string NewestVersionNumber
		{
			get	{ return this.newestVersionNumber; }
			set	{ this.newestVersionNumber = value; }
		}

		public string DownloadedFileName
		{
			get	{ return this.downloadedFileName; }
			set	{ this.downloadedFileName = value; }
		}

		public void Load(XmlNode node)
		{
			// Missing attributes keep the current values, which are empty strings for a new
			// instance.
			XmlAttribute attribute = node.Attributes[XML_LATEST_VERSION_NUMBER];
			if (null != attribute)
				this.newestVersionNumber = attribute.InnerText;
			attribute = node.Attributes[XML_DOWNLOADED_FILENAME];
			if (null != attribute)
				this.downloadedFileName = attribute.InnerText;
		}

		public XmlNode Save(XmlDocument document)
		{
			XmlNode node = document.CreateElement(XML_ROOT_NODE);

			XmlAttribute attribute = document.CreateAttribute(XML_LATEST_VERSION_NUMBER);
			attribute.InnerText = this.newestVersionNumber;
			node.Attributes.Append(attribute);

			attribute = document.CreateAttribute(XML_DOWNLOADED_FILENAME);
			attribute.InnerText = this.downloadedFileName;
			node.Attributes.Append(attribute);

			return node;
		}

		public string RootNodeString
		{
			get	{ return XML_ROOT_NODE; }
		}

		#region < ICloneable >
		public object Clone()
		{
			// string.Clone returns the same instance; strings are immutable, so the copy still
			// behaves independently.
			return new FirmwareUpdateInfo { 
				newestVersionNumber	= this.newestVersionNumber.Clone() as string,
				downloadedFileName	= this.downloadedFileName.Clone() as string};
		}
		#endregion
	}

}
