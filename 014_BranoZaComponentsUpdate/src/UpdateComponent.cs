/*
 * Builds and wires the update content panel when the component is initialized. It creates the
 * panel and attaches a controller configured from the owning context and the device info
 * component, then copies paths, resources, device lists and callbacks onto the panel. The status
 * object is created in the constructor and handed to the panel, so the panel and the component
 * share one status. Initialize then loads the kept resource info, hooks remote-info changes and
 * registers the panel with UpdateLatestInfoManager. It finishes by removing leftover updater files
 * and the files queued for deletion at start-up. Panel returns null until Initialize has run.
 */
using BranoZa.Common;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.Update.Properties;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BranoZa.Components.Update
{
    public partial class UpdateComponent : DevicePanelComponent
    {
        private const int PANEL_ORDER = 400;
        private UpdatePanel panel;

        public UpdateComponent()
        {
            this.order = PANEL_ORDER;
            // The status exists from construction, before any panel does; Initialize later gives
            // this same instance to the panel.
            this.ContentPanelStatus = new UpdatePanelStatus();
        }

        public override void Initialize(Assembly assembly, BranoZaContext owner, AbstractCombinedDeviceInfoComponent abstractDeviceInfoComponent)
        {
            base.Initialize(assembly, owner, abstractDeviceInfoComponent);
            // The cast assumes the caller passes a CombinedDeviceInfoComponent; any other subclass
            // throws InvalidCastException here.
            CombinedDeviceInfoComponent devinfo = (CombinedDeviceInfoComponent)abstractDeviceInfoComponent;

            this.panel = new UpdatePanel();
            this.panel.Image = Resources.ContentMenu_Update;
            this.panel.PanelStatus = (UpdatePanelStatus)this.ContentPanelStatus;
            // CreatePanelController reads this.panel, so this call must come after the panel field
            // is assigned above.
            this.panel.PanelController = this.SetupPanelController(owner, devinfo);

            this.panel.Image = Resources.ContentMenu_Update;

            this.panel.ApplicationDataPath = owner.ApplicationDataPath;
            this.panel.InstallationAssistant = owner.InstallationAssistant;
            this.panel.ServerResource = owner.ServerResource;
            this.panel.CombinedDeviceInfoList = devinfo.CombinedDeviceInfoList;
            this.panel.DeviceSeriesDirectory = devinfo.DeviceSeriesDirectory;
            // The panel gets the private ClearKeepLoggedIn method as a delegate, and that method
            // does nothing when no LoginComponent is registered.
            this.panel.ClearKeepLoggedIn = this.ClearKeepLoggedIn;

            #region メニュー操作制限のハンドラを登録
            // The cast assumes MainForm is an ApplicationForm, whose SetMenuOperationEnable the
            // panel can call to restrict the menus.
            ApplicationForm appForm = (ApplicationForm)owner.MainForm;
            this.panel.SetMenuOperationEnableHandler = appForm.SetMenuOperationEnable;
            #endregion メニュー操作制限のハンドラを登録

            owner.Components.Find<DeviceSetting.DeviceSetting>().AddNoDeviceMessageLinkLabel(this.panel.NoResourceMessageLinkLabel);

            #region 言語設定
            // Language settings are optional: with no preference for LanguageSettingsComponent,
            // the panel's LanguageSettings stays unset. MakeCommandLineArgs reads it for device
            // updates.
            IPreference preference = this.owner.Preferences.Find(typeof(LanguageSettingsComponent));
            if (preference != null)
            {
                this.panel.LanguageSettings = (LanguageSettings)preference.Setting;
            }
            #endregion 言語設定
            // Runs only after every panel property above has been assigned.
            this.panel.LoadKeptUpdateResourceInfo();

            this.ApplyStatusPanelComponentHandler(this.panel);

            #region リモート情報
            var remoteComponent = owner.Components.Find<RemoteComponent>();
            // The handler is attached only when the remote component is enabled; otherwise the
            // panel gets no remote info change events.
            if (remoteComponent.Enabled)
            {
                remoteComponent.RemoteInfoManager.RemoteInfoChanged += this.panel.RemoteInfoManager_RemoteInfoChanged;
            }
            #endregion リモート情報

            UpdateLatestInfoManager.Register(this.panel);

            // Cleanup runs last. DeleteFileAllAtStartUp deletes each queued path in
            // PanelStatus.DeleteFileListAtStartUp and then empties that list.
            this.DeleteGarbageFiles();
            this.panel.PanelController.DeleteFileAllAtStartUp();
        }


        public override void Terminate()
        {
            base.Terminate();
        }

        public override ControlPanel Panel
        {
            get { return this.panel; }
        }

        /// <summary>
        /// Subclasses can override this to return a derived controller. It passes this.panel, so it
        /// is only valid once the panel field is set.
        /// </summary>
        protected virtual UpdatePanelController CreatePanelController()
        {
            return new UpdatePanelController(this.panel);
        }

        /// <summary>
        /// Creates the panel's controller and hands it what it reads from the program: the
        /// edition, the device folders, saving the settings and exiting.
        /// </summary>
        protected virtual UpdatePanelController SetupPanelController(BranoZaContext owner, CombinedDeviceInfoComponent devinfo)
        {
            UpdatePanelController controller = this.CreatePanelController();
            controller.Edition = owner.Edition;
            controller.DeviceSeriesDirectory = devinfo.DeviceSeriesDirectory;
            controller.SaveContentPanelSettings = this.SaveContentPanelSettings;
            controller.ApplicationExit = Application.Exit;
            return controller;
        }

        #region BranoZa アップデーターのゴミ削除(暫定対応)
        /// <summary>
        /// アップデーターの実行に使用してから残っているゴミのアプリケーションファイルを削除する
        /// </summary>
        /// <remarks>暫定対応</remarks>
        protected virtual void DeleteGarbageFiles()
        {
            this.DeleteGarbageFiles_BranoZaUpdater();
        }

        /// <summary>
        /// BranoZaアップデーター（Jaltavel.dll以下4ファイル）のゴミを削除
        /// </summary>
        protected virtual void DeleteGarbageFiles_BranoZaUpdater()
        {
            // Removes Jaltavel.dll and Jaltavel.RcfCodec.dll from each product folder under
            // ResourceUpdater\\Application: two products by two files gives four paths.
            BranoZaContext owner = this.owner;

            string[] exePackageIdSet = new[] { "BranoZa", "FieldService" };
            string[] jaltavelFiles = new[] { "Jaltavel.dll", "Jaltavel.RcfCodec.dll" };
            // The literal holds an escaped backslash, so a single Path.Combine appends two folder
            // levels at once.
            string resourceAppDir = Path.Combine(owner.ApplicationDataPath, "ResourceUpdater\\Application");
            // Cross join, product-major: each product name is paired with each file name, giving
            // BranoZa/Jaltavel.dll, BranoZa/Jaltavel.RcfCodec.dll, FieldService/Jaltavel.dll and
            // FieldService/Jaltavel.RcfCodec.dll.
            var maybeTempFiles = from productName in exePackageIdSet
                                 from jaltavelFile in jaltavelFiles
                                 select PathCombine(
                                     new[] { resourceAppDir, productName, jaltavelFile });
            foreach (var file in maybeTempFiles)
            {
                // DeleteFile catches any failure, so a file that cannot be deleted does not stop
                // the loop.
                if (File.Exists(file)) DeleteFile(file);
            }
        }

        /// <summary>
        /// Folds the segments left to right, starting from an empty string. For example,
        /// {"C:\\Data", "BranoZa", "x.dll"} gives C:\\Data\\BranoZa\\x.dll. No segments gives "",
        /// and a rooted later segment makes Path.Combine drop the earlier ones.
        /// </summary>
        protected string PathCombine(params string[] paths)
        {
            string path = "";
            foreach (var p in paths)
            {
                path = Path.Combine(path, p);
            }
            return path;
        }


        /// <summary>
        /// Returns null on success and the caught exception on any failure, instead of throwing.
        /// </summary>
        protected Exception DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
                return null;
            }
            catch (Exception ex)
            {
                return ex;
            }
        }




        #endregion BranoZa アップデーターのゴミ削除(暫定対応)

        /// <summary>
        /// Returns quietly when no LoginComponent is registered in owner.Components.
        /// </summary>
        private void ClearKeepLoggedIn()
        {
            LoginComponent loginComponent = this.owner.Components.Find<LoginComponent>();
            if (loginComponent == null) return;
            loginComponent.ClearKeepLoggedIn();
            return;
        }
    }
}
