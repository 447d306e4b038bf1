/*
 * Lets the user look up and register their customer details on a server, keyed by an installation
 * id, and saves one notice setting. OnLoad fills the localized texts, loads the setting, hides the
 * details group box and refreshes the status. The show button fetches the installation id, then
 * either opens an empty group box or posts the id to the search URL; the completion handler turns
 * the XML reply into the group box contents. The register button posts the form's details as XML,
 * and a "True" reply sets Registered in CustomerSettings. UpdateRegisterStatus reads both clients'
 * busy state and the registered flag to choose texts and enable buttons.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Customer
{
    /// <summary>
    /// download and register form
    /// </summary>
    public class CustomerInfoSettingForm : Dialog
    {
        /// <summary>
        /// Baseline that customerInfo_TextChanged compares the text boxes against; it holds the
        /// last fetched or registered details, and null means any valid input may be registered.
        /// </summary>
        private CustomerInfo currentCustomerInfo = null;
        /// <summary>
        /// These values index localizedStatusTexts, so they must stay within 0..2 to match its
        /// three entries.
        /// </summary>
        private const int STATUS_NONE = 0;
        private const int STATUS_REGISTERD = 1;
        private const int STATUS_BUSY = 2;

        /// <summary>
        /// 設定情報を取得
        /// </summary>
        public CustomerSettings CustomerSettings { get; set; }

        /// <summary>
        /// 設定ファイルの管理を行うオブジェクト
        /// </summary>
        public InstallationAssistant InstallationAssistant { get; set; }

        /// <summary>
        /// サーバーのURLを管理するオブジェクト
        /// </summary>
        public BranoZa.Common.ServerResources.CustomerManagement ServerResource { get; set; }

        /// <summary>
        /// 登録済みかどうか
        /// </summary>
        private bool AlreadyRegistered
        {
            // Reads and writes CustomerSettings directly, so CustomerSettings must be assigned
            // before the form loads, because OnLoad reaches this through UpdateRegisterStatus.
            get { return CustomerSettings.Registered; }
            set { CustomerSettings.Registered = value; }
        }

        /// <summary>
        /// Webサーバに登録された情報の取得および登録に使われるWebClient
        /// </summary>
        private WebClientEx clientInfoSearcher = new WebClientEx();
        /// <summary>
        /// Search and registration use separate clients so each keeps its own IsBusy, which lets
        /// UpdateRegisterStatus show the busy text only on the button whose request is running.
        /// </summary>
        private WebClientEx clientInfoRegistrator = new WebClientEx();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomerInfoSettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// いずれかのWebClientが通信中かどうか
        /// </summary>
        private bool IsWebConnecting()
        {
            // True while either request is in flight; it drives the status label and the OK/Cancel
            // enablement.
            if ((clientInfoSearcher.IsBusy) || (clientInfoRegistrator.IsBusy))
                return true;
            else
                return false;
        }

        /// <summary>
        /// 画面上に表示する顧客情報を管理するプロパティです。
        /// </summary>
        private CustomerInfo CustomerInfoOnForm
        {
            get
            {
                // Builds a new CustomerInfo from the text boxes on every read; InstallationID is
                // not filled here and is set by the caller.
                CustomerInfo info = new CustomerInfo();
                info.Name = nameTextBox.Text;
                info.Company = companyTextBox.Text;
                info.Department = departmentTextBox.Text;
                info.Phone = phoneTextBox.Text;
                info.Email = emailTextBox.Text;
                return info;
            }
            set
            {
                CustomerInfo info = value;
                // With null the text boxes keep whatever they already hold, which is how the empty
                // form for a new registration is shown.
                if (info != null)
                {
                    nameTextBox.Text = info.Name;
                    companyTextBox.Text = info.Company;
                    departmentTextBox.Text = info.Department;
                    phoneTextBox.Text = info.Phone;
                    emailTextBox.Text = info.Email;
                }
                // The baseline in currentCustomerInfo may have changed even when no text did, so
                // the register button check is run explicitly here.
                customerInfo_TextChanged(null, null);
            }
        }

        /// <summary>
        /// フォームのロード時の動作を上書きします。
        /// </summary>
        /// <param name="e">イベントパラメータ</param>
        protected override void OnLoad(EventArgs e)
        {
            // localizedStatusTexts starts as three null entries, so Localize must run before
            // UpdateRegisterStatus reads them below.
            Localize();
            base.OnLoad(e);

            LoadSettings();
            // Hiding the group box also shrinks the form and moves OK/Cancel up by its height.
            SetCustomerInfoGroupBoxVisible(false);
            UpdateRegisterStatus();
        }

        /// <summary>
        /// フォームのクローズ時の動作を上書きします。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // The setting is copied only on OK; the button's DialogResult closes the dialog, and
            // Cancel leaves CustomerSettings untouched.
            SaveSettings();
        }

        /// <summary>
        /// フォームのクローズ時の動作を上書きします。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // do nothing
        }

        /// <summary>
        /// 顧客情報表示が押下された時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void showRegisterInfoButton_Click(object sender, EventArgs e)
        {
            // The installation id must come from the server first; if that fails the user is told
            // and nothing else happens.
            bool succuss = InstallationAssistant.GetInstallationIdFromServer();
            if (!succuss)
            {
                MessageBox.Show(ResourceService.GetString("CustomerSettingForm_ConnectionFailed"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // When no registration exists there is nothing to look up, so an empty form is opened
            // for input.
            if (!AlreadyRegistered)
            {
                ShowCustomerInfoGroupBox(null);
                return;
            }

            // Update処理が走っていたら、キャンセルする
            if (IsWebConnecting())
            {
                // A second click while a request runs cancels the search instead of starting
                // another one.
                clientInfoSearcher.CancelAsync();
                return;
            }

            // 顧客情報ダウンロード処理の実行
            string url = ServerResource.Search.ServerUrl;
            NameValueCollection parameters = new NameValueCollection();

            // The id is posted as form values under the single key "ID".
            string ID = InstallationAssistant.InstallationId;

            //アプリIDを付与
            parameters.Add("ID", ID);

            // PostでUloadする。
            try
            {
                Uri postUri = new Uri(url);
                // Removing before adding keeps the handler attached only once however many times
                // the button is clicked.
                clientInfoSearcher.UploadValuesCompleted -= clientInfoSearcher_UploadValuesCompleted;
                clientInfoSearcher.UploadValuesCompleted += new UploadValuesCompletedEventHandler(clientInfoSearcher_UploadValuesCompleted);
                // Once the async upload starts the searcher is busy, so the UpdateRegisterStatus
                // call after this block switches to the busy texts and disables OK/Cancel.
                clientInfoSearcher.UploadValuesAsync(postUri, parameters);
            }
            catch (Exception except)
            {
                // Exceptions raised while starting the request, such as a malformed URL, are
                // traced and shown, and the status is not refreshed.
                System.Diagnostics.Trace.WriteLine(except);
                MessageBox.Show(string.Concat("Critical Error:\r\n", except.Message));
                return;
            }

            // ボタンを通常状態に切り替えて、処理完了を待つ
            UpdateRegisterStatus();
            return;
        }

        /// <summary>
        /// clientInfoSearcherのアップローダで完了した時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void clientInfoSearcher_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // ボタンを通常状態に切り替える
            UpdateRegisterStatus();

            // エラーハンドリング
            if (e.Error != null)
            {
                // Server or network errors are traced and shown; the group box stays as it was.
                System.Diagnostics.Trace.WriteLine(e.Error);
                MessageBox.Show(e.Error.Message);
                return;
            }

            // キャンセル時はエラー出さずに終了
            if (e.Cancelled)
            {
                // Cancellation comes from a second click on the show button, so it ends quietly.
                return;
            }

            // 戻り値の取得
            try
            {
                // The raw reply bytes are read as an XML document and turned into a CustomerInfo
                // by CustomerInfo.Create.
                MemoryStream stream = new MemoryStream(e.Result);
                XmlReaderSettings xmlSettings = new XmlReaderSettings();
                System.Xml.XmlReader xmlReader = XmlReader.Create(stream, xmlSettings);
                XElement parsingContext = XElement.Load(xmlReader);
                CustomerInfo info = CustomerInfo.Create(parsingContext);
                ShowCustomerInfoGroupBox(info);
            }
            catch (XmlException except)
            {
                System.Diagnostics.Trace.WriteLine(except);
                // A reply that is not well-formed XML falls back to an empty form so the details
                // can be entered again.
                ShowCustomerInfoGroupBox(null);
            }
            catch (Exception except)
            {
                // Any other failure is shown and leaves the group box hidden.
                MessageBox.Show(except.Message, "Critical Error");
                return;
            }
        }

        /// <summary>
        /// カスタマー情報の表示
        /// </summary>
        /// <param name="info">表示するカスタマー情報</param>
        private void ShowCustomerInfoGroupBox(CustomerInfo info)
        {
            // The baseline is set before the text boxes so the enablement check compares against
            // it: unchanged fetched details leave the register button disabled, while null enables
            // it only once the input is valid.
            currentCustomerInfo = info;
            CustomerInfoOnForm = info;
            SetCustomerInfoGroupBoxVisible(true);

            UpdateRegisterStatus();
            // The show button is disabled once the group box is open; no code in this form enables
            // it again.
            showRegisterInfoButton.Enabled = false;
            nameTextBox.Focus();
        }


        /// <summary>
        /// 顧客情報登録ボタンが押下された時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void registerButton_Click(object sender, EventArgs e)
        {
            // Update処理が走っていたら、キャンセルする
            if (IsWebConnecting())
            {
                // A click during a running request cancels the registration rather than sending
                // another.
                clientInfoRegistrator.CancelAsync();
                return;
            }

            // 顧客情報登録処理の実行
            // 顧客情報レコードを生成
            CustomerInfo info = CustomerInfoOnForm;
            // uint.Parse throws if the installation id is not a decimal number within uint range,
            // and this line sits outside the try block.
            info.InstallationID = uint.Parse(InstallationAssistant.InstallationId);

            // POSTで送信する
            try
            {
                Uri postUri = new Uri(ServerResource.Registration.ServerUrl);
                // The request body is the string form of the info's XElement, sent with
                // UploadStringAsync.
                string value = info.ToXElement().ToString();
                // Remove then add, so repeated registrations never run the completion handler
                // twice.
                clientInfoRegistrator.UploadStringCompleted -= clientInfoRegistrator_UploadStringCompleted;
                clientInfoRegistrator.UploadStringCompleted += clientInfoRegistrator_UploadStringCompleted;
                clientInfoRegistrator.UploadStringAsync(postUri, value);
            }
            catch (Exception except)
            {
                System.Diagnostics.Trace.WriteLine(except);
                MessageBox.Show(string.Concat("Critical Error:\r\n", except.Message));
                return;
            }

            // ボタンを通常状態に切り替えて、処理完了を待つ
            UpdateRegisterStatus();
            return;
        }

        /// <summary>
        /// clientInfoRegistratorのアップローダが終了した時のイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void clientInfoRegistrator_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // ボタンを通常状態に切り替える
            UpdateRegisterStatus();

            // エラーハンドリング
            if (e.Error != null)
            {
                System.Diagnostics.Trace.WriteLine(e.Error);
                MessageBox.Show(e.Error.Message);
                return;
            }

            // キャンセル時はエラー出さずに終了
            if (e.Cancelled)
            {
                return;
            }

            // 戻り値の取得
            try
            {
                string returnedValue = e.Result;

                // Only the exact, case-sensitive reply "True" counts as success; any other text,
                // for example "true", is treated as a failure.
                bool isSucceed = (returnedValue == "True" ? true : false);

                // サーバー上での登録が成功した時、UIを次の状態に進める
                if (isSucceed)
                {
                    // Writing the flag updates CustomerSettings, and UpdateRegisterStatus then
                    // switches to the registered texts and locks the notice checkbox.
                    AlreadyRegistered = true;
                    UpdateRegisterStatus();
                    // The submitted form contents become the new baseline, and assigning them back
                    // reruns the change check, which now finds no difference and disables the
                    // register button.
                    this.currentCustomerInfo = CustomerInfoOnForm;
                    this.CustomerInfoOnForm = this.currentCustomerInfo;
                }

                // メッセージの作成
                string caption = Application.ProductName;
                if (isSucceed)
                {
                    // returnedValue is reused to hold the localized message shown below.
                    returnedValue = ResourceService.GetString("CustomerSettingForm_RegisterSucceed");
                }
                else
                {
                    returnedValue = ResourceService.GetString("CustomerSettingForm_RegisterFailed");
                }
                MessageBoxIcon icon = (isSucceed) ? MessageBoxIcon.Information : MessageBoxIcon.Error;
                // The message box is owned by this dialog.
                MessageBox.Show(this, returnedValue, caption, MessageBoxButtons.OK, icon);
            }
            catch (Exception except)
            {
                System.Diagnostics.Trace.WriteLine(except);
                MessageBox.Show(except.Message, "Critical Error");
                return;
            }
        }

        /// <summary>
        /// テキストボックスの変更が発生した時のイベントハンドラです。 
        /// </summary>
        /// <param name="sender">イベントの発行元</param>
        /// <param name="e">イベントパラメータ</param>
        private void customerInfo_TextChanged(object sender, EventArgs e)
        {
            // Registering is allowed only when the text differs from the baseline and every field
            // passes its check.
            bool registrable = false;
            if (currentCustomerInfo == null
                || currentCustomerInfo.Name != nameTextBox.Text
                || currentCustomerInfo.Company != companyTextBox.Text
                || currentCustomerInfo.Department != departmentTextBox.Text
                || currentCustomerInfo.Phone != phoneTextBox.Text
                || currentCustomerInfo.Email != emailTextBox.Text)
            {
                // Name, company and department need at least one character; the phone may hold
                // only digits, commas and hyphens, so "03-1234-5678" passes while "+81 3" fails;
                // the email must match the pattern below.
                if ((Regex.IsMatch(nameTextBox.Text, "."))
                    && (Regex.IsMatch(companyTextBox.Text, "."))
                    && (Regex.IsMatch(departmentTextBox.Text, "."))
                    && (Regex.IsMatch(phoneTextBox.Text, "^[0-9,-]+$"))
                    && (Regex.IsMatch(emailTextBox.Text, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$")))
                {
                    registrable = true;
                }
            }
            // Called from every text box's TextChanged and from the CustomerInfoOnForm setter.
            registerButton.Enabled = registrable;
        }

        /// <summary>
        /// 設定情報をコントロールに反映します
        /// </summary>
        private void LoadSettings()
        {
            // Only the notice flag is loaded; the details come from the server.
            disableRegisterNoticeCheckBox.Checked = CustomerSettings.RegisterNoticeDisabled;
        }

        /// <summary>
        /// 入力されている設定情報をCustomerSettingへ格納します
        /// </summary>
        private void SaveSettings()
        {
            // Called only from the OK click handler.
            CustomerSettings.RegisterNoticeDisabled = disableRegisterNoticeCheckBox.Checked;
        }

        /// <summary>
        /// ローカライズを適用します
        /// </summary>
        public override void Localize()
        {
            // Every visible text comes from ResourceService keys, replacing the designer defaults.
            Text = ResourceService.GetString("CustomerSettingForm_Title");
            statusStaticlabel.Text = ResourceService.GetString("CustomerSettingForm_Status");
            disableRegisterNoticeCheckBox.Text = ResourceService.GetString("CustomerSettingForm_DisableRegisterNoticeCheckBox");

            CustomerInfoGroupBox.Text = ResourceService.GetString("CustomerSettingForm_CustomerInfo");
            nameLabel.Text = ResourceService.GetString("CustomerSettingForm_Name");
            companyLabel.Text = ResourceService.GetString("CustomerSettingForm_Company");
            departmentLabel.Text = ResourceService.GetString("CustomerSettingForm_Department");
            phoneLabel.Text = ResourceService.GetString("CustomerSettingForm_Phone");
            emailLabel.Text = ResourceService.GetString("CustomerSettingForm_Email");

            okButton.Text = ResourceService.GetString("Form_OK");
            cancelButton.Text = ResourceService.GetString("Form_Cancel");

            // Three new entries, indexed by the STATUS constants, each holding the status label,
            // show-button and register-button texts for that state.
            this.localizedStatusTexts = new[] { new StatusText(), new StatusText(), new StatusText() };
            localizedStatusTexts[STATUS_NONE].StatusDescription = ResourceService.GetString("CustomerSettingForm_StatusDescription_NoRegisterd");
            localizedStatusTexts[STATUS_REGISTERD].StatusDescription = ResourceService.GetString("CustomerSettingForm_StatusDescription_Registerd");
            localizedStatusTexts[STATUS_BUSY].StatusDescription = ResourceService.GetString("CustomerSettingForm_StatusDescription_Busy");

            localizedStatusTexts[STATUS_NONE].ShowRegisterInfoButton = ResourceService.GetString("CustomerSettingForm_ShowInfo_NoRegisterd");
            localizedStatusTexts[STATUS_REGISTERD].ShowRegisterInfoButton = ResourceService.GetString("CustomerSettingForm_ShowInfo_Registerd");
            localizedStatusTexts[STATUS_BUSY].ShowRegisterInfoButton = ResourceService.GetString("CustomerSettingForm_ShowInfo_Busy");

            localizedStatusTexts[STATUS_NONE].RegisterButton = ResourceService.GetString("CustomerSettingForm_Register_NoRegisterd");
            localizedStatusTexts[STATUS_REGISTERD].RegisterButton = ResourceService.GetString("CustomerSettingForm_Register_Registerd");
            localizedStatusTexts[STATUS_BUSY].RegisterButton = ResourceService.GetString("CustomerSettingForm_Register_Busy");
        }
        /// <summary>
        /// One set of localized texts for a single status.
        /// </summary>
        private class StatusText
        {
            public string StatusDescription = "";
            public string ShowRegisterInfoButton = "";
            public string RegisterButton = "";
        }
        /// <summary>
        /// Starts as three null entries and is filled by Localize.
        /// </summary>
        private StatusText[] localizedStatusTexts = new StatusText[3];

        /// <summary>
        /// ステータスを更新します。
        /// </summary>
        private void UpdateRegisterStatus()
        {
            // Each text picks its state separately: during a registration that is not yet
            // registered, the status label shows busy, the show button shows the not-registered
            // text, and the register button shows busy.
            int registerStatus = AlreadyRegistered ? STATUS_REGISTERD : STATUS_NONE;

            int index = IsWebConnecting() ? STATUS_BUSY : registerStatus;
            statusDescriptionlabel.Text = localizedStatusTexts[index].StatusDescription;

            index = clientInfoSearcher.IsBusy ? STATUS_BUSY : registerStatus;
            showRegisterInfoButton.Text = localizedStatusTexts[index].ShowRegisterInfoButton;

            index = clientInfoRegistrator.IsBusy ? STATUS_BUSY : registerStatus;
            registerButton.Text = localizedStatusTexts[index].RegisterButton;

            // OK and Cancel are disabled while any request runs, so the dialog cannot close
            // mid-request.
            bool enabled = !IsWebConnecting();
            okButton.Enabled = enabled;
            cancelButton.Enabled = enabled;

            if (AlreadyRegistered)
            {
                // Once registered the notice checkbox is forced on and locked; nothing here
                // unlocks it again.
                disableRegisterNoticeCheckBox.Checked = true;
                disableRegisterNoticeCheckBox.Enabled = false;
            }
        }

        /// <summary>
        /// 顧客情報グループボックスの表示設定を行います
        /// </summary>
        /// <param name="visible">true:表示する / false:非表示</param>
        private void SetCustomerInfoGroupBoxVisible(bool visible)
        {
            // Returning early when nothing changes keeps the height from being added or removed
            // twice.
            if (CustomerInfoGroupBox.Visible == visible)
                return;

            // With the designer height of 183, hiding moves OK/Cancel from 294 to 111 and shrinks
            // the form by 183; showing reverses this.
            int customerInfoHeight = CustomerInfoGroupBox.Height;
            if (!visible)
                customerInfoHeight = -customerInfoHeight;

            CustomerInfoGroupBox.Visible = visible;
            okButton.Top += customerInfoHeight;
            cancelButton.Top += customerInfoHeight;
            Height += customerInfoHeight;
        }

        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private IContainer components = null;
        private TextBox emailTextBox;
        private TextBox departmentTextBox;
        private TextBox companyTextBox;
        private TextBox nameTextBox;
        private Label emailLabel;
        private Label phoneLabel;
        private Label companyLabel;
        private Label nameLabel;
        private Button cancelButton;
        private Button okButton;
        private TextBox phoneTextBox;
        private Label statusStaticlabel;
        private Label statusDescriptionlabel;
        private Button showRegisterInfoButton;
        private CheckBox disableRegisterNoticeCheckBox;
        private Button registerButton;
        private Label departmentLabel;
        private GroupBox CustomerInfoGroupBox;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The five text boxes all raise customerInfo_TextChanged; OK and Cancel carry
        /// DialogResults that close the dialog, and Cancel is also the Esc button.
        /// </summary>
        private void InitializeComponent()
        {
            this.emailTextBox = new TextBox();
            this.departmentTextBox = new TextBox();
            this.companyTextBox = new TextBox();
            this.nameTextBox = new TextBox();
            this.emailLabel = new Label();
            this.phoneLabel = new Label();
            this.companyLabel = new Label();
            this.nameLabel = new Label();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.phoneTextBox = new TextBox();
            this.departmentLabel = new Label();
            this.statusStaticlabel = new Label();
            this.statusDescriptionlabel = new Label();
            this.showRegisterInfoButton = new Button();
            this.disableRegisterNoticeCheckBox = new CheckBox();
            this.registerButton = new Button();
            this.CustomerInfoGroupBox = new GroupBox();
            this.CustomerInfoGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new Point(85, 122);
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new Size(258, 19);
            this.emailTextBox.TabIndex = 9;
            this.emailTextBox.TextChanged += new EventHandler(this.customerInfo_TextChanged);
            // 
            // departmentTextBox
            // 
            this.departmentTextBox.Location = new Point(85, 72);
            this.departmentTextBox.Name = "departmentTextBox";
            this.departmentTextBox.Size = new Size(258, 19);
            this.departmentTextBox.TabIndex = 5;
            this.departmentTextBox.TextChanged += new EventHandler(this.customerInfo_TextChanged);
            // 
            // companyTextBox
            // 
            this.companyTextBox.Location = new Point(85, 47);
            this.companyTextBox.Name = "companyTextBox";
            this.companyTextBox.Size = new Size(258, 19);
            this.companyTextBox.TabIndex = 3;
            this.companyTextBox.TextChanged += new EventHandler(this.customerInfo_TextChanged);
            // 
            // nameTextBox
            // 
            this.nameTextBox.Location = new Point(85, 22);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new Size(258, 19);
            this.nameTextBox.TabIndex = 1;
            this.nameTextBox.TextChanged += new EventHandler(this.customerInfo_TextChanged);
            // 
            // emailLabel
            // 
            this.emailLabel.AutoSize = true;
            this.emailLabel.Location = new Point(7, 125);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new Size(45, 12);
            this.emailLabel.TabIndex = 8;
            this.emailLabel.Text = "E-mail :";
            // 
            // phoneLabel
            // 
            this.phoneLabel.AutoSize = true;
            this.phoneLabel.Location = new Point(7, 100);
            this.phoneLabel.Name = "phoneLabel";
            this.phoneLabel.Size = new Size(42, 12);
            this.phoneLabel.TabIndex = 6;
            this.phoneLabel.Text = "Phone :";
            // 
            // companyLabel
            // 
            this.companyLabel.AutoSize = true;
            this.companyLabel.Location = new Point(7, 50);
            this.companyLabel.Name = "companyLabel";
            this.companyLabel.Size = new Size(58, 12);
            this.companyLabel.TabIndex = 2;
            this.companyLabel.Text = "Company :";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new Point(7, 25);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new Size(40, 12);
            this.nameLabel.TabIndex = 0;
            this.nameLabel.Text = "Name :";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(288, 294);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(207, 294);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(75, 23);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // phoneTextBox
            // 
            this.phoneTextBox.Location = new Point(85, 97);
            this.phoneTextBox.MaxLength = 13;
            this.phoneTextBox.Name = "phoneTextBox";
            this.phoneTextBox.Size = new Size(258, 19);
            this.phoneTextBox.TabIndex = 7;
            this.phoneTextBox.TextChanged += new EventHandler(this.customerInfo_TextChanged);
            // 
            // departmentLabel
            // 
            this.departmentLabel.AutoSize = true;
            this.departmentLabel.Location = new Point(7, 75);
            this.departmentLabel.Name = "departmentLabel";
            this.departmentLabel.Size = new Size(70, 12);
            this.departmentLabel.TabIndex = 4;
            this.departmentLabel.Text = "Department :";
            // 
            // statusStaticlabel
            // 
            this.statusStaticlabel.AutoSize = true;
            this.statusStaticlabel.Location = new Point(12, 19);
            this.statusStaticlabel.Name = "statusStaticlabel";
            this.statusStaticlabel.Size = new Size(38, 12);
            this.statusStaticlabel.TabIndex = 0;
            this.statusStaticlabel.Text = "Status";
            // 
            // statusDescriptionlabel
            // 
            this.statusDescriptionlabel.AutoSize = true;
            this.statusDescriptionlabel.Location = new Point(71, 19);
            this.statusDescriptionlabel.Name = "statusDescriptionlabel";
            this.statusDescriptionlabel.Size = new Size(150, 12);
            this.statusDescriptionlabel.TabIndex = 1;
            this.statusDescriptionlabel.Text = "ユーザ登録は行われていません";
            // 
            // showRegisterInfoButton
            // 
            this.showRegisterInfoButton.AutoSize = true;
            this.showRegisterInfoButton.Location = new Point(12, 43);
            this.showRegisterInfoButton.Name = "showRegisterInfoButton";
            this.showRegisterInfoButton.Size = new Size(75, 23);
            this.showRegisterInfoButton.TabIndex = 2;
            this.showRegisterInfoButton.Text = "Register";
            this.showRegisterInfoButton.UseVisualStyleBackColor = true;
            this.showRegisterInfoButton.Click += new EventHandler(this.showRegisterInfoButton_Click);
            // 
            // disableRegisterNoticeCheckBox
            // 
            this.disableRegisterNoticeCheckBox.AutoSize = true;
            this.disableRegisterNoticeCheckBox.Location = new Point(13, 77);
            this.disableRegisterNoticeCheckBox.Name = "disableRegisterNoticeCheckBox";
            this.disableRegisterNoticeCheckBox.Size = new Size(231, 16);
            this.disableRegisterNoticeCheckBox.TabIndex = 3;
            this.disableRegisterNoticeCheckBox.Text = "起動時に登録を促すメッセージを表示しない";
            this.disableRegisterNoticeCheckBox.UseVisualStyleBackColor = true;
            // 
            // registerButton
            // 
            this.registerButton.Location = new Point(85, 150);
            this.registerButton.Name = "registerButton";
            this.registerButton.Size = new Size(75, 23);
            this.registerButton.TabIndex = 10;
            this.registerButton.Text = "Register";
            this.registerButton.UseVisualStyleBackColor = true;
            this.registerButton.Click += new EventHandler(this.registerButton_Click);
            // 
            // CustomerInfoGroupBox
            // 
            this.CustomerInfoGroupBox.Controls.Add(this.nameLabel);
            this.CustomerInfoGroupBox.Controls.Add(this.registerButton);
            this.CustomerInfoGroupBox.Controls.Add(this.companyLabel);
            this.CustomerInfoGroupBox.Controls.Add(this.departmentLabel);
            this.CustomerInfoGroupBox.Controls.Add(this.phoneLabel);
            this.CustomerInfoGroupBox.Controls.Add(this.emailLabel);
            this.CustomerInfoGroupBox.Controls.Add(this.nameTextBox);
            this.CustomerInfoGroupBox.Controls.Add(this.phoneTextBox);
            this.CustomerInfoGroupBox.Controls.Add(this.companyTextBox);
            this.CustomerInfoGroupBox.Controls.Add(this.departmentTextBox);
            this.CustomerInfoGroupBox.Controls.Add(this.emailTextBox);
            this.CustomerInfoGroupBox.Location = new Point(12, 104);
            this.CustomerInfoGroupBox.Name = "CustomerInfoGroupBox";
            this.CustomerInfoGroupBox.Size = new Size(351, 183);
            this.CustomerInfoGroupBox.TabIndex = 4;
            this.CustomerInfoGroupBox.TabStop = false;
            this.CustomerInfoGroupBox.Text = "Customer Information";
            // 
            // CustomerSettingForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(376, 326);
            this.Controls.Add(this.CustomerInfoGroupBox);
            this.Controls.Add(this.disableRegisterNoticeCheckBox);
            this.Controls.Add(this.showRegisterInfoButton);
            this.Controls.Add(this.statusDescriptionlabel);
            this.Controls.Add(this.statusStaticlabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomerSettingForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Register Customer Information";
            this.CustomerInfoGroupBox.ResumeLayout(false);
            this.CustomerInfoGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
