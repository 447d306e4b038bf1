/*
 * Hosts web browser controls that show the account registration page, and reports the outcome
 * through RegistrationResult and RegisteredId. On load it disables back and forward navigation,
 * then starts a BackgroundWorker. The worker picks a URL from
 * ServerResource.RegistrationWelcome.ServerUrls, appends the UI language, sets the internet state,
 * applies the proxy handler and navigates through Invoke. The completion handler either enables
 * navigation or shows an error and closes with Cancel. The page's script calls CloseBrowser,
 * CancelBrowser or RegisterSuccess, and each ends in ClosePanel. Status changes go out with one
 * shared static Sender as their source.
 */
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Common.ServerResources;
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using BranoZa.Components.CommonUI;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace BranoZa.Components.Common.BrivaVoId
{
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class WelsalioIDRegistrationPanel : LoginIdRegistrationPanel
    {

        /// <summary>
        /// 発信源を管理するサブクラス
        /// </summary>
        private class Sender
        {
            /// <summary>
            /// Builds a single error AccessStatus with a server target. Its text is passed as the
            /// GetText delegate instead of a fixed string.
            /// </summary>
            public Sender()
            {
                LocalizableString text = new LocalizableString(GetText);
                ErrorAccessStatus = new AccessStatus(AccessStatus.TargetType.Server, text)
                {
                    State = DataTransferringState.Error
                };
            }

            private static Sender instance;
            /// <summary>
            /// Created on the first read; the static UpdateStatusSender field reads it when the
            /// panel type is initialized, so every panel shares one instance.
            /// </summary>
            public static Sender Instance
            {
                get
                {
                    if (instance == null)
                        instance = new Sender();
                    return instance;
                }
            }

            public AccessStatus ErrorAccessStatus { get; set; }


            /// <summary>
            /// For example, a menu label "Create account(&amp;A)" becomes "Create account". The
            /// greedy pattern removes everything from the first "(&amp;" to the last ")".
            /// </summary>
            private string GetText()
            {
                // Regexを使用して「(&A)」を削除し、文字列を返す
                return Regex.Replace(ResourceService.GetString("MainFormMenu_CreateWelsalioAccount"), @"\(&.+\)", "");
            }
        }

        // ステータス変更イベント送信者
        private static Sender UpdateStatusSender = Sender.Instance;


        /// <summary>
        /// Invoked on the worker thread after the internet state is set, and before navigation. Its
        /// return value is ignored, and a null handler skips the step.
        /// </summary>
        public Func<bool> ApplyInternetProxyHandler;
        /// <summary>
        /// Read on the worker thread, so it must be set before the panel loads. If it is null,
        /// DoWork throws, and the completion handler treats that as unreachable.
        /// </summary>
        public BranoZa.Common.ServerResources.BrivaVoId ServerResource { get; set; }
        public LanguageSettings LanguageSettings { get; set; }

        private System.ComponentModel.IContainer components;
        private NaviBrowser registrationBrowser;
        private System.Windows.Forms.WebBrowser webBrowser;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WelsalioIDRegistrationPanel()
        {
            // パネル初期処理
            InitializeComponent();

            // Jscriptから呼ばれるため、処理を公開する
            registrationBrowser.Browser.ObjectForScripting = this;

            // Jscriptから呼ばれるため、処理を公開する
            webBrowser.ObjectForScripting = this;

            // ナビゲートバーを出現させるため、上線を引かせないようにする
            registrationBrowser.NavigateBar.NavigateToolStrip.DisableUpperBorder = true;

            // テキスト情報更新処理
            Localize();
        }

        /// <summary>
        /// テキスト情報更新処理
        /// </summary>
        public override void Localize()
        {
            // The navigation bar is localized separately before base.Localize updates the rest of
            // the control.
            registrationBrowser.NavigateBar.Localize();

            // コントロール全体を更新する
            base.Localize();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Raises the panel above its siblings; ClosePanel undoes this with SendToBack.
            BringToFront();

            // 仮ナビゲートバー
            UpdateNavigteBar(false);

            // サーバ接続可能か別スレッドでチェック
            BackgroundWorker serverAvailableChecker = new BackgroundWorker();
            // Both handlers are attached before RunWorkerAsync. Because the worker is started from
            // the UI thread, RunWorkerCompleted runs back on that thread.
            serverAvailableChecker.DoWork += serverAvailableChecker_DoWork;
            serverAvailableChecker.RunWorkerCompleted += serverAvailableChecker_RunWorkerCompleted;
            serverAvailableChecker.RunWorkerAsync();
        }

        /// <summary>
        /// Form OnClosedイベント
        /// </summary>
        /// <param name="e">e</param>
        public override void OnClosed(EventArgs e)
        {
            // フォーム解放 リソースを破棄
            registrationBrowser.Dispose();
            // The hosted NaviBrowser is disposed before the base handler runs, and ClosePanel
            // disposes the panel itself right after.
            base.OnClosed(e);
        }

        protected override void UpdateStatus(ContentStatus status, string contentId)
        {
            // ステータス変更イベント発生
            ContentStatusChangedEventArgs e = new ContentStatusChangedEventArgs(status, contentId);
            // Events carry the shared Sender and not this panel as their source, so listeners can
            // read ErrorAccessStatus from it.
            OnContentStatusChanged(UpdateStatusSender, e);
        }

        /// <summary>
        /// ネットワークチェックスレッド DoWork
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">イベント</param>
        private void serverAvailableChecker_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateStatus(Core.Status.OperationStatus.BusyServerToPC);

            bool reachable = false;
            string url = null;
            var serverUrls = ServerResource.RegistrationWelcome.ServerUrls;

            // URLを変更しながらサーバ接続可能か判定
            foreach (string serverUrl in serverUrls)
            {
                // Web, ファイルサーバの可用性を判定
                reachable = BranoZa.Components.Core.WebClientEx.IsServerReachable(serverUrl, 30000);
                reachable = true; // 接続判定の結果に関わらず先に進む

                if (reachable)
                {
                    // For a culture named ja-JP, the URL becomes the server URL followed by
                    // ?Language=ja-JP.
                    url = serverUrl + "?Language=" + LanguageSettings.CultureInfo.Name;
                    break;
                }
            }

            // With an empty ServerUrls list, the loop never runs, reachable stays false, the error
            // status is sent, and url stays null.
            if (!reachable)
            {
                // サーバ接続不可でエラー状態とする
                UpdateStatus(UpdateStatusSender.ErrorAccessStatus);
            }

            UpdateStatus(Core.Status.OperationStatus.Idle);   // サーバ可用性確認終了を示す

            // 登録サイトへ接続する場合は、インターネットオプションを設定する
            InternetOption.SetInternetState(true);

            // プロキシ適用
            if (ApplyInternetProxyHandler != null)
            {
                ApplyInternetProxyHandler();
            }

            // WebBrowser must be driven from the thread that owns it, so Navigate is marshalled
            // there; Invoke blocks the worker until the call is done.
            webBrowser.Invoke((MethodInvoker)delegate { webBrowser.Navigate(url); });

            // スレッド処理結果を渡す
            e.Result = reachable;
        }

        /// <summary>
        /// ネットワークチェック完了時の処理
        /// </summary>
        /// <param name="sender">パネル</param>
        /// <param name="e">タスク</param>
        private void serverAvailableChecker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // 別スレッドの結果
            // キャンセルされた or 例外Exceptionが発生した場合は、reachableをfalseして扱う
            bool reachable = false;
            // Result is read only when the worker neither was cancelled nor failed, because
            // reading Result after an error throws.
            if (!e.Cancelled && e.Error == null)
                reachable = (bool)e.Result;

            // サーバ接続不可であれば、
            if (!reachable)
            {
                // メッセージを表示してClose処理
                string caption = Application.ProductName;
                string error = Core.Status.OperationStatusMessage.ServerConnectionError;
                MessageBox.Show(this, error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Idle is reported again from the UI thread once the outcome is known.
            UpdateStatus(Core.Status.OperationStatus.Idle);  // サーバ可用性確認終了を示す

            // 通信可能であればボタンを使用可能にする
            UpdateNavigteBar(reachable);

            // Closing comes after the navigation bar update, so a failed check disposes the panel
            // with a Cancel result.
            if (!reachable)
                ClosePanel(Result.Cancel);
        }

        /// <summary>
        /// 購入情報入力画面をCloseする
        /// </summary>
        /// <param name="result">Welsalio ID登録を行っていない場合[Result.Cancel]、Welsalio ID登録を行った場合[Result.Success]</param>
        public void ClosePanel(Result result)
        {
            // Order matters: the result is stored before OnClosed, so close handlers see it, and
            // Dispose runs last.
            SendToBack();
            RegistrationResult = result;
            OnClosed(EventArgs.Empty);
            Dispose();
        }

        /// <summary>
        /// ナビゲートバーへ操作を反映する
        /// </summary>
        /// <param name="serviceEnable">サーバ接続可能の場合[true]、サーバ接続不可の場合[false]</param>
        private void UpdateNavigteBar(bool serviceEnable)
        {
            // GoBack and GoForward are disabled at load and enabled only once the server check
            // succeeds.
            registrationBrowser.NavigateBar.NavigateItems[NavigateEvent.GoBack].Enabled = serviceEnable;
            registrationBrowser.NavigateBar.NavigateItems[NavigateEvent.GoForward].Enabled = serviceEnable;
        }

      

        /// <summary>
        /// 登録ページJscriptから呼ばれ、登録ページを閉じる
        /// </summary>
        public void CloseBrowser()
        {
            // OK扱いのパネル終了
            ClosePanel(Result.Success);
        }

        /// <summary>
        /// 登録ページJscriptから呼ばれ、登録ページを閉じる
        /// </summary>
        public void CancelBrowser()
        {
            // Cancel扱いのパネル終了
            ClosePanel(Result.Cancel);
        }

        /// <summary>
        /// Called from the page script; the ID is stored before ClosePanel so that close handlers
        /// can read RegisteredId.
        /// </summary>
        public void RegisterSuccess(string id)
        {
            // IDを返して登録ページを閉じる
            RegisteredId = id;
            ClosePanel(Result.Success);
        }

        /// <summary>
        /// リソース破棄処理
        /// </summary>
        /// <param name="disposing">リソース破棄する場合は[true]、リソース破棄しない場合は[false]</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.registrationBrowser = new BranoZa.Components.CommonUI.NaviBrowser();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // registrationBrowser
            // 
            this.registrationBrowser.Location = new System.Drawing.Point(0, 0);
            this.registrationBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.registrationBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.registrationBrowser.Name = "registrationBrowser";
            this.registrationBrowser.Size = new System.Drawing.Size(424, 336);
            this.registrationBrowser.TabIndex = 0;
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(424, 376);
            this.webBrowser.TabIndex = 1;
            // 
            // WelsalioIDRegistrationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.registrationBrowser);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "WelsalioIDRegistrationPanel";
            this.Size = new System.Drawing.Size(424, 376);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
