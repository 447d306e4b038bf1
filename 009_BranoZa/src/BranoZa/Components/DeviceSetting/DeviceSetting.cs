/*
 * Registers devices through a dialog component and keeps device-history collection and background
 * event-log processing in step with the shared combined device list. Initialize hands that list to
 * the history manager, its cycle uploader, the extra-process manager and the form, and hooks panel
 * links, status changes and remote-info updates. ShowDialogInternal stops monitoring, optionally
 * queries remote info, lets the form edit a clone of the list and, when the list changed, runs the
 * management sequence, saves and re-registers devices before restarting monitoring. History for a
 * device may keep updating on a thread-pool loop until its event logs are fully accumulated. A
 * per-device context dictionary holding a cancel flag and a completion event lets callers stop
 * that loop and wait for it before starting another pass.
 */
namespace BranoZa.Components.DeviceSetting
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Jaltavel.Device;
    using BranoZa.Common;
    using BranoZa.Common.RemoteService;
    using BranoZa.Components.Core;
    using BranoZa.Components.DeviceSetting.Event;
    using BranoZa.Components.DeviceSetting.ExtraProcess;
    using BranoZa.Components.DeviceSetting.Utility;

    /// <summary>
    /// デバイスを登録するコンポーネント
    /// </summary>
    public class DeviceSetting : DialogComponent
    {
        /// <summary>
        /// Per-device handle for the background event-log loop. The loop polls IsCancelSet and
        /// signals CompletedEvent when it exits, so WaitForDeviceHistoryUpdating can request a stop
        /// and then block on the event.
        /// </summary>
        private class ProcessdeviceHistoryAsyncContext : IDisposable
        {
            private bool _isCancelSet = false;

            public ProcessdeviceHistoryAsyncContext()
            {
                // Created unsignaled, so anyone waiting blocks until the loop sets the event on
                // exit.
                CompletedEvent = new System.Threading.ManualResetEvent(false);
            }

            public System.Threading.ManualResetEvent CompletedEvent { get; set; }

            /// <summary>
            /// Written by the caller that cancels and read by the thread-pool loop, so both
            /// accessors take the instance lock.
            /// </summary>
            public bool IsCancelSet
            {
                get
                {
                    lock (this)
                        return _isCancelSet;
                }

                set
                {
                    lock (this)
                        _isCancelSet = value;
                }
            }

            /// <summary>
            /// Closes the wait handle and nulls it, so a second call does nothing.
            /// </summary>
            public void Dispose()
            {
                if (CompletedEvent != null)
                {
                    CompletedEvent.Close();
                    CompletedEvent = null;
                }
            }
        }

        private DeviceSettingForm form;
        DeviceSettingMeneItem[] menus;
        /// <summary>
        /// Cleared before the dialog opens and set when OK replaces the list or the form calls
        /// ApplyCombinedDeviceInfoList. It decides whether saving, watcher re-registration and the
        /// latest-information refresh run after the dialog closes.
        /// </summary>
        bool combinedDeviceInfoListChanged;
        /// <summary>
        /// Only labels added with editText true are kept here, and Localize rewrites their text.
        /// </summary>
        private List<LinkLabel> noItemLinkLabelList = new List<LinkLabel>();
        /// <summary>
        /// Holds one link control per DeviceContentPanel, created in Initialize, so Localize can
        /// reset their label text.
        /// </summary>
        private List<DataGridViewRowLinkControl> needManagementLinkControlList = new List<DataGridViewRowLinkControl>();
        const int DEFAULT_ORDER = 2000;

        /// <summary>
        /// With SourceLevels.Off, the TraceInformation calls in the async history code are filtered
        /// out unless the source's level is raised.
        /// </summary>
        TraceSource _tracer = new TraceSource("DeviceSetting", SourceLevels.Off);
        /// <summary>
        /// Optional callback, run for each device whose status update succeeds in
        /// SaveAllInitialDeviceStatusThreadEntry; when it is null, that step is skipped.
        /// </summary>
        public Action<CombinedDeviceInfo> SaveInitialDeviceStatus;

        /// <summary>
        /// 機器管理履歴マネージャーを取得または設定します。
        /// </summary>
        /// <value>機器管理履歴マネージャー</value>
        public DeviceHistoryManager DeviceHistoryManager { get; private set; }

        /// <summary>
        /// 追加処理マネージャーを取得または設定します。
        /// </summary>
        /// <value>追加処理マネージャー</value>
        public ExtraProcessManager ExtraProcessManager { get; private set; }

        /// <summary>
        /// プレメール送信情報が発行された時に実行されるイベントを定義します。
        /// ユーザは、処理を追加する際は、登録したデリゲートを操作して追加できます。
        /// </summary>
        /// <value>プレメール送信情報が発行された時に実行するデリゲート</value>
        public event EventHandler<PreMailEntryPublishedEventArgs> PreMailEntryPublished;

        /// <summary>
        /// 機器管理アプリケーションモードかどうかを取得または設定します。
        /// </summary>
        /// <value>機器管理アプリケーションの場合は <c>true</c>、それ以外の場合は <c>false</c>。</value>
        public bool IsDeviceManagementAppMode { get; set; } = false;

        /// <summary>
        /// <see cref="DeviceSetting"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public DeviceSetting()
        {
            // The form is built here, so the Dialog property returns a form even before
            // Initialize.
            form = new DeviceSettingForm();

            this.order = DEFAULT_ORDER;

            // Single menu entry, exposed through MenuItems; its Click opens the device dialog.
            DeviceSettingMeneItem mainMenuItem = new DeviceSettingMeneItem();
            mainMenuItem.Click += this.mainMenu_Click;
            this.menus = new DeviceSettingMeneItem[]
            {
                mainMenuItem,
            };

            // Both managers exist from construction, so Terminate and StopDeviceMonitoring can
            // call Stop on them without null checks.
            this.DeviceHistoryManager = new DeviceHistoryManager();
            this.ExtraProcessManager = new ExtraProcessManager();
        }

        /// <summary>
        /// コンポーネントを初期化します
        /// </summary>
        /// <param name="assembly">アセンブリ</param>
        /// <param name="owner">所有するコンテキスト</param>
        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            this.form.BranoZaEdition = owner.Edition;

            // Calibration edition removes the collect-size limits by overwriting
            // DeviceHistoryCollector's static defaults.
            if (owner.Edition == BranoZaEdition.Calibration)
            {
                // 個数制限無しとする
                DeviceHistoryCollector.DefaultMaxCollectSize = UInt32.MaxValue;
                DeviceHistoryCollector.DefaultMaxLimitedCollectSize = UInt32.MaxValue;
            }

            // History collection is enabled only in the Manager edition. In other editions the
            // manager is still configured and started, but disabled.
            this.DeviceHistoryManager.Enabled = owner.Edition == BranoZaEdition.Manager;

            this.DeviceHistoryManager.ApplicationDataPath = owner.ApplicationDataPath;
            // Used below without a null check, so Initialize requires a
            // CombinedDeviceInfoComponent to be registered.
            CombinedDeviceInfoComponent combinedDeviceInfoComponent = owner.Components.Find<CombinedDeviceInfoComponent>();

            this.DeviceHistoryManager.ApplicationDataPath = owner.ApplicationDataPath;
            this.DeviceHistoryManager.CombinedDeviceInfoList = combinedDeviceInfoComponent.CombinedDeviceInfoList;
            // Brings the manager's remote-management state in line with the current installation
            // id before it is started.
            this.DeviceHistoryManager.SyncRemoteManagementInfo(owner.InstallationAssistant.InstallationId);
            // The cycle uploader gets this component's own accumulate and upload methods as
            // delegates, so periodic uploads go through the same wrappers and RemoteComponent
            // lookup as the dialog flow.
            var uploader = this.DeviceHistoryManager.DeviceHistoryCycleUploader;
            uploader.AccumulateDhyStatus = this.AccumulateDhyStatus;
            uploader.UploadDeviceHistory = this.UploadDeviceHistory;
            uploader.InstallationAssistant = owner.InstallationAssistant;
            uploader.CombinedDeviceInfoList = combinedDeviceInfoComponent.CombinedDeviceInfoList;

            // Extra processing is configured only for the Manager edition; in other editions the
            // manager is still started below, but without these settings.
            if (owner.Edition == BranoZaEdition.Manager)
            {
                SetupExtraProcessManager(owner);
            }

            this.form.RemoteComponent = owner.Components.Find<RemoteComponent>();
            this.form.LoginComponent = owner.Components.Find<LoginComponent>();
            this.form.DeviceHistoryManager = this.DeviceHistoryManager;
            this.form.ServerResource = owner.ServerResource.Device;
            // Lets the form push an edited list into the shared list directly, and this takes
            // effect even if the dialog then returns Cancel.
            this.form.ApplyCombinedDeviceInfoList = this.ApplyCombinedDeviceInfoList;

            // These delegates are static on RemoteManagementSettingForm, so the most recently
            // initialized DeviceSetting serves every such form.
            RemoteManagementSettingForm.AccumulateInitialDeviceHistory = this.AccumulateInitialDeviceHistory;
            RemoteManagementSettingForm.AccumulateDhyStatus = this.AccumulateDhyStatus;
            RemoteManagementSettingForm.AccumulateDhySetting = this.AccumulateDhySetting;
            RemoteManagementSettingForm.UploadDeviceHistory = this.UploadDeviceHistory;
            // パネルに対して機器未登録リンクをハンドル
            foreach (var c in owner.Components.DevicePanelComponents)
            {
                // Each device panel gets its own link control. A click opens the device dialog
                // through needManagementLinkControls_LinkClicked.
                if (c.Panel is DeviceContentPanel panel)
                {
                    var linkControl = new DataGridViewRowLinkControl();
                    linkControl.LinkClicked += this.needManagementLinkControls_LinkClicked;
                    panel.NeedManagementLinkControl = linkControl;
                    needManagementLinkControlList.Add(linkControl);
                }
            }

            // 各パネルが変更されたイベントへのハンドル
            if (owner.MainForm is DeviceInfoApplicationForm)
            {
                DeviceInfoApplicationForm form = owner.MainForm as DeviceInfoApplicationForm;
                // Every status change reported by the main form's watcher triggers a history pass
                // for that device.
                form.StatusWatcher.StatusChanged += this.StatusWatcher_StatusChanged;
            }

            // デバイス履歴取得タイミングへのハンドリング設定
            // Test中はスキップ
            var remote = owner.Components.Find<RemoteComponent>();
            // A missing or disabled remote component leaves the remote-info handler unregistered.
            if (remote != null && remote.Enabled)
            {
                remote.AddUpdateLatestInfoCompletedHandler(this.RemoteComponent_RemoteManagementInfoChanged);
            }

            // Deviceの監視を開始
            if (IsDeviceManagementAppMode == false)
            {
                DeviceHistoryManager.Start();
                ExtraProcessManager.Start();
            }

            this.form.Invoker = owner.MainForm;
        }

        /// <summary>
        /// Wires ExtraProcessManager to the service, the history manager, the shared list and the
        /// installation id. It also re-syncs the manager whenever remote info changes. The
        /// RemoteComponent lookup is dereferenced without a check, so the Manager edition requires
        /// that component.
        /// </summary>
        private void SetupExtraProcessManager(BranoZaContext owner)
        {
            CombinedDeviceInfoComponent combinedDeviceInfoComponent = owner.Components.Find<CombinedDeviceInfoComponent>();

            ExtraProcessManager.ExtraProcessService = owner.ServerResource.ReferenceDevice.ExtraProcessService;
            ExtraProcessManager.DeviceHistoryManager = DeviceHistoryManager;
            ExtraProcessManager.CombinedDeviceInfoList = combinedDeviceInfoComponent.CombinedDeviceInfoList;
            ExtraProcessManager.InstallationId = owner.InstallationAssistant.InstallationId;
            ExtraProcessManager.SyncRemoteManagementInfo();

            owner.Components.Find<RemoteComponent>().RemoteInfoManager.RemoteInfoChanged += (s, e) =>
            {
                // The installation id is read from the event sender's InstallationAssistant, not
                // from owner, and the manager is synced again right after.
                ExtraProcessManager.InstallationId = ((RemoteInfoManager)s).InstallationAssistant.InstallationId;
                ExtraProcessManager.SyncRemoteManagementInfo();
            };
        }



        /// <summary>
        /// コンポーネントを終了します
        /// </summary>
        public override void Terminate()
        {
            // Stops both managers before waiting on the per-device loops. That wait can take up to
            // 5 seconds for each device whose loop does not finish.
            base.Terminate();
            this.DeviceHistoryManager.Stop();
            this.ExtraProcessManager.Stop();

            this.StopAsyncProcessDeviceHistory();
        }

        /// <summary>
        /// ローカライズ情報の適用を行います。
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            // Only labels registered with editText true are retranslated; the others keep the text
            // their owner set.
            foreach (LinkLabel linkLabel in this.noItemLinkLabelList)
            {
                linkLabel.Text = this.NoDeviceMessageString;
            }
            foreach (DataGridViewRowLinkControl control in this.needManagementLinkControlList)
            {
                control.LabelText = Core.ResourceService.GetString("DeviceGridView_NeedManagementSetting");
            }
        }

        /// <summary>
        /// ダイアログを取得します
        /// </summary>
        public override Dialog Dialog
        {
            get
            {
                return this.form;
            }
        }

        /// <summary>
        /// メニューアイテムのClickイベントを処理します
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        void mainMenu_Click(object sender, EventArgs e)
        {
            this.ShowDialog();
        }

        /// <summary>
        /// メニューに出すアイテムを取得します
        /// </summary>
        public override ToolStripItem[] MenuItems
        {
            get
            {
                return this.menus;
            }
        }

        /// <summary>
        /// メニューのカテゴリを取得します
        /// </summary>
        public override MenuCategory MenuCategory
        {
            get
            {
                return MenuCategory.Tool;
            }
        }

        /// <summary>
        /// ダイアログを現わします
        /// </summary>
        /// <returns>ダイアログの実行結果</returns>
        public override DialogResult ShowDialog()
        {
            return this.ShowDialogInternal();
        }

        /// <summary>
        /// Looked up on every access rather than cached, so it relies on owner having been set by
        /// Initialize.
        /// </summary>
        private CombinedDeviceInfoComponent CombinedDeviceInfoComponent
        {
            get
            {
                return owner.Components.Find<CombinedDeviceInfoComponent>();
            }
        }

        private CombinedDeviceInfoList CombinedDeviceInfoList
        {
            get
            {
                return this.CombinedDeviceInfoComponent.CombinedDeviceInfoList;
            }
        }

        /// <summary>
        /// Returns null when the main form is not a DeviceInfoApplicationForm, and every caller
        /// checks for that.
        /// </summary>
        private DeviceStatusWatcher DeviceStatusWatcher
        {
            get
            {
                DeviceStatusWatcher watcher = null;
                if (owner.MainForm is DeviceInfoApplicationForm)
                {
                    watcher = ((DeviceInfoApplicationForm)owner.MainForm).StatusWatcher;
                }
                return watcher;
            }
        }
        #region ダイアログを開く
        /// <summary>
        /// Dialog flow: stop monitoring, optionally refresh remote info, edit a clone, then apply,
        /// save and restart. The steps run in this order so the watcher, the managers and the
        /// background loops are idle while the shared list is queried and replaced.
        /// </summary>
        public DialogResult ShowDialogInternal()
        {
            string waitMessage = ResourceService.GetString("DeviceSettingForm_WaitMessage");
            string settingInfoMessage = ResourceService.GetString("DeviceSettingForm_UpdatingServerInfoMessage");
            string skipButtonText = ResourceService.GetString("DeviceSettingForm_Skip");
            string _cancelButtonText = ResourceService.GetString("Form_Cancel");

            this.StopDeviceMonitoring();

            // The remote query runs only with an installation id. The waiter's cancel button shows
            // the skip text.
            if (this.HasInstallationId)
            {
                TaskWaiter waiter = new TaskWaiter(owner.MainForm);
                waiter.Message = waitMessage;
                waiter.CancelButtonText = skipButtonText;
                waiter.DoWork(this.QueryAllRemoteInfoThreadEntry, null);
            }

            // The form edits a clone, so Cancel leaves the shared list untouched, unless the form
            // calls ApplyCombinedDeviceInfoList.
            CombinedDeviceInfoList dialogList = this.CombinedDeviceInfoList.Clone() as CombinedDeviceInfoList;
            this.form.CombinedDeviceInfoList = dialogList;

            this.form.FirmwareInfoList = this.CombinedDeviceInfoComponent.DeviceSeriesDirectory.FirmwareInfoList;

            this.combinedDeviceInfoListChanged = false;
            DialogResult result = this.form.ShowDialog(owner.MainForm);

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // On OK, entries that the old list's ExceptByDevicename returns for the new list
                // go to DllDeviceManager.Remove. The shared list is then refilled in place, so
                // every component holding that same instance sees the new contents.
                CombinedDeviceInfoList newList = this.form.CombinedDeviceInfoList.Clone() as CombinedDeviceInfoList;
                DllDeviceManager.Remove(this.CombinedDeviceInfoList.ExceptByDevicename(newList));
                this.CombinedDeviceInfoList.Clear();
                this.CombinedDeviceInfoList.AddRange(newList);
                this.combinedDeviceInfoListChanged = true;
            }

            // Pumps pending window messages after the modal form closes and before the blocking
            // follow-up work.
            Application.DoEvents();

            if (this.combinedDeviceInfoListChanged)
            {
                // An empty list skips the management sequence but is still saved and
                // re-registered.
                if (this.CombinedDeviceInfoList.Count > 0)
                {
                    // With an installation id the wait text says server info is being updated;
                    // without one it shows the generic wait text.
                    string message = this.HasInstallationId
                                   ? settingInfoMessage
                                   : waitMessage;

                    TaskWaiter waiter = new TaskWaiter(owner.MainForm);
                    waiter.Message = message;
                    waiter.CancelButtonText = skipButtonText;
                    waiter.DoWork(this.ExecuteDeviceManagementSequenceThreadEntry, null);
                }

                // Saved after the management sequence, so any state changed during that sequence
                // is included.
                this.CombinedDeviceInfoComponent.SaveCombinedDeviceInfoList();

                // Watcher registrations and list references are refreshed before
                // StartDeviceMonitoring starts the watcher again.
                this.InitializeDeviceMonitoring();
                this.SetCombinedDeviceInfoToComponents();
            }

            // Monitoring restarts whatever the dialog result. The watcher history is cleared only
            // when the list changed; otherwise it restarts with Start(false).
            StartDeviceMonitoring(this.combinedDeviceInfoListChanged);

            // Update最新表示情報
            if (this.combinedDeviceInfoListChanged)
            {
                this.RaiseUpdateLatestInformation();
            }

            owner.MainForm.Activate();

            return result;
        }

        /// <summary>
        /// Replaces the shared list's contents in place, saves at once and marks the list changed,
        /// so ShowDialogInternal runs its post-change steps.
        /// </summary>
        private void ApplyCombinedDeviceInfoList(CombinedDeviceInfoList list)
        {
            this.CombinedDeviceInfoList.Clear();
            this.CombinedDeviceInfoList.AddRange(list);
            // データベースに書き込んでおかないと機器管理アプリの表示に反映されない
            this.CombinedDeviceInfoComponent.SaveCombinedDeviceInfoList();
            this.combinedDeviceInfoListChanged = true;
        }

        /// <summary>
        /// Devices not yet ready for remote-info operations get a status update first. The remote
        /// query then runs when the component is enabled, then the installer info download, then
        /// ReadSoftwareInfo. ReadSoftwareInfo therefore reads whatever InstallerInfo.xml exists
        /// after the download attempt.
        /// </summary>
        private void QueryAllRemoteInfoThreadEntry(object param)
        {
            try
            {
                foreach (CombinedDeviceInfo deviceInfo in this.CombinedDeviceInfoList)
                {
                    if (RemoteInfoManager.IsReadyForRemoteInfoOperation(deviceInfo) == false)
                    {
                        DeviceManagedOperation.UpdateDevicesStatus(deviceInfo);
                    }
                }

                // Not null-checked here, unlike in ExecuteDeviceManagementSequence.
                RemoteComponent compoennt = owner.Components.Find<RemoteComponent>();
                // Test中はスキップ
                if (compoennt.Enabled)
                {
                    DeviceManagedOperation.QueryAllRemoteInfo(compoennt.RemoteInfoManager, this.CombinedDeviceInfoList);
                }
                DownloadInstallerInfo();
                ReadSoftwareInfo();
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs synchronously inside ExecuteDeviceManagementSequenceThreadEntry. The callback fires
        /// only for devices whose UpdateDevicesStatus returns true.
        /// </summary>
        private void SaveAllInitialDeviceStatusThreadEntry(object param)
        {
            foreach (var combinedDeviceInfo in this.CombinedDeviceInfoList)
            {
                if (DeviceManagedOperation.UpdateDevicesStatus(combinedDeviceInfo))
                {
                    // エアチェックにてステータス記録処理が未実装のため
                    if(SaveInitialDeviceStatus != null) SaveInitialDeviceStatus(combinedDeviceInfo);
                }
            }
        }

        /// <summary>
        /// The loop in ExecuteDeviceManagementSequenceThreadEntry stops on NeedInstallationId or
        /// SetRemoteManagementInfoError; any other value moves on to the next device.
        /// </summary>
        private enum DeviceManagementResult
        {
            Succeed,
            NeedInstallationId,
            SetRemoteManagementInfoError,
            CreateFileError,
            UploadError,
        }

        private void ExecuteDeviceManagementSequenceThreadEntry(object param)
        {
            try
            {
                this.SaveAllInitialDeviceStatusThreadEntry(null);
                // Read once before the loop, so every device in this run uses the same choice.
                bool isRequireStateSetDevice = this.form.RequireSetDeviceManagementIfManaged;
                // Passed by ref across iterations. After one server error, later devices skip
                // setting management info and the initial upload, but still accumulate initial
                // history.
                bool errorOccurred = false;
                foreach (var deviceInfo in this.CombinedDeviceInfoList)
                {
                    DeviceManagementResult result = this.ExecuteDeviceManagementSequence(deviceInfo, isRequireStateSetDevice, ref errorOccurred);
                    if (result == DeviceManagementResult.NeedInstallationId
                     || result == DeviceManagementResult.SetRemoteManagementInfoError)
                    {
                        break;
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
        }

        /// <summary>
        /// Example: with management required, no earlier error and an unmanaged device, the device
        /// is set ManagedByThisPC, initial history is accumulated, and then an initial upload runs,
        /// whose failure yields UploadError. An already managed device only accumulates history and
        /// returns Succeed.
        /// </summary>
        private DeviceManagementResult ExecuteDeviceManagementSequence(CombinedDeviceInfo info, bool requiredDeviceManagement, ref bool serverErrorOccurred)
        {
            bool newSettingByThisPC = false;

            RemoteComponent remoteComponent = owner.Components.Find<RemoteComponent>();
            // A missing or disabled remote component is reported as SetRemoteManagementInfoError,
            // so the caller stops at the first device.
            if (remoteComponent == null || remoteComponent.Enabled == false)
            {
                return DeviceManagementResult.SetRemoteManagementInfoError;
            }

            if (this.HasInstallationId == false)
            {
                return DeviceManagementResult.NeedInstallationId;
            }

            if (serverErrorOccurred)
            {
                newSettingByThisPC = false;
            }
            else
            {
                bool isManaged = RemoteInfoManager.IsManaged(info);
                if (requiredDeviceManagement && (isManaged == false))
                {
                    bool isSetted = DeviceManagedOperation.SetRemoteManagementInfo(remoteComponent.RemoteInfoManager, info, RemoteManagementStatus.ManagedByThisPC);
                    if (isSetted == false)
                    {
                        // The message box appears once per run, because later devices take the
                        // serverErrorOccurred branch and never reach this call.
                        DeviceManagedOperation.ShowSetRemoteManagementInfoMessageBox(null);
                        serverErrorOccurred = true;
                        return DeviceManagementResult.SetRemoteManagementInfoError;
                    }
                    newSettingByThisPC = true;
                }
            }
            // Every device that gets past the early returns accumulates initial history; the
            // returned flag is ignored here.
            this.AccumulateInitialDeviceHistory(info);
            if (newSettingByThisPC)
            {
                // The initial upload runs only for devices this run newly marked as managed by
                // this PC.
                UploadDeviceHistoryResult result = this.UploadDeviceHistory(info, UploadDeviceHistoryUploadType.DevieHistoryInit);
                if (!DeviceManagedOperation.IsInitialUploadResultSucceed(result))
                {
                    serverErrorOccurred = true;
                    return DeviceManagementResult.UploadError;
                }
            }
            return DeviceManagementResult.Succeed;
        }

        /// <summary>
        /// This wrapper and the next two hand calls straight to DeviceHistoryManager; they are the
        /// delegates given to RemoteManagementSettingForm and the cycle uploader.
        /// </summary>
        private bool AccumulateInitialDeviceHistory(CombinedDeviceInfo info)
        {
            bool isCompleted = false;
            try
            {
                isCompleted = this.DeviceHistoryManager.AccumulateInitialDeviceHistory(info);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            return isCompleted;
        }

        /// <summary>
        /// デバイス状況の情報をディレクトリに書き込みます。
        /// </summary>
        /// <param name="info">デバイス情報</param>
        private bool AccumulateDhyStatus(CombinedDeviceInfo info)
        {
            bool isCompleted = false;
            try
            {
                isCompleted = this.DeviceHistoryManager.AccumulateDhyStatus(info);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            return isCompleted;
        }

        private bool AccumulateDhySetting(CombinedDeviceInfo info)
        {
            bool isCompleted = false;
            try
            {
                isCompleted = this.DeviceHistoryManager.AccumulateDhySetting(info);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            return isCompleted;
        }

        /// <summary>
        /// Looks up RemoteComponent on every call and passes its RemoteInfoManager together with
        /// the history manager to DeviceManagedOperation.
        /// </summary>
        private UploadDeviceHistoryResult UploadDeviceHistory(CombinedDeviceInfo info, UploadDeviceHistoryUploadType uploadType)
        {
            UploadDeviceHistoryResult result = UploadDeviceHistoryResult.RestoreServerTrue;
            RemoteComponent compoennt = owner.Components.Find<RemoteComponent>();
            try
            {
                result = DeviceManagedOperation.UploadDeviceHistory(info, uploadType, this.DeviceHistoryManager, compoennt.RemoteInfoManager);
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }

            return result;
        }
        #endregion
        #region サポートスレッド
        private void SleepThreadEntry(object param)
        {
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Clears the watcher history and starts the watcher. If the thread is aborted, the watcher
        /// is restarted with Start(false).
        /// </summary>
        private void StartDeviceMonitoringThreadEntry(object parameter)
        {
            DeviceStatusWatcher watcher = (DeviceStatusWatcher)parameter;
            try
            {
                watcher.ClearHistory();
                watcher.Start();
            }
            catch (System.Threading.ThreadAbortException)
            {
                watcher.Start(false);
            }
        }
        #endregion
        #region リンクラベル管理
        /// <summary>
        /// プロパティ表示用なしのパネルの文字列
        /// </summary>
        private string NoDeviceMessageString
        {
            get
            {
                return ResourceService.GetString("DeviceSetting_RegisterDevice");
            }
        }

        /// <summary>
        /// インストレーションIDがあるかどうか
        /// </summary>
        private bool HasInstallationId
        {
            get
            {
                return owner.InstallationAssistant.HasInstallationId;
            }
        }

        /// <summary>
        /// 新規登録リンクのイベントハンドラ
        /// </summary>
        private void needManagementLinkControls_LinkClicked(object sender, DeviceContentPanelEventArgs e)
        {
            // BeginInvoke queues ShowDialog on the main form's message loop, so the link handler
            // returns before the modal dialog opens.
            Func<DialogResult> dwgShowDlg = this.ShowDialog;
            owner.MainForm.BeginInvoke(dwgShowDlg);
        }

        public void AddNoDeviceMessageLinkLabel(LinkLabel label)
        {
            this.AddNoDeviceMessageLinkLabel(label, true);
        }

        /// <summary>
        /// With editText false the caller keeps control of the label text and Localize leaves it
        /// alone. The click handler is attached either way, and each call adds one more handler.
        /// </summary>
        public void AddNoDeviceMessageLinkLabel(LinkLabel label, bool editText)
        {
            if (editText)
            {
                label.Text = this.NoDeviceMessageString;
                this.noItemLinkLabelList.Add(label);
            }
            label.LinkClicked += new LinkLabelLinkClickedEventHandler(this.DataGridViewNoItemLinkLabel_LinkClicked);
        }

        private void DataGridViewNoItemLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.ShowDialog();
        }
        #endregion

        #region デバイスヒストリ取得関連
        private void StatusWatcher_StatusChanged(object sender, DeviceStatusWatcherEventArgs e)
        {
            // Waits for any running loop on this device, then processes it again.
            this.ExecuteProcessDeviceHistory(e.CombinedDeviceInfo);
        }

        private void RemoteComponent_RemoteManagementInfoChanged(ICombinedDeviceInfo combinedDeviceInfo)
        {
            // Resyncs only the device named by the remote update, using the current installation
            // id.
            this.DeviceHistoryManager.SyncRemoteManagementInfo(combinedDeviceInfo, this.owner.InstallationAssistant.InstallationId);
        }

        /// <summary>
        /// Stops the watcher and both managers, then cancels and waits for each device's loop, up
        /// to 5 seconds per device.
        /// </summary>
        private void StopDeviceMonitoring()
        {
            DeviceStatusWatcher watcher = this.DeviceStatusWatcher;
            if (watcher != null) { watcher.Stop(); }
            this.DeviceHistoryManager.Stop();
            this.ExtraProcessManager.Stop();
            this.StopAsyncProcessDeviceHistory();
        }

        /// <summary>
        /// Drops every watcher registration and registers the current list again, with each
        /// device's status reset to null.
        /// </summary>
        private void InitializeDeviceMonitoring()
        {
            DeviceStatusWatcher watcher = this.DeviceStatusWatcher;
            if (watcher != null)
            {
                watcher.Clear();
                foreach (CombinedDeviceInfo info in this.CombinedDeviceInfoList)
                {
                    // The FMI version is captured before DeviceStatus is cleared and is passed to
                    // Register.
                    string fmiVersion = info.DeviceInfo.FmiVersion;
                    info.DeviceInfo.DeviceStatus = null;
                    watcher.Register(info, fmiVersion);
                }
            }
        }

        /// <summary>
        /// Points both managers and every device content panel at the shared list instance.
        /// </summary>
        private void SetCombinedDeviceInfoToComponents()
        {
            this.DeviceHistoryManager.CombinedDeviceInfoList = this.CombinedDeviceInfoList;
            this.ExtraProcessManager.CombinedDeviceInfoList = this.CombinedDeviceInfoList;

            foreach (ContentPanelComponent component in owner.Components.ContentPanelComponents)
            {
                if (component is DevicePanelComponent)
                {
                    DevicePanelComponent devComponent = (DevicePanelComponent)component;
                    DeviceContentPanel panel = devComponent.Panel as DeviceContentPanel;
                    if (panel != null)
                    {
                        panel.CombinedDeviceInfoList = this.CombinedDeviceInfoList;
                    }
                }
            }
        }

        private void StartDeviceMonitoring(bool deviceInfoListChanged)
        {
            if (IsDeviceManagementAppMode)
            {
                return;
            }

            // When the list changed, the watcher history is cleared before starting; otherwise the
            // watcher resumes with Start(false).
            DeviceStatusWatcher watcher = this.DeviceStatusWatcher;
            if (watcher != null)
            {
                if (deviceInfoListChanged)
                {
                    watcher.ClearHistory();
                    watcher.Start();
                }
                else
                {
                    watcher.Start(false);
                }
            }

            this.DeviceHistoryManager.Start();
            this.ExtraProcessManager.Start();
            // Runs a synchronous history pass for each device, which may queue a background loop
            // for devices whose event logs are incomplete.
            this.StartAsyncProcessDeviceHistory();
        }

        private void RaiseUpdateLatestInformation()
        {
            if (IsDeviceManagementAppMode)
            {
                return;
            }

            // Only main forms derived from ApplicationForm are refreshed; any other main form is
            // skipped.
            ApplicationForm applicationForm = owner.MainForm as ApplicationForm;
            if (applicationForm != null)
            {
                applicationForm.UpdateLatestInformation();
            }
        }

        private void StartAsyncProcessDeviceHistory()
        {
            foreach (CombinedDeviceInfo info in this.CombinedDeviceInfoList)
            {
                this.ExecuteProcessDeviceHistory(info);
            }
        }

        /// <summary>
        /// Cancels and waits for each device's loop, then empties the dictionary, which also drops
        /// entries left by loops that did not finish within the timeout.
        /// </summary>
        private void StopAsyncProcessDeviceHistory()
        {
            foreach (CombinedDeviceInfo info in this.CombinedDeviceInfoList)
            {
                this.WaitForDeviceHistoryUpdating(info);
            }

            lock (_processDeviceHistoryContexts)
                _processDeviceHistoryContexts.Clear();
        }

        /// <summary>
        /// Holds at most one context per device, for the loop currently running or last started.
        /// Every access locks on the dictionary itself.
        /// </summary>
        private Dictionary<CombinedDeviceInfo, ProcessdeviceHistoryAsyncContext> _processDeviceHistoryContexts = new Dictionary<CombinedDeviceInfo, ProcessdeviceHistoryAsyncContext>();

        /// <summary>
        /// Stops any running loop for the device, runs one synchronous pass, and queues a
        /// background loop only if event logs are still incomplete.
        /// </summary>
        private void ExecuteProcessDeviceHistory(CombinedDeviceInfo deviceInfo)
        {
            this.WaitForDeviceHistoryUpdating(deviceInfo);

            this.ProcessDeviceHistory(deviceInfo);

            if (!this.DeviceHistoryManager.VerifyEventLogAccumulatingCompleted(deviceInfo))
            {
                // Cancelがリセットされていない場合、ここでリセットしておく
                lock (_processDeviceHistoryContexts)
                {
                    ProcessdeviceHistoryAsyncContext context = null;
                    _processDeviceHistoryContexts.TryGetValue(deviceInfo, out context);
                    if (context != null)
                    {
                        context.IsCancelSet = false;
                        context.CompletedEvent.Reset();
                    }
                }
                System.Threading.ThreadPool.QueueUserWorkItem(this.ProcessDeviceHistoryWhileAllEventLogNotProcessed, deviceInfo);
            }
        }

        private void ProcessDeviceHistory(CombinedDeviceInfo deviceInfo)
        {
            // The history update comes first, so the pre-mail lookup sees entries produced by this
            // pass.
            this.DeviceHistoryManager.UpdateDeviceHistory(deviceInfo);
            PublishPreMailEntryIfExists(deviceInfo);
        }

        private void PublishPreMailEntryIfExists(CombinedDeviceInfo deviceInfo)
        {
            // Fires only when the list is non-empty. Because the background loop also calls
            // ProcessDeviceHistory, subscribers may run on a thread-pool thread.
            List<PreMailEntry> preMailEntries = this.DeviceHistoryManager.GetPreMailEntryList(deviceInfo);
            if (preMailEntries.Count > 0)
            {
                EventHandler<PreMailEntryPublishedEventArgs> handler = this.PreMailEntryPublished;
                if (handler != null)
                {
                    handler.Invoke(this, new PreMailEntryPublishedEventArgs(deviceInfo, preMailEntries.ToArray()));
                }
            }
        }

        /// <summary>
        /// Returns at once when the device has no context. Otherwise it sets the cancel flag under
        /// the lock and waits outside it, so the loop can take the lock to remove its entry.
        /// </summary>
        private void WaitForDeviceHistoryUpdating(CombinedDeviceInfo deviceInfo)
        {
            ProcessdeviceHistoryAsyncContext context = null;
            lock (_processDeviceHistoryContexts)
            {
                this._processDeviceHistoryContexts.TryGetValue(deviceInfo, out context);

                if (context == null)
                {
                    return;
                }

                context.IsCancelSet = true;
            }

            _tracer.TraceInformation("[{0}] WaitForDeviceHistoryUpdating : 処理停止待ち ...", deviceInfo.NickName);

            // After 5000 ms it only writes a trace line and returns; the loop may still be
            // running.
            if (!context.CompletedEvent.WaitOne(5000))
            {
                Trace.WriteLine(string.Format("[{0}] デバイスヒストリ非同期処理待ちがタイムアウトしました。", deviceInfo.NickName));
            }

            _tracer.TraceInformation("[{0}] WaitForDeviceHistoryUpdating : 処理停止待ち ... 完了", deviceInfo.NickName);
        }

        /// <summary>
        /// Background loop that repeats history passes every 0.5 s until event logs are complete or
        /// a cancel is seen. It reuses an existing context for the device or creates one.
        /// </summary>
        private void ProcessDeviceHistoryWhileAllEventLogNotProcessed(object state)
        {
            TimeSpan sleepSpan = TimeSpan.FromSeconds(0.5);
            CombinedDeviceInfo deviceInfo = (CombinedDeviceInfo)state;

            _tracer.TraceInformation("[{0}] ProcessDeviceHistoryWhileAllEventLogNotProcessed", deviceInfo.NickName);

            ProcessdeviceHistoryAsyncContext context = null;
            lock (_processDeviceHistoryContexts)
            {
                if (_processDeviceHistoryContexts.ContainsKey(deviceInfo) == false)
                {
                    _processDeviceHistoryContexts[deviceInfo] = new ProcessdeviceHistoryAsyncContext();
                }

                context = _processDeviceHistoryContexts[deviceInfo];
            }

            while (true)
            {
                _tracer.TraceInformation("[{0}] Async: イベントログ取得", deviceInfo.NickName);
                this.ProcessDeviceHistory(deviceInfo);

                // Completion is checked before cancel, so a cancel is noticed only after a full
                // pass. If a cancel lands during the sleep, one more pass runs before the loop
                // exits.
                if (this.DeviceHistoryManager.VerifyEventLogAccumulatingCompleted(deviceInfo))
                {
                    _tracer.TraceInformation("[{0}] Async: イベントログ全取得完了", deviceInfo.NickName);
                    break;
                }

                if (context.IsCancelSet)
                {
                    _tracer.TraceInformation("[{0}] Async: イベントログ全取得キャンセル要求を検知しました。", deviceInfo.NickName);
                    break;
                }

                _tracer.TraceInformation("[{0}] Async: イベントログを全て取得してません。再度デバイスヒストリ取得を行います。", deviceInfo.NickName);
                System.Threading.Thread.Sleep((int)sleepSpan.TotalMilliseconds);
            }

            // Signals waiters before removing the entry, so a waiter can return while the entry is
            // briefly still in the dictionary.
            context.CompletedEvent.Set();

            lock (_processDeviceHistoryContexts)
            {
                _processDeviceHistoryContexts.Remove(deviceInfo);
            }

            _tracer.TraceInformation("[{0}] Async: スレッド終了", deviceInfo.NickName);
        }

        /// <summary>
        /// Downloads installer info from the server URL to the local installer-info path. It
        /// returns early when InstallationComponent is missing or either path is empty, and it
        /// traces download exceptions without rethrowing them, so the remote query sequence
        /// continues.
        /// </summary>
        private void DownloadInstallerInfo()
        {
            var tracer = new TraceSource("DeviceSetting.DownloadInstallerInfo()");

            tracer.TraceInformation("インストーラ情報の取得");

            var installationComponent = owner.Components.Find<InstallationComponent>();
            if (installationComponent is null)
            {
                Trace.WriteLine("DeviceSetting.dll : インストールコンポーネントが存在しません。");
                return;
            }
            var localInstallerInfoFile = installationComponent.InstallationAssistant.InstallerInfoFilePath;
            var serverInstallerInfoFile = this.owner.ServerResource.General.InstallerInfo.ServerUrl;
            var path = localInstallerInfoFile;

            tracer.TraceInformation("サーバー：{0}", serverInstallerInfoFile);
            tracer.TraceInformation("ローカル：{0}", path);

            if (string.IsNullOrEmpty(serverInstallerInfoFile))
            {
                tracer.TraceInformation("インストーラ情報ファイルのサーバーアドレスが設定されていません。");
                return;
            }
            if (string.IsNullOrEmpty(path))
            {
                tracer.TraceInformation("インストーラ情報ファイルパスが設定されていません。");
                return;
            }
            try
            {
                var webClient = new WebClientEx();
                // The returned flag only selects which trace message is written.
                bool result = webClient.DownloadFileIfModified(serverInstallerInfoFile, localInstallerInfoFile);
                if (result)
                {
                    tracer.TraceInformation("インストーラ情報を更新しました。");
                }
                else
                {
                    tracer.TraceInformation("インストーラ情報の更新はありません。");
                }
            }
            catch (Exception e)
            {
                tracer.TraceInformation("インストーラ情報の取得中に例外が発生しました。");
                tracer.TraceInformation("{0}", e.Message);
            }

        }


        /// <summary>
        /// Runs only in the Manager edition. Where is deferred, so the Type filter is applied when
        /// the form enumerates SoftwareList.
        /// </summary>
        private void ReadSoftwareInfo()
        {
            if (this.owner.Edition == BranoZaEdition.Manager)
            {
                var softwareList = SoftwareInfo.Load(System.IO.Path.Combine(owner.ApplicationDataPath, "InstallerInfo.xml"));
                this.form.SoftwareList = softwareList.Where(i => i.Type == "Application");
            }
        }

        #endregion
    }
}
