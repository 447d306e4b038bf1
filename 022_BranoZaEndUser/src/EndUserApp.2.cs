/*
 * Application context for the EndUser edition. The protected constructor builds the settings, the
 * status and this edition's own components. LoadLibrary then adds those components to the base
 * component table, together with any extensions loaded from the Extensions folder under
 * ApplicationDataPath. CreateInstance allows one instance per AppDomain through the static field.
 * On shutdown, the closing message form is centred on the main form in mainForm_Closing and shown
 * in mainForm_Closed, before the base closing logic runs.
 */
using BranoZa.Components.Core;
using BranoZa.Components.Extension;
using BranoZa.EndUser.Cryptography;
using BranoZa.EndUser.GlobalMessages;
using BranoZa.EndUser.Installation;
using BranoZa.EndUser.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Component = BranoZa.Components.Core.Component;

namespace BranoZa.EndUser
{
    public class EndUserApp : BranoZaContext
    {
        private const string EDITION_NAME = "EndUser";

        private static EndUserApp instance;

        private EndUserInstallationComponent installationComponent;
        private EndUserNotifyIconComponent notifyIconComponent;
        private EndUserCryptoComponent cryptoComponent;
        private EndUserGlobalMessageComponent globalMessageComponent;

        // 終了時メッセージ
        private ClosingMessageForm messge;
        /// <summary>
        /// Read both in the constructor and in LoadLibrary, so the notify icon component is created
        /// and registered only when this is true.
        /// </summary>
        protected bool UseNotifyIconComponent = true;	// 通知領域のアイコンを表示するかどうか

        protected EndUserApp()
        {
            // Runs first so that an override can set startup flags such as UseNotifyIconComponent
            // before the components that depend on them are built.
            this.SetupStartupProperties();

            //アプリケーションエディション
            this.Edition = BranoZaEdition.EndUser;

            //設定クラス
            this.ApplicationSettings = new EndUserSettings();
            this.ApplicationStatus = new EndUserStatus();

            // 起動可否判定およびアカウント登録
            this.installationComponent = new EndUserInstallationComponent();

            if (this.UseNotifyIconComponent)
            {
                // 通知領域用 アイコン、コンテキストメニュー
                this.notifyIconComponent = new EndUserNotifyIconComponent();
            }
            // 認証鍵暗号化・復号化
            this.cryptoComponent = new EndUserCryptoComponent();

            // メッセージ配信
            this.globalMessageComponent = new EndUserGlobalMessageComponent();
            // 終了時メッセージ
            this.messge = new ClosingMessageForm();
            // 緊急コールサービス
            RemoteDiagnosisEx.SetEmergencyCallServiceUrl(this.installationComponent.InstallationAssistant.ServerResource.RemoteDiagnosis, Settings.Default.EmergencyServiceUrl);
            // Windows Liveサポートサイト画面からリダイレクトするURL
            Extensions.SetWindowsLiveRedirectUrl(this, Settings.Default.WindowsLiveRedirectUrl);
        }

        /// <summary>
        /// Throws on a second call rather than returning the existing object, because the static
        /// field is set by the first call and never cleared.
        /// </summary>
        public static EndUserApp CreateInstance()
        {
            if (instance != null)
            {
                throw new Exception("There should be only one instance of this type per AppDomain.");
            }
            instance = new EndUserApp();

            return instance;
        }

        protected virtual void SetupStartupProperties()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override Hashtable LoadLibrary(string[] dirPathList)
        {
            // The base table is filled first, and the EndUser components and extensions are then
            // added to that same table.
            Hashtable assemblyComponents = base.LoadLibrary(dirPathList);

            // コンポーネントの追加
            this.AddComponent(assemblyComponents, (Component)this.installationComponent);
            if (this.UseNotifyIconComponent)
            {
                this.AddComponent(assemblyComponents, (Component)this.notifyIconComponent);
            }
            this.AddComponent(assemblyComponents, (Component)this.cryptoComponent);
            this.AddComponent(assemblyComponents, (Component)this.globalMessageComponent);

            IEnumerable<ExtensionComponent> extensions = ExtensionComponent.LoadExtensions(Path.Combine(ApplicationDataPath, "Extensions"));
            // Each extension is keyed by its own object, so Hashtable.Add throws if the same
            // instance appears twice. SortMenu runs after this loop, so the menu order includes
            // the extensions.
            foreach (ExtensionComponent extension in extensions)
            {
                assemblyComponents.Add(extension, Assembly);
                this.components.Add(extension);
            }

            // メニュー表示順設定
            this.SortMenu();

            return assemblyComponents;
        }

        protected override void CreateMainForm()
        {
            this.MainForm = new MainForm();
        }

        protected override void mainForm_Closing(object sender, CancelEventArgs e)
        {
            // Base handling runs first. The dialog is then positioned over MainForm, ready to be
            // shown when mainForm_Closed fires.
            base.mainForm_Closing(sender, e);

            // 終了時
            // ダイアログの位置調整
            this.messge.MoveToCenter(this.MainForm);

        }

        /// <summary>
        /// Shows the closing message and pumps pending messages with DoEvents, so the dialog is
        /// painted before base.mainForm_Closed continues the shutdown.
        /// </summary>
        protected override void mainForm_Closed(object sender, EventArgs e)
        {
            // 終了時のダイアログ表示
            this.messge.Show();
            // Windowsメッセージを処理する
            Application.DoEvents();

            base.mainForm_Closed(sender, e);

        }

        protected override void Terminate()
        {
            base.Terminate();
        }

        /// <summary>
        /// エディション名
        /// </summary>
        public override string EditionName
        {
            // Returns the EDITION_NAME constant, "EndUser".
            get { return EDITION_NAME; }
        }
    }
}
