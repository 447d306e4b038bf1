/*
 * Plugs an ID login into the application's login framework, supplying the menu items, the login
 * dialog, the login function and a registration panel created on demand. The constructor builds
 * the manager and wires it into the login form and the login menu item, and each change-password
 * dialog receives it later. Initialize must then run to give that manager its server resource and
 * saved settings and to watch the main form's panel switches. The registration panel lives only
 * from ShowLoginIdRegistrationPanel until its close, which removes it from the main form, reports
 * the result upward and clears the field.
 */
using System;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.WelsalioID
{
    /// <summary>
    /// Provides the login/logout, change-password and create-account menu items and the
    /// registration panel. All of them share one WelsalioIDManager, so every entry point sees the
    /// same login state.
    /// </summary>
    public class WelsalioIdLoginComponent : LoginComponent
    {
        private const int DEFAULT_ORDER = 2010;
        private ToolStripItem[] menus;
        private WelsalioIdLoginMenuItem loginMenuItem;
        private CreateAccountMenuItem createAccountMenuItem;
        private ChangePasswordMenuItem changePasswordMenuItem;

        /// <summary>
        /// Welsalio ID認証の管轄クラス
        /// </summary>
        public WelsalioIDManager WelsalioIdManager
        {
            get;
            protected set;
        }

        /// <summary>
        /// Welsalio ID ログインフォーム
        /// </summary>
        public WelsalioIDLoginForm WelsalioIdLoginForm
        {
            get; protected set;
        }

        /// <summary>
        /// Welsalio ID 登録パネル
        /// </summary>
        public WelsalioIDRegistrationPanel WelsalioIDRegistrationPanel
        {
            get; protected set;
        }

        /// <summary>
        /// Initializes a new instance of the WelsalioIdLoginComponent class.
        /// </summary>
        public WelsalioIdLoginComponent()
            : base()
        {
            this.order = DEFAULT_ORDER;

            // メニュー
            this.loginMenuItem = new WelsalioIdLoginMenuItem();
            this.loginMenuItem.Click += new EventHandler(loginMenuItem_Click);
            this.changePasswordMenuItem = new ChangePasswordMenuItem();
            this.changePasswordMenuItem.Click += new EventHandler(changePasswordMenuItem_Click);
            this.createAccountMenuItem = new CreateAccountMenuItem();
            this.createAccountMenuItem.Click += new EventHandler(createAccountMenuItem_Click);
 
            // MenuItems returns this same array each time, with a separator ahead of the three
            // items.
            this.menus = new ToolStripItem[] { new ToolStripSeparator(), 
                this.loginMenuItem, this.changePasswordMenuItem, this.createAccountMenuItem };

            // 統括マネージャ
            this.WelsalioIdManager = new WelsalioIDManager();
            // The manager reports status through this delegate, and UpdateStatus forwards it to
            // the status panel.
            this.WelsalioIdManager.UpdateStatus = new UpdateStatusHandler(this.UpdateStatus);

            // ログインフォーム
            this.WelsalioIdLoginForm = new WelsalioIDLoginForm();
            this.WelsalioIdLoginForm.WelsalioIDManager = this.WelsalioIdManager;

            // Welsalio ID 登録パネル
            WelsalioIDRegistrationPanel = null;

            // ログインを実装する機能への参照
            this.loginMenuItem.LoginFunction = this.WelsalioIdManager;
        }

        /// <summary>
        /// 初期化処理を行う
        /// </summary>
        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            // ServerResource and LoginSettings are set here, before any login can run. The casts
            // require the owner's settings to be EndUserSettings with WelsalioIdSettings as
            // LoginSettings, otherwise InvalidCastException is thrown.
            base.Initialize(assembly, owner);

            // 通信要求に必要な構成情報参照
            this.WelsalioIdManager.ServerResource = owner.ServerResource.BrivaVoId;

            // アプリケーションに保存されている設定を参照
            EndUserSettings settings = (EndUserSettings)owner.ApplicationSettings;
            this.WelsalioIdManager.LoginSettings = (WelsalioIdSettings)settings.LoginSettings;

            // This subscription lets an open registration panel be torn down whenever the main
            // form switches panels; see endUserMainForm_CurrentPanelChanged.
            MainForm mainForm = owner.MainForm as MainForm;
            mainForm.CurrentPanelChanged += new EventHandler(endUserMainForm_CurrentPanelChanged);
        }

        /// <summary>
        /// MenuItemsを取得します。
        /// </summary>
        public override ToolStripItem[] MenuItems
        {
            get { return this.menus; }
        }
        /// <summary>
        /// メニューの分類カテゴリを取得します。
        /// </summary>
        public override MenuCategory MenuCategory
        {
            get { return MenuCategory.System; }
        }

        /// <summary>
        /// LoginFunctionを取得します。
        /// </summary>
        public override LoginFunction LoginFunction
        {
            get { return this.WelsalioIdManager; }
        }
        /// <summary>
        /// LoginDialogを取得します。
        /// </summary>
        public override LoginDialog LoginDialog
        {
            get { return this.WelsalioIdLoginForm; }
        }

        /// <summary>
        /// LoginIdRegistrationPanelを取得します。
        /// </summary>
        public override LoginIdRegistrationPanel LoginIdRegistrationPanel
        {
            get { return WelsalioIDRegistrationPanel; }
        }

        /// <summary>
        /// ログインを行います。
        /// <see cref="LoginDialogResult"/>プロパティを参照して、ダイアログの終了方法を確認してください。
        /// </summary>
        public override void Login()
        {
            // ShowDialog is inherited. Only a SignIn result leads on to the registration panel,
            // and any other result ends the login here.
            this.ShowDialog();

            if (this.LoginDialogResult == LoginDialog.Result.SignIn)
            {
                this.ShowLoginIdRegistrationPanel();
            }
        }

        /// <summary>
        /// ログアウトを行います。
        /// </summary>
        public override void Logout()
        {
            // Goes through the LoginFunction property, which returns the shared WelsalioIdManager.
            this.LoginFunction.Logout();
        }

        /// <summary>
        /// LoginIdRegistrationParnelを表示します。
        /// <see cref="LoginIdRegistrationParenlClosed 最後まで登録が完了したか、登録をキャンセルしたか"/>イベントを監視して、ユーザの操作を確認してください。
        /// </summary>
        public override void ShowLoginIdRegistrationPanel()
        {
            // At most one registration panel exists at a time. A null field means none is open, so
            // a new one is built, wired up and added to the main form; otherwise the open one is
            // only brought to front.
            if (WelsalioIDRegistrationPanel == null)
            {
                // パネルを生成する
                this.WelsalioIDRegistrationPanel = new WelsalioIDRegistrationPanel();

                // パネルが動作に必要な情報を提供する
                this.WelsalioIDRegistrationPanel.ServerResource = this.owner.ServerResource.BrivaVoId;

                // 製品名表示の更新をおこないたいので、
                // 通知受け取り先としてステータスパネルを登録する。
                StatusPanelComponent statusPanelComponent = owner.Components.Find<StatusPanelComponent>();
                StatusPanel statusPanel = statusPanelComponent.Panel as StatusPanel;
                // Status changes from the panel go straight to the status panel's handler, the
                // same panel that receives manager updates through UpdateStatus.
                WelsalioIDRegistrationPanel.ContentStatusChanged += new ContentStatusChangedEventHandler(statusPanel.ContentStatusChanged);

                // ネットワーク設定を注入する（プロキシ情報）
                NetworkSettingsComponent networkSettingsComponent = owner.Components.Find<NetworkSettingsComponent>();
                this.WelsalioIDRegistrationPanel.ApplyInternetProxyHandler = networkSettingsComponent.ApplyInternetProxy;

                // 言語設定を注入する（初期表示言語の設定）
                LanguageSettingsComponent languageSettingsComponent = owner.Preferences.Find<LanguageSettingsComponent>();
                this.WelsalioIDRegistrationPanel.LanguageSettings = (LanguageSettings)languageSettingsComponent.Setting;

                // 登録パネルが閉じられたタイミングを検知する
                LoginIdRegistrationPanel.Closed += new LoginIdRegistrationPanel.ClosedEventHandler(LoginIdRegistrationPanel_Closed);

                // 表示領域にパネルを割り振る
                MainForm mainForm = owner.MainForm as MainForm;
                // LoginIdRegistrationPanel is the property returning the panel just created, so
                // both the Closed subscription and AddPanel target that panel.
                mainForm.AddPanel(LoginIdRegistrationPanel);
            }
            else
            {
                this.WelsalioIDRegistrationPanel.BringToFront();
            }
        }

        /// <summary>
        /// LoginIdRegistrationPanel が閉じられた時に処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginIdRegistrationPanel_Closed(object sender, LoginIdRegistrationPanel.ClosedEventArgs e)
        {
            // Runs when the panel closes or when endUserMainForm_CurrentPanelChanged calls it. The
            // args are built from the panel's RegistrationResult and RegisteredId, so this must
            // happen before the field is cleared at the end. A null field yields UserCanceled with
            // an empty ID.
            MainForm mainForm = owner.MainForm as MainForm;
            // 表示されているパネルの一覧から除外する
            mainForm.RemovePanel(LoginIdRegistrationPanel);

            // 上位コンポーネントに伝達するイベントの生成
            LoginIdRegistrationPanel.ClosedEventArgs args;
            if (WelsalioIDRegistrationPanel != null)
            {
                args = new LoginIdRegistrationPanel.ClosedEventArgs(
                this.WelsalioIDRegistrationPanel.RegistrationResult,
                this.WelsalioIDRegistrationPanel.RegisteredId);
            }
            else
            {
                args = new LoginIdRegistrationPanel.ClosedEventArgs(
                        LoginIdRegistrationPanel.Result.UserCanceled, "");
            }

            // 上位コンポーネントにパネルを閉じたことを通知する
            OnLoginIdRegistrationPanelClosed(args);

            // パネルのインスタンス解放
            WelsalioIDRegistrationPanel = null;
        }

        /// <summary>
        /// 表示パネルを変更する場合はユーザーに通知を行い、
        /// 変更同意を得た上で表示パネル変更を許可する必要があります。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void endUserMainForm_CurrentPanelChanged(object sender, EventArgs e)
        {
            // Acts only while a registration panel is open. Disposing it and then running the
            // close handler removes it from the main form, notifies listeners and clears the
            // field, so a later ShowLoginIdRegistrationPanel builds a fresh panel.
            if (WelsalioIDRegistrationPanel != null)
            {
                //フォームの切り替えを行う前にパネル上の処理を終了させます
                WelsalioIDRegistrationPanel.Dispose();

                LoginIdRegistrationPanel.ClosedEventArgs args;
                args = new LoginIdRegistrationPanel.ClosedEventArgs(
                    LoginIdRegistrationPanel.Result.UserCanceled, string.Empty);
                this.LoginIdRegistrationPanel_Closed(sender, args);
            }

        }

        private void loginMenuItem_Click(object sender, EventArgs e)
        {
            // One menu item toggles between the two actions. Logged out runs Login, logged in runs
            // Logout, matching the text that WelsalioIdLoginMenuItem shows.
            if (this.WelsalioIdManager.LoginState == false)
            {
                this.Login();
            }
            else
            {
                this.Logout();
            }
        }

        private void changePasswordMenuItem_Click(object sender, EventArgs e)
        {
            // A new dialog is created on each click and given the shared manager before
            // ShowDialog, because ChangePasswordForm.OnLoad reads it. The main form is the
            // dialog's owner.
            ChangePasswordForm form = new ChangePasswordForm();
            form.BrivaVoIdManager = this.WelsalioIdManager;
            form.ShowDialog(this.owner.MainForm);
        }

        private void createAccountMenuItem_Click(object sender, EventArgs e)
        {
            // base.CurrentOwner is cleared before the panel is opened from this menu. If a panel
            // is already open, it is brought to front rather than created again.
            base.CurrentOwner = null;
            this.ShowLoginIdRegistrationPanel();
        }

        /// <summary>
        /// Login is allowed only when a network is available and the installation assistant reports
        /// an installation ID. With no network it is set false without consulting the installation
        /// ID. GetIsNetworkAvailable only tells whether some network interface is up, not whether a
        /// server is reachable.
        /// </summary>
        private void UpdateLoginAvailable()
        {
            bool isInternetAvailable = NetworkInterface.GetIsNetworkAvailable();
            if (isInternetAvailable == true)
            {
                bool hasInstallationId = this.owner.InstallationAssistant.HasInstallationId;
                this.WelsalioIdManager.LoginAvailable = hasInstallationId;
            }
            else
            {
                this.WelsalioIdManager.LoginAvailable = false;
            }
        }

        /// <summary>
        /// ステータス情報を更新させます。
        /// WelsalioIDManagerから非同期でコールされるコールバックメソッド
        /// </summary>
        /// <param name="status"></param>
        private void UpdateStatus(ContentStatus status)
        {
            ContentStatusChangedEventArgs args = new ContentStatusChangedEventArgs(status);
            StatusPanelComponent statusPanelComponent = owner.Components.Find<StatusPanelComponent>();
            // The status panel component may be absent, in which case the status is dropped.
            if (statusPanelComponent != null)
            {
                StatusPanel statusPanel = statusPanelComponent.Panel as StatusPanel;
                statusPanel.ContentStatusChanged(this, args);
            }
        }
    }
}
