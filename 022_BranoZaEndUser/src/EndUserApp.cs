/*
 * Sets up the end-user edition of the application context, one instance per AppDomain, created
 * only through CreateInstance. The constructor builds the settings, status, installation,
 * notify-icon, crypto and global-message components and the closing message form. LoadLibrary
 * later adds those components to the table the base class returns, along with every extension
 * found under the Extensions folder of ApplicationDataPath. When the main form closes, the message
 * form is centered over it during Closing and then shown during Closed, before the base handler
 * continues.
 */
using System;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.Extension;
using BranoZa.EndUser.Cryptography;
using BranoZa.EndUser.GlobalMessages;
using BranoZa.EndUser.Installation;
using System.ComponentModel;
using System.Collections;
using System.IO;

namespace BranoZa.EndUser
{
    /// <summary>
    /// EndUserApp クラスの概要の説明です
    /// </summary>
    public class EndUserApp : BranoZaContext
    {
        /// <summary>
        /// Set by the first CreateInstance call and never cleared, so a second call throws.
        /// </summary>
        static EndUserApp instance;

        const string EDITION_NAME = "EndUser";

        /// <summary>
        /// SetupStartupProperties runs first so that a subclass can change UseNotifyIconComponent
        /// before the notify-icon component is created below.
        /// </summary>
        protected EndUserApp()
        {
            SetupStartupProperties();

            Edition = BranoZaEdition.Default;
            ApplicationSettings = new EndUserSettings();
            ApplicationStatus = new EndUserStatus();

            installationComponent = new EndUserInstallationComponent();
            if (UseNotifyIconComponent == true)
            {
                notifyIconComponent = new EndUserNotifyIconComponent();
            }
            cryptoComponent = new EndUserCryptoComponent();
            globalMessageComponent = new EndUserGlobalMessageComponent();

            messge = new ClosingMessageForm();
        }

        public static EndUserApp CreateInstance()
        {
            if (instance != null)
            {
                throw new System.Exception("There should be only one instance of this type per AppDomain.");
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

        /// <summary>
        /// Adds the edition components to the base table in a fixed order. The notify-icon check
        /// matches the constructor's, so a component that was never created is never added.
        /// </summary>
        protected override Hashtable LoadLibrary(string[] dirPathList)
        {
            Hashtable componentsAndApplications = base.LoadLibrary(dirPathList);

            //コンポーネント登録
            AddComponent(componentsAndApplications, installationComponent);
            if (UseNotifyIconComponent == true)
            {
                AddComponent(componentsAndApplications, notifyIconComponent);
            }
            AddComponent(componentsAndApplications, cryptoComponent);
            AddComponent(componentsAndApplications, globalMessageComponent);

            // 拡張ライブラリ
            foreach (ExtensionComponent extension in ExtensionComponent.LoadExtensions(Path.Combine(ApplicationDataPath, "Extensions")))
            {
                // Each extension is keyed by itself with the Assembly value, and Hashtable.Add
                // throws on a key that is already present. The extension is also appended to
                // components.
                componentsAndApplications.Add(extension, Assembly);
                this.components.Add(extension);
            }

            // Runs once all edition components and extensions are registered.
            SortMenu();

            return componentsAndApplications;
        }

        protected bool UseNotifyIconComponent = true;

        protected override void CreateMainForm()
        {
            MainForm = new MainForm();
        }

        protected override void mainForm_Closing(object sender, CancelEventArgs e)
        {
            base.mainForm_Closing(sender, e);

            // メッセージ表示ウィンドウを移動
            messge.MoveToCenter(MainForm);
        }

        protected override void mainForm_Closed(object sender, EventArgs e)
        {
            // アプリケーション終了メッセージ表示
            messge.Show();
            // Processes pending window messages so the message form can paint before the base
            // closing work runs on this thread.
            Application.DoEvents();

            base.mainForm_Closed(sender, e);
        }

        protected override void Terminate()
        {
            base.Terminate();
        }

        private EndUserInstallationComponent installationComponent;
        private EndUserNotifyIconComponent notifyIconComponent;
        private EndUserCryptoComponent cryptoComponent;
        private EndUserGlobalMessageComponent globalMessageComponent;

        private ClosingMessageForm messge;

        public override string EditionName
        {
            get { return EDITION_NAME; }
        }
    }
}
