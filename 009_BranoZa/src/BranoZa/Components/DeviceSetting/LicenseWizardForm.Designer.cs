namespace BranoZa.Components.DeviceSetting
{
    partial class LicenseWizardForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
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
            this.cancelButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.onlineActivateButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.onlineDeactivateButton = new System.Windows.Forms.Button();
            this.telActivateButton = new System.Windows.Forms.Button();
            this.telDeactivateButton = new System.Windows.Forms.Button();
            this.offlineActivateButton = new System.Windows.Forms.Button();
            this.offlineDeactivateButton = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.keyGenerateButton = new System.Windows.Forms.Button();
            this.wizard = new BranoZa.Components.DeviceSetting.WizardControl();
            this.topPage = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.onlineRadioButton = new System.Windows.Forms.RadioButton();
            this.onlineDescriptionLabel = new System.Windows.Forms.Label();
            this.offlineRadioButton = new System.Windows.Forms.RadioButton();
            this.offlineDescriptionLabel = new System.Windows.Forms.Label();
            this.telephoneRadioButton = new System.Windows.Forms.RadioButton();
            this.telephoneDescriptionLabel = new System.Windows.Forms.Label();
            this.onlinePage1 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel14 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel15 = new System.Windows.Forms.FlowLayoutPanel();
            this.warningBox = new System.Windows.Forms.PictureBox();
            this.loginLabel = new System.Windows.Forms.Label();
            this.loginLinkLabel = new System.Windows.Forms.LinkLabel();
            this.createAccountLabel = new System.Windows.Forms.LinkLabel();
            this.onlinePage2 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel17 = new System.Windows.Forms.FlowLayoutPanel();
            this.onlinePage2DescriptionLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel16 = new System.Windows.Forms.FlowLayoutPanel();
            this.online2modeLabel = new System.Windows.Forms.Label();
            this.online2modelserialLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.softwareLabel = new System.Windows.Forms.Label();
            this.software = new System.Windows.Forms.Label();
            this.option5 = new System.Windows.Forms.Label();
            this.package = new System.Windows.Forms.Label();
            this.option4 = new System.Windows.Forms.Label();
            this.packageLabel = new System.Windows.Forms.Label();
            this.option3 = new System.Windows.Forms.Label();
            this.optionLabel = new System.Windows.Forms.Label();
            this.option2 = new System.Windows.Forms.Label();
            this.option1 = new System.Windows.Forms.Label();
            this.option6 = new System.Windows.Forms.Label();
            this.option7 = new System.Windows.Forms.Label();
            this.option8 = new System.Windows.Forms.Label();
            this.option9 = new System.Windows.Forms.Label();
            this.option10 = new System.Windows.Forms.Label();
            this.online2MessageLabel = new System.Windows.Forms.Label();
            this.offlinePage1 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.offlinePage1DescriptionLlabel = new System.Windows.Forms.Label();
            this.exportRadioButton = new System.Windows.Forms.RadioButton();
            this.importRadioButton = new System.Windows.Forms.RadioButton();
            this.importDescriptionLabel = new System.Windows.Forms.Label();
            this.offlinePage2 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.offlinePage2DescriptionLabel = new System.Windows.Forms.Label();
            this.exportFilePathLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.exportFilepathTextBox = new System.Windows.Forms.TextBox();
            this.exportFilePathBrowseButton = new System.Windows.Forms.Button();
            this.exportMessageLabel = new System.Windows.Forms.Label();
            this.offlinePage3 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.offlinePage3DescriptionLabel = new System.Windows.Forms.Label();
            this.offlinePage4 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.offlinePage4DescriptionLabel = new System.Windows.Forms.Label();
            this.importFilePathLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.importFilePathTextBox = new System.Windows.Forms.TextBox();
            this.importFilePathBrowseButton = new System.Windows.Forms.Button();
            this.importMessageLabel = new System.Windows.Forms.Label();
            this.offlinePage5 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.offlinePakage = new System.Windows.Forms.Label();
            this.offlineOption5 = new System.Windows.Forms.Label();
            this.offlineOption4 = new System.Windows.Forms.Label();
            this.offlineOption3 = new System.Windows.Forms.Label();
            this.offlineOption2 = new System.Windows.Forms.Label();
            this.offlineOption1 = new System.Windows.Forms.Label();
            this.offlineOptionLabel = new System.Windows.Forms.Label();
            this.offlinePakageLabel = new System.Windows.Forms.Label();
            this.offlinePage5Label = new System.Windows.Forms.Label();
            this.telephonePage1 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.telpage1DescriptionLabel = new System.Windows.Forms.Label();
            this.telephonePage2 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.telpage2DescriptionLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel11 = new System.Windows.Forms.FlowLayoutPanel();
            this.tel2modelLabel = new System.Windows.Forms.Label();
            this.tel2modelserialLabel = new System.Windows.Forms.Label();
            this.licenseKeyLabel = new System.Windows.Forms.Label();
            this.generatedKeyLabel = new System.Windows.Forms.Label();
            this.generatedKeyTextBox = new System.Windows.Forms.TextBox();
            this.telephonePage3 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel13 = new System.Windows.Forms.FlowLayoutPanel();
            this.tel3DescriptionLabel = new System.Windows.Forms.Label();
            this.telkeyLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel12 = new System.Windows.Forms.FlowLayoutPanel();
            this.telActivateKey1TextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.telActivateKey2TextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.telActivateKey3TextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.telActivateKey4TextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.telActivateKey5TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.telActivateKey6TextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.telActivateKey7TextBox = new System.Windows.Forms.TextBox();
            this.telActivateKeyTextBox = new System.Windows.Forms.TextBox();
            this.telephoneMessageLabel = new System.Windows.Forms.Label();
            this.telephonePage4 = new BranoZa.Components.DeviceSetting.WizardPage();
            this.telephonePackage = new System.Windows.Forms.Label();
            this.telephoneOption5 = new System.Windows.Forms.Label();
            this.telephoneOption4 = new System.Windows.Forms.Label();
            this.telephoneOption3 = new System.Windows.Forms.Label();
            this.telephoneOption2 = new System.Windows.Forms.Label();
            this.telephoneOption1 = new System.Windows.Forms.Label();
            this.telephoneOptionLabel = new System.Windows.Forms.Label();
            this.telephonePackageLabel = new System.Windows.Forms.Label();
            this.telephone4Label = new System.Windows.Forms.Label();
            this.lastPage = new BranoZa.Components.DeviceSetting.WizardPage();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.lastPageDescriptionLabel = new System.Windows.Forms.Label();
            this.wizard.SuspendLayout();
            this.topPage.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.onlinePage1.SuspendLayout();
            this.flowLayoutPanel14.SuspendLayout();
            this.flowLayoutPanel15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningBox)).BeginInit();
            this.onlinePage2.SuspendLayout();
            this.flowLayoutPanel17.SuspendLayout();
            this.flowLayoutPanel16.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.offlinePage1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.offlinePage2.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.offlinePage3.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.offlinePage4.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.offlinePage5.SuspendLayout();
            this.telephonePage1.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.telephonePage2.SuspendLayout();
            this.flowLayoutPanel10.SuspendLayout();
            this.flowLayoutPanel11.SuspendLayout();
            this.telephonePage3.SuspendLayout();
            this.flowLayoutPanel13.SuspendLayout();
            this.flowLayoutPanel12.SuspendLayout();
            this.telephonePage4.SuspendLayout();
            this.lastPage.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Enabled = false;
            this.cancelButton.Location = new System.Drawing.Point(491, 338);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 22);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // nextButton
            // 
            this.nextButton.Enabled = false;
            this.nextButton.Location = new System.Drawing.Point(391, 338);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(88, 22);
            this.nextButton.TabIndex = 0;
            this.nextButton.Text = "Next(&N)";
            this.nextButton.UseVisualStyleBackColor = true;
            // 
            // prevButton
            // 
            this.prevButton.Enabled = false;
            this.prevButton.Location = new System.Drawing.Point(303, 338);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(88, 22);
            this.prevButton.TabIndex = 0;
            this.prevButton.Text = "Previus(&P)";
            this.prevButton.UseVisualStyleBackColor = true;
            // 
            // onlineActivateButton
            // 
            this.onlineActivateButton.Enabled = false;
            this.onlineActivateButton.Location = new System.Drawing.Point(391, 338);
            this.onlineActivateButton.Name = "onlineActivateButton";
            this.onlineActivateButton.Size = new System.Drawing.Size(88, 22);
            this.onlineActivateButton.TabIndex = 0;
            this.onlineActivateButton.Text = "Activate";
            this.onlineActivateButton.UseVisualStyleBackColor = true;
            this.onlineActivateButton.Visible = false;
            this.onlineActivateButton.Click += new System.EventHandler(this.onlineActivationButton_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(491, 338);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 22);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Fin(&F)";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Visible = false;
            // 
            // onlineDeactivateButton
            // 
            this.onlineDeactivateButton.Enabled = false;
            this.onlineDeactivateButton.Location = new System.Drawing.Point(391, 338);
            this.onlineDeactivateButton.Name = "onlineDeactivateButton";
            this.onlineDeactivateButton.Size = new System.Drawing.Size(88, 22);
            this.onlineDeactivateButton.TabIndex = 0;
            this.onlineDeactivateButton.Text = "Deactivation";
            this.onlineDeactivateButton.UseVisualStyleBackColor = true;
            this.onlineDeactivateButton.Visible = false;
            this.onlineDeactivateButton.Click += new System.EventHandler(this.onlineDeactivateButton_Click);
            // 
            // telActivateButton
            // 
            this.telActivateButton.Enabled = false;
            this.telActivateButton.Location = new System.Drawing.Point(391, 338);
            this.telActivateButton.Name = "telActivateButton";
            this.telActivateButton.Size = new System.Drawing.Size(88, 22);
            this.telActivateButton.TabIndex = 1;
            this.telActivateButton.Text = "Activate";
            this.telActivateButton.UseVisualStyleBackColor = true;
            this.telActivateButton.Visible = false;
            this.telActivateButton.Click += new System.EventHandler(this.telActivateButton_Click);
            // 
            // telDeactivateButton
            // 
            this.telDeactivateButton.Enabled = false;
            this.telDeactivateButton.Location = new System.Drawing.Point(391, 338);
            this.telDeactivateButton.Name = "telDeactivateButton";
            this.telDeactivateButton.Size = new System.Drawing.Size(88, 22);
            this.telDeactivateButton.TabIndex = 2;
            this.telDeactivateButton.Text = "Deactivate";
            this.telDeactivateButton.UseVisualStyleBackColor = true;
            this.telDeactivateButton.Visible = false;
            this.telDeactivateButton.Click += new System.EventHandler(this.telDeactivateButton_Click);
            // 
            // offlineActivateButton
            // 
            this.offlineActivateButton.Enabled = false;
            this.offlineActivateButton.Location = new System.Drawing.Point(391, 338);
            this.offlineActivateButton.Name = "offlineActivateButton";
            this.offlineActivateButton.Size = new System.Drawing.Size(88, 22);
            this.offlineActivateButton.TabIndex = 3;
            this.offlineActivateButton.Text = "Activate";
            this.offlineActivateButton.UseVisualStyleBackColor = true;
            this.offlineActivateButton.Visible = false;
            // 
            // offlineDeactivateButton
            // 
            this.offlineDeactivateButton.Enabled = false;
            this.offlineDeactivateButton.Location = new System.Drawing.Point(391, 338);
            this.offlineDeactivateButton.Name = "offlineDeactivateButton";
            this.offlineDeactivateButton.Size = new System.Drawing.Size(88, 22);
            this.offlineDeactivateButton.TabIndex = 4;
            this.offlineDeactivateButton.Text = "Deactivate";
            this.offlineDeactivateButton.UseVisualStyleBackColor = true;
            this.offlineDeactivateButton.Visible = false;
            // 
            // exportButton
            // 
            this.exportButton.Enabled = false;
            this.exportButton.Location = new System.Drawing.Point(391, 338);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(88, 22);
            this.exportButton.TabIndex = 5;
            this.exportButton.Text = "export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Visible = false;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // importButton
            // 
            this.importButton.Enabled = false;
            this.importButton.Location = new System.Drawing.Point(391, 338);
            this.importButton.Name = "importButton";
            this.importButton.Size = new System.Drawing.Size(88, 22);
            this.importButton.TabIndex = 6;
            this.importButton.Text = "import";
            this.importButton.UseVisualStyleBackColor = true;
            this.importButton.Visible = false;
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // keyGenerateButton
            // 
            this.keyGenerateButton.Enabled = false;
            this.keyGenerateButton.Location = new System.Drawing.Point(391, 338);
            this.keyGenerateButton.Name = "keyGenerateButton";
            this.keyGenerateButton.Size = new System.Drawing.Size(88, 22);
            this.keyGenerateButton.TabIndex = 2;
            this.keyGenerateButton.Text = "generate";
            this.keyGenerateButton.UseVisualStyleBackColor = true;
            this.keyGenerateButton.Visible = false;
            this.keyGenerateButton.Click += new System.EventHandler(this.keyGenerateButton_Click);
            // 
            // wizard
            // 
            this.wizard.Controls.Add(this.topPage);
            this.wizard.Controls.Add(this.onlinePage1);
            this.wizard.Controls.Add(this.onlinePage2);
            this.wizard.Controls.Add(this.offlinePage1);
            this.wizard.Controls.Add(this.offlinePage2);
            this.wizard.Controls.Add(this.offlinePage3);
            this.wizard.Controls.Add(this.offlinePage4);
            this.wizard.Controls.Add(this.offlinePage5);
            this.wizard.Controls.Add(this.telephonePage1);
            this.wizard.Controls.Add(this.telephonePage2);
            this.wizard.Controls.Add(this.telephonePage3);
            this.wizard.Controls.Add(this.telephonePage4);
            this.wizard.Controls.Add(this.lastPage);
            this.wizard.Dock = System.Windows.Forms.DockStyle.Top;
            this.wizard.Location = new System.Drawing.Point(0, 0);
            this.wizard.Margin = new System.Windows.Forms.Padding(0);
            this.wizard.Multiline = true;
            this.wizard.Name = "wizard";
            this.wizard.Padding = new System.Drawing.Point(0, 0);
            this.wizard.SelectedIndex = 0;
            this.wizard.Size = new System.Drawing.Size(591, 327);
            this.wizard.TabIndex = 0;
            // 
            // topPage
            // 
            this.topPage.Controls.Add(this.flowLayoutPanel1);
            this.topPage.Description = "please select from the following three method.";
            this.topPage.IsSelected = false;
            this.topPage.Location = new System.Drawing.Point(4, 40);
            this.topPage.Margin = new System.Windows.Forms.Padding(0);
            this.topPage.Name = "topPage";
            this.topPage.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.topPage.Size = new System.Drawing.Size(583, 283);
            this.topPage.TabIndex = 0;
            this.topPage.Text = "top";
            this.topPage.Title = "Select of the activation method";
            this.topPage.SelectionChanged += new System.EventHandler(this.topPage_SelectionChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.onlineRadioButton);
            this.flowLayoutPanel1.Controls.Add(this.onlineDescriptionLabel);
            this.flowLayoutPanel1.Controls.Add(this.offlineRadioButton);
            this.flowLayoutPanel1.Controls.Add(this.offlineDescriptionLabel);
            this.flowLayoutPanel1.Controls.Add(this.telephoneRadioButton);
            this.flowLayoutPanel1.Controls.Add(this.telephoneDescriptionLabel);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // onlineRadioButton
            // 
            this.onlineRadioButton.AutoSize = true;
            this.onlineRadioButton.Checked = true;
            this.onlineRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.onlineRadioButton.Location = new System.Drawing.Point(50, 18);
            this.onlineRadioButton.Margin = new System.Windows.Forms.Padding(0, 18, 0, 0);
            this.onlineRadioButton.Name = "onlineRadioButton";
            this.onlineRadioButton.Size = new System.Drawing.Size(61, 16);
            this.onlineRadioButton.TabIndex = 3;
            this.onlineRadioButton.TabStop = true;
            this.onlineRadioButton.Text = "Online";
            this.onlineRadioButton.UseVisualStyleBackColor = true;
            // 
            // onlineDescriptionLabel
            // 
            this.onlineDescriptionLabel.AutoSize = true;
            this.onlineDescriptionLabel.Location = new System.Drawing.Point(70, 38);
            this.onlineDescriptionLabel.Margin = new System.Windows.Forms.Padding(20, 4, 0, 0);
            this.onlineDescriptionLabel.Name = "onlineDescriptionLabel";
            this.onlineDescriptionLabel.Size = new System.Drawing.Size(245, 12);
            this.onlineDescriptionLabel.TabIndex = 6;
            this.onlineDescriptionLabel.Text = "Connect to the activation server From this PC.";
            this.onlineDescriptionLabel.UseMnemonic = false;
            // 
            // offlineRadioButton
            // 
            this.offlineRadioButton.AutoSize = true;
            this.offlineRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.offlineRadioButton.Location = new System.Drawing.Point(50, 67);
            this.offlineRadioButton.Margin = new System.Windows.Forms.Padding(0, 17, 0, 0);
            this.offlineRadioButton.Name = "offlineRadioButton";
            this.offlineRadioButton.Size = new System.Drawing.Size(64, 16);
            this.offlineRadioButton.TabIndex = 4;
            this.offlineRadioButton.Text = "Offline";
            this.offlineRadioButton.UseVisualStyleBackColor = true;
            // 
            // offlineDescriptionLabel
            // 
            this.offlineDescriptionLabel.AutoSize = true;
            this.offlineDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.offlineDescriptionLabel.Location = new System.Drawing.Point(70, 87);
            this.offlineDescriptionLabel.Margin = new System.Windows.Forms.Padding(20, 4, 0, 0);
            this.offlineDescriptionLabel.Name = "offlineDescriptionLabel";
            this.offlineDescriptionLabel.Size = new System.Drawing.Size(463, 24);
            this.offlineDescriptionLabel.TabIndex = 7;
            this.offlineDescriptionLabel.Text = "インターネットに接続された別のＰＣを使用し、サポートサイトへアクセス、ライセンス認証に必要なファイルをやりとりすることで認証を行います。";
            this.offlineDescriptionLabel.UseMnemonic = false;
            // 
            // telephoneRadioButton
            // 
            this.telephoneRadioButton.AutoSize = true;
            this.telephoneRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.telephoneRadioButton.Location = new System.Drawing.Point(50, 128);
            this.telephoneRadioButton.Margin = new System.Windows.Forms.Padding(0, 17, 0, 0);
            this.telephoneRadioButton.Name = "telephoneRadioButton";
            this.telephoneRadioButton.Size = new System.Drawing.Size(84, 16);
            this.telephoneRadioButton.TabIndex = 5;
            this.telephoneRadioButton.Text = "Telephone";
            this.telephoneRadioButton.UseVisualStyleBackColor = true;
            // 
            // telephoneDescriptionLabel
            // 
            this.telephoneDescriptionLabel.AutoSize = true;
            this.telephoneDescriptionLabel.Location = new System.Drawing.Point(70, 148);
            this.telephoneDescriptionLabel.Margin = new System.Windows.Forms.Padding(20, 4, 0, 0);
            this.telephoneDescriptionLabel.Name = "telephoneDescriptionLabel";
            this.telephoneDescriptionLabel.Size = new System.Drawing.Size(153, 12);
            this.telephoneDescriptionLabel.TabIndex = 8;
            this.telephoneDescriptionLabel.Text = "Connect to opertor by phone.";
            this.telephoneDescriptionLabel.UseMnemonic = false;
            // 
            // onlinePage1
            // 
            this.onlinePage1.Controls.Add(this.flowLayoutPanel14);
            this.onlinePage1.Description = null;
            this.onlinePage1.IsSelected = false;
            this.onlinePage1.Location = new System.Drawing.Point(4, 40);
            this.onlinePage1.Margin = new System.Windows.Forms.Padding(0);
            this.onlinePage1.Name = "onlinePage1";
            this.onlinePage1.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.onlinePage1.Size = new System.Drawing.Size(583, 283);
            this.onlinePage1.TabIndex = 11;
            this.onlinePage1.Text = "online1";
            this.onlinePage1.Title = "Login";
            this.onlinePage1.SelectionChanged += new System.EventHandler(this.onlinePage1_SelectionChanged);
            // 
            // flowLayoutPanel14
            // 
            this.flowLayoutPanel14.Controls.Add(this.flowLayoutPanel15);
            this.flowLayoutPanel14.Controls.Add(this.loginLinkLabel);
            this.flowLayoutPanel14.Controls.Add(this.createAccountLabel);
            this.flowLayoutPanel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel14.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel14.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel14.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel14.Name = "flowLayoutPanel14";
            this.flowLayoutPanel14.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel14.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel14.TabIndex = 2;
            // 
            // flowLayoutPanel15
            // 
            this.flowLayoutPanel15.AutoSize = true;
            this.flowLayoutPanel15.Controls.Add(this.warningBox);
            this.flowLayoutPanel15.Controls.Add(this.loginLabel);
            this.flowLayoutPanel15.Location = new System.Drawing.Point(50, 20);
            this.flowLayoutPanel15.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.flowLayoutPanel15.Name = "flowLayoutPanel15";
            this.flowLayoutPanel15.Size = new System.Drawing.Size(56, 22);
            this.flowLayoutPanel15.TabIndex = 2;
            // 
            // warningBox
            // 
            this.warningBox.Location = new System.Drawing.Point(3, 3);
            this.warningBox.Name = "warningBox";
            this.warningBox.Size = new System.Drawing.Size(16, 16);
            this.warningBox.TabIndex = 0;
            this.warningBox.TabStop = false;
            // 
            // loginLabel
            // 
            this.loginLabel.AutoSize = true;
            this.loginLabel.Location = new System.Drawing.Point(27, 5);
            this.loginLabel.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.loginLabel.Name = "loginLabel";
            this.loginLabel.Size = new System.Drawing.Size(29, 12);
            this.loginLabel.TabIndex = 3;
            this.loginLabel.Text = "login";
            // 
            // loginLinkLabel
            // 
            this.loginLinkLabel.AutoSize = true;
            this.loginLinkLabel.Location = new System.Drawing.Point(53, 52);
            this.loginLinkLabel.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.loginLinkLabel.Name = "loginLinkLabel";
            this.loginLinkLabel.Size = new System.Drawing.Size(56, 12);
            this.loginLinkLabel.TabIndex = 1;
            this.loginLinkLabel.TabStop = true;
            this.loginLinkLabel.Text = "linkLabel1";
            this.loginLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.loginLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.loginLinkLabel_LinkClicked);
            // 
            // createAccountLabel
            // 
            this.createAccountLabel.AutoSize = true;
            this.createAccountLabel.Location = new System.Drawing.Point(53, 74);
            this.createAccountLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.createAccountLabel.Name = "createAccountLabel";
            this.createAccountLabel.Size = new System.Drawing.Size(81, 12);
            this.createAccountLabel.TabIndex = 4;
            this.createAccountLabel.TabStop = true;
            this.createAccountLabel.Text = "create account";
            this.createAccountLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.createAccountLabel_LinkClicked);
            // 
            // onlinePage2
            // 
            this.onlinePage2.Controls.Add(this.flowLayoutPanel17);
            this.onlinePage2.Description = null;
            this.onlinePage2.IsSelected = false;
            this.onlinePage2.Location = new System.Drawing.Point(4, 40);
            this.onlinePage2.Margin = new System.Windows.Forms.Padding(0);
            this.onlinePage2.Name = "onlinePage2";
            this.onlinePage2.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.onlinePage2.Size = new System.Drawing.Size(583, 283);
            this.onlinePage2.TabIndex = 1;
            this.onlinePage2.Text = "online2";
            this.onlinePage2.Title = "Online Activation";
            this.onlinePage2.SelectionChanged += new System.EventHandler(this.onlinePage2_SelectionChanged);
            // 
            // flowLayoutPanel17
            // 
            this.flowLayoutPanel17.Controls.Add(this.onlinePage2DescriptionLabel);
            this.flowLayoutPanel17.Controls.Add(this.flowLayoutPanel16);
            this.flowLayoutPanel17.Controls.Add(this.tableLayoutPanel1);
            this.flowLayoutPanel17.Controls.Add(this.online2MessageLabel);
            this.flowLayoutPanel17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel17.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel17.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel17.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel17.Name = "flowLayoutPanel17";
            this.flowLayoutPanel17.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel17.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel17.TabIndex = 18;
            // 
            // onlinePage2DescriptionLabel
            // 
            this.onlinePage2DescriptionLabel.AutoSize = true;
            this.onlinePage2DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.onlinePage2DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.onlinePage2DescriptionLabel.Name = "onlinePage2DescriptionLabel";
            this.onlinePage2DescriptionLabel.Size = new System.Drawing.Size(61, 12);
            this.onlinePage2DescriptionLabel.TabIndex = 12;
            this.onlinePage2DescriptionLabel.Text = "description";
            // 
            // flowLayoutPanel16
            // 
            this.flowLayoutPanel16.AutoSize = true;
            this.flowLayoutPanel16.Controls.Add(this.online2modeLabel);
            this.flowLayoutPanel16.Controls.Add(this.online2modelserialLabel);
            this.flowLayoutPanel16.Location = new System.Drawing.Point(50, 52);
            this.flowLayoutPanel16.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.flowLayoutPanel16.Name = "flowLayoutPanel16";
            this.flowLayoutPanel16.Size = new System.Drawing.Size(114, 12);
            this.flowLayoutPanel16.TabIndex = 17;
            // 
            // online2modeLabel
            // 
            this.online2modeLabel.AutoSize = true;
            this.online2modeLabel.Location = new System.Drawing.Point(0, 0);
            this.online2modeLabel.Margin = new System.Windows.Forms.Padding(0);
            this.online2modeLabel.Name = "online2modeLabel";
            this.online2modeLabel.Size = new System.Drawing.Size(37, 12);
            this.online2modeLabel.TabIndex = 0;
            this.online2modeLabel.Text = "model:";
            // 
            // online2modelserialLabel
            // 
            this.online2modelserialLabel.AutoSize = true;
            this.online2modelserialLabel.Location = new System.Drawing.Point(47, 0);
            this.online2modelserialLabel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.online2modelserialLabel.Name = "online2modelserialLabel";
            this.online2modelserialLabel.Size = new System.Drawing.Size(67, 12);
            this.online2modelserialLabel.TabIndex = 1;
            this.online2modelserialLabel.Text = "model serial";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.softwareLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.software, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.option5, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.package, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.option4, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.packageLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.option3, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.optionLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.option2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.option1, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.option6, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.option7, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.option8, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.option9, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.option10, 2, 6);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(50, 84);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(141, 111);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // softwareLabel
            // 
            this.softwareLabel.AutoSize = true;
            this.softwareLabel.Location = new System.Drawing.Point(0, 0);
            this.softwareLabel.Margin = new System.Windows.Forms.Padding(0);
            this.softwareLabel.Name = "softwareLabel";
            this.softwareLabel.Size = new System.Drawing.Size(51, 12);
            this.softwareLabel.TabIndex = 13;
            this.softwareLabel.Text = "software:";
            // 
            // software
            // 
            this.software.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.software, 2);
            this.software.Location = new System.Drawing.Point(51, 0);
            this.software.Margin = new System.Windows.Forms.Padding(0);
            this.software.Name = "software";
            this.software.Size = new System.Drawing.Size(49, 12);
            this.software.TabIndex = 14;
            this.software.Text = "software";
            this.software.UseMnemonic = false;
            // 
            // option5
            // 
            this.option5.AutoSize = true;
            this.option5.Location = new System.Drawing.Point(51, 99);
            this.option5.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option5.Name = "option5";
            this.option5.Size = new System.Drawing.Size(42, 12);
            this.option5.TabIndex = 10;
            this.option5.Text = "option5";
            this.option5.UseMnemonic = false;
            // 
            // package
            // 
            this.package.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.package, 2);
            this.package.Location = new System.Drawing.Point(51, 20);
            this.package.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.package.Name = "package";
            this.package.Size = new System.Drawing.Size(47, 12);
            this.package.TabIndex = 11;
            this.package.Text = "package";
            this.package.UseMnemonic = false;
            // 
            // option4
            // 
            this.option4.AutoSize = true;
            this.option4.Location = new System.Drawing.Point(51, 84);
            this.option4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option4.Name = "option4";
            this.option4.Size = new System.Drawing.Size(42, 12);
            this.option4.TabIndex = 9;
            this.option4.Text = "option4";
            this.option4.UseMnemonic = false;
            // 
            // packageLabel
            // 
            this.packageLabel.AutoSize = true;
            this.packageLabel.Location = new System.Drawing.Point(0, 20);
            this.packageLabel.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.packageLabel.Name = "packageLabel";
            this.packageLabel.Size = new System.Drawing.Size(49, 12);
            this.packageLabel.TabIndex = 4;
            this.packageLabel.Text = "package:";
            this.packageLabel.UseMnemonic = false;
            // 
            // option3
            // 
            this.option3.AutoSize = true;
            this.option3.Location = new System.Drawing.Point(51, 69);
            this.option3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option3.Name = "option3";
            this.option3.Size = new System.Drawing.Size(42, 12);
            this.option3.TabIndex = 8;
            this.option3.Text = "option3";
            this.option3.UseMnemonic = false;
            // 
            // optionLabel
            // 
            this.optionLabel.AutoSize = true;
            this.optionLabel.Location = new System.Drawing.Point(0, 39);
            this.optionLabel.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.optionLabel.Name = "optionLabel";
            this.optionLabel.Size = new System.Drawing.Size(38, 12);
            this.optionLabel.TabIndex = 5;
            this.optionLabel.Text = "option:";
            this.optionLabel.UseMnemonic = false;
            // 
            // option2
            // 
            this.option2.AutoSize = true;
            this.option2.Location = new System.Drawing.Point(51, 54);
            this.option2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option2.Name = "option2";
            this.option2.Size = new System.Drawing.Size(42, 12);
            this.option2.TabIndex = 7;
            this.option2.Text = "option2";
            this.option2.UseMnemonic = false;
            // 
            // option1
            // 
            this.option1.AutoSize = true;
            this.option1.Location = new System.Drawing.Point(51, 39);
            this.option1.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.option1.Name = "option1";
            this.option1.Size = new System.Drawing.Size(42, 12);
            this.option1.TabIndex = 6;
            this.option1.Text = "option1";
            this.option1.UseMnemonic = false;
            // 
            // option6
            // 
            this.option6.AutoSize = true;
            this.option6.Location = new System.Drawing.Point(93, 39);
            this.option6.Margin = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.option6.Name = "option6";
            this.option6.Size = new System.Drawing.Size(42, 12);
            this.option6.TabIndex = 6;
            this.option6.Text = "option6";
            this.option6.UseMnemonic = false;
            // 
            // option7
            // 
            this.option7.AutoSize = true;
            this.option7.Location = new System.Drawing.Point(93, 54);
            this.option7.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option7.Name = "option7";
            this.option7.Size = new System.Drawing.Size(42, 12);
            this.option7.TabIndex = 7;
            this.option7.Text = "option7";
            this.option7.UseMnemonic = false;
            // 
            // option8
            // 
            this.option8.AutoSize = true;
            this.option8.Location = new System.Drawing.Point(93, 69);
            this.option8.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option8.Name = "option8";
            this.option8.Size = new System.Drawing.Size(42, 12);
            this.option8.TabIndex = 8;
            this.option8.Text = "option8";
            this.option8.UseMnemonic = false;
            // 
            // option9
            // 
            this.option9.AutoSize = true;
            this.option9.Location = new System.Drawing.Point(93, 84);
            this.option9.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option9.Name = "option9";
            this.option9.Size = new System.Drawing.Size(42, 12);
            this.option9.TabIndex = 9;
            this.option9.Text = "option9";
            this.option9.UseMnemonic = false;
            // 
            // option10
            // 
            this.option10.AutoSize = true;
            this.option10.Location = new System.Drawing.Point(93, 99);
            this.option10.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.option10.Name = "option10";
            this.option10.Size = new System.Drawing.Size(48, 12);
            this.option10.TabIndex = 10;
            this.option10.Text = "option10";
            this.option10.UseMnemonic = false;
            // 
            // online2MessageLabel
            // 
            this.online2MessageLabel.AutoSize = true;
            this.online2MessageLabel.Location = new System.Drawing.Point(50, 195);
            this.online2MessageLabel.Margin = new System.Windows.Forms.Padding(0);
            this.online2MessageLabel.Name = "online2MessageLabel";
            this.online2MessageLabel.Size = new System.Drawing.Size(50, 12);
            this.online2MessageLabel.TabIndex = 16;
            this.online2MessageLabel.Text = "message";
            // 
            // offlinePage1
            // 
            this.offlinePage1.Controls.Add(this.flowLayoutPanel2);
            this.offlinePage1.Description = null;
            this.offlinePage1.IsSelected = false;
            this.offlinePage1.Location = new System.Drawing.Point(4, 40);
            this.offlinePage1.Margin = new System.Windows.Forms.Padding(0);
            this.offlinePage1.Name = "offlinePage1";
            this.offlinePage1.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.offlinePage1.Size = new System.Drawing.Size(583, 283);
            this.offlinePage1.TabIndex = 3;
            this.offlinePage1.Text = "offline1";
            this.offlinePage1.Title = "offline1";
            this.offlinePage1.SelectionChanged += new System.EventHandler(this.offlinePage1_SelectionChanged);
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.offlinePage1DescriptionLlabel);
            this.flowLayoutPanel2.Controls.Add(this.exportRadioButton);
            this.flowLayoutPanel2.Controls.Add(this.importRadioButton);
            this.flowLayoutPanel2.Controls.Add(this.importDescriptionLabel);
            this.flowLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel2.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel2.TabIndex = 4;
            // 
            // offlinePage1DescriptionLlabel
            // 
            this.offlinePage1DescriptionLlabel.AutoSize = true;
            this.offlinePage1DescriptionLlabel.Location = new System.Drawing.Point(50, 20);
            this.offlinePage1DescriptionLlabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.offlinePage1DescriptionLlabel.Name = "offlinePage1DescriptionLlabel";
            this.offlinePage1DescriptionLlabel.Size = new System.Drawing.Size(37, 12);
            this.offlinePage1DescriptionLlabel.TabIndex = 4;
            this.offlinePage1DescriptionLlabel.Text = "offline";
            this.offlinePage1DescriptionLlabel.UseMnemonic = false;
            // 
            // exportRadioButton
            // 
            this.exportRadioButton.AutoSize = true;
            this.exportRadioButton.Checked = true;
            this.exportRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.exportRadioButton.Location = new System.Drawing.Point(50, 49);
            this.exportRadioButton.Margin = new System.Windows.Forms.Padding(0, 17, 0, 0);
            this.exportRadioButton.Name = "exportRadioButton";
            this.exportRadioButton.Size = new System.Drawing.Size(130, 16);
            this.exportRadioButton.TabIndex = 0;
            this.exportRadioButton.TabStop = true;
            this.exportRadioButton.Text = "export device file";
            this.exportRadioButton.UseVisualStyleBackColor = true;
            this.exportRadioButton.CheckedChanged += new System.EventHandler(this.exportRadioButton_CheckedChanged);
            // 
            // importRadioButton
            // 
            this.importRadioButton.AutoSize = true;
            this.importRadioButton.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.importRadioButton.Location = new System.Drawing.Point(50, 82);
            this.importRadioButton.Margin = new System.Windows.Forms.Padding(0, 17, 0, 0);
            this.importRadioButton.Name = "importRadioButton";
            this.importRadioButton.Size = new System.Drawing.Size(151, 16);
            this.importRadioButton.TabIndex = 1;
            this.importRadioButton.Text = "import activation file";
            this.importRadioButton.UseVisualStyleBackColor = true;
            this.importRadioButton.CheckedChanged += new System.EventHandler(this.importRadioButton_CheckedChanged);
            // 
            // importDescriptionLabel
            // 
            this.importDescriptionLabel.AutoSize = true;
            this.importDescriptionLabel.Location = new System.Drawing.Point(70, 102);
            this.importDescriptionLabel.Margin = new System.Windows.Forms.Padding(20, 4, 0, 0);
            this.importDescriptionLabel.Name = "importDescriptionLabel";
            this.importDescriptionLabel.Size = new System.Drawing.Size(53, 12);
            this.importDescriptionLabel.TabIndex = 3;
            this.importDescriptionLabel.Text = "do import";
            this.importDescriptionLabel.UseMnemonic = false;
            // 
            // offlinePage2
            // 
            this.offlinePage2.Controls.Add(this.flowLayoutPanel4);
            this.offlinePage2.Description = null;
            this.offlinePage2.IsSelected = false;
            this.offlinePage2.Location = new System.Drawing.Point(4, 40);
            this.offlinePage2.Margin = new System.Windows.Forms.Padding(0);
            this.offlinePage2.Name = "offlinePage2";
            this.offlinePage2.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.offlinePage2.Size = new System.Drawing.Size(583, 283);
            this.offlinePage2.TabIndex = 4;
            this.offlinePage2.Text = "offline2";
            this.offlinePage2.Title = "offline2";
            this.offlinePage2.SelectionChanged += new System.EventHandler(this.offlinePage2_SelectionChanged);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.offlinePage2DescriptionLabel);
            this.flowLayoutPanel4.Controls.Add(this.exportFilePathLabel);
            this.flowLayoutPanel4.Controls.Add(this.flowLayoutPanel3);
            this.flowLayoutPanel4.Controls.Add(this.exportMessageLabel);
            this.flowLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel4.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel4.TabIndex = 11;
            // 
            // offlinePage2DescriptionLabel
            // 
            this.offlinePage2DescriptionLabel.AutoSize = true;
            this.offlinePage2DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.offlinePage2DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.offlinePage2DescriptionLabel.Name = "offlinePage2DescriptionLabel";
            this.offlinePage2DescriptionLabel.Size = new System.Drawing.Size(47, 12);
            this.offlinePage2DescriptionLabel.TabIndex = 6;
            this.offlinePage2DescriptionLabel.Text = "offline 2";
            this.offlinePage2DescriptionLabel.UseMnemonic = false;
            // 
            // exportFilePathLabel
            // 
            this.exportFilePathLabel.AutoSize = true;
            this.exportFilePathLabel.Location = new System.Drawing.Point(50, 52);
            this.exportFilePathLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.exportFilePathLabel.Name = "exportFilePathLabel";
            this.exportFilePathLabel.Size = new System.Drawing.Size(58, 12);
            this.exportFilePathLabel.TabIndex = 7;
            this.exportFilePathLabel.Text = "filepath(&P)";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.AutoSize = true;
            this.flowLayoutPanel3.Controls.Add(this.exportFilepathTextBox);
            this.flowLayoutPanel3.Controls.Add(this.exportFilePathBrowseButton);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(50, 67);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(467, 27);
            this.flowLayoutPanel3.TabIndex = 10;
            // 
            // exportFilepathTextBox
            // 
            this.exportFilepathTextBox.Location = new System.Drawing.Point(3, 3);
            this.exportFilepathTextBox.Name = "exportFilepathTextBox";
            this.exportFilepathTextBox.Size = new System.Drawing.Size(366, 19);
            this.exportFilepathTextBox.TabIndex = 2;
            this.exportFilepathTextBox.TextChanged += new System.EventHandler(this.exportFilepathTextBox_TextChanged);
            // 
            // exportFilePathBrowseButton
            // 
            this.exportFilePathBrowseButton.Location = new System.Drawing.Point(375, 3);
            this.exportFilePathBrowseButton.Name = "exportFilePathBrowseButton";
            this.exportFilePathBrowseButton.Size = new System.Drawing.Size(89, 21);
            this.exportFilePathBrowseButton.TabIndex = 4;
            this.exportFilePathBrowseButton.Text = "Browse(&B)...";
            this.exportFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.exportFilePathBrowseButton.Click += new System.EventHandler(this.exportFilePathBrowseButton_Click);
            // 
            // exportMessageLabel
            // 
            this.exportMessageLabel.AutoSize = true;
            this.exportMessageLabel.Location = new System.Drawing.Point(50, 114);
            this.exportMessageLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.exportMessageLabel.Name = "exportMessageLabel";
            this.exportMessageLabel.Size = new System.Drawing.Size(50, 12);
            this.exportMessageLabel.TabIndex = 8;
            this.exportMessageLabel.Text = "message";
            this.exportMessageLabel.UseMnemonic = false;
            // 
            // offlinePage3
            // 
            this.offlinePage3.Controls.Add(this.flowLayoutPanel5);
            this.offlinePage3.Description = null;
            this.offlinePage3.IsSelected = false;
            this.offlinePage3.Location = new System.Drawing.Point(4, 40);
            this.offlinePage3.Margin = new System.Windows.Forms.Padding(0);
            this.offlinePage3.Name = "offlinePage3";
            this.offlinePage3.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.offlinePage3.Size = new System.Drawing.Size(583, 283);
            this.offlinePage3.TabIndex = 8;
            this.offlinePage3.Text = "offline3";
            this.offlinePage3.Title = "offline3";
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.offlinePage3DescriptionLabel);
            this.flowLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel5.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel5.TabIndex = 1;
            // 
            // offlinePage3DescriptionLabel
            // 
            this.offlinePage3DescriptionLabel.AutoSize = true;
            this.offlinePage3DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.offlinePage3DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.offlinePage3DescriptionLabel.Name = "offlinePage3DescriptionLabel";
            this.offlinePage3DescriptionLabel.Size = new System.Drawing.Size(50, 12);
            this.offlinePage3DescriptionLabel.TabIndex = 0;
            this.offlinePage3DescriptionLabel.Text = "message";
            // 
            // offlinePage4
            // 
            this.offlinePage4.BackColor = System.Drawing.SystemColors.Control;
            this.offlinePage4.Controls.Add(this.flowLayoutPanel7);
            this.offlinePage4.Description = null;
            this.offlinePage4.IsSelected = false;
            this.offlinePage4.Location = new System.Drawing.Point(4, 40);
            this.offlinePage4.Margin = new System.Windows.Forms.Padding(0);
            this.offlinePage4.Name = "offlinePage4";
            this.offlinePage4.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.offlinePage4.Size = new System.Drawing.Size(583, 283);
            this.offlinePage4.TabIndex = 7;
            this.offlinePage4.Text = "offline4";
            this.offlinePage4.Title = "offline4";
            this.offlinePage4.SelectionChanged += new System.EventHandler(this.offlinePage4_SelectionChanged);
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.offlinePage4DescriptionLabel);
            this.flowLayoutPanel7.Controls.Add(this.importFilePathLabel);
            this.flowLayoutPanel7.Controls.Add(this.flowLayoutPanel6);
            this.flowLayoutPanel7.Controls.Add(this.importMessageLabel);
            this.flowLayoutPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel7.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel7.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel7.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel7.TabIndex = 10;
            // 
            // offlinePage4DescriptionLabel
            // 
            this.offlinePage4DescriptionLabel.AutoSize = true;
            this.offlinePage4DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.offlinePage4DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.offlinePage4DescriptionLabel.Name = "offlinePage4DescriptionLabel";
            this.offlinePage4DescriptionLabel.Size = new System.Drawing.Size(50, 12);
            this.offlinePage4DescriptionLabel.TabIndex = 6;
            this.offlinePage4DescriptionLabel.Text = "message";
            this.offlinePage4DescriptionLabel.UseMnemonic = false;
            // 
            // importFilePathLabel
            // 
            this.importFilePathLabel.AutoSize = true;
            this.importFilePathLabel.Location = new System.Drawing.Point(50, 52);
            this.importFilePathLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.importFilePathLabel.Name = "importFilePathLabel";
            this.importFilePathLabel.Size = new System.Drawing.Size(58, 12);
            this.importFilePathLabel.TabIndex = 7;
            this.importFilePathLabel.Text = "filepath(&P)";
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.AutoSize = true;
            this.flowLayoutPanel6.Controls.Add(this.importFilePathTextBox);
            this.flowLayoutPanel6.Controls.Add(this.importFilePathBrowseButton);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(50, 67);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(467, 27);
            this.flowLayoutPanel6.TabIndex = 9;
            // 
            // importFilePathTextBox
            // 
            this.importFilePathTextBox.Location = new System.Drawing.Point(3, 3);
            this.importFilePathTextBox.Name = "importFilePathTextBox";
            this.importFilePathTextBox.Size = new System.Drawing.Size(366, 19);
            this.importFilePathTextBox.TabIndex = 3;
            this.importFilePathTextBox.TextChanged += new System.EventHandler(this.importFilePathTextBox_TextChanged);
            // 
            // importFilePathBrowseButton
            // 
            this.importFilePathBrowseButton.Location = new System.Drawing.Point(375, 3);
            this.importFilePathBrowseButton.Name = "importFilePathBrowseButton";
            this.importFilePathBrowseButton.Size = new System.Drawing.Size(89, 21);
            this.importFilePathBrowseButton.TabIndex = 5;
            this.importFilePathBrowseButton.Text = "Browse(&B)...";
            this.importFilePathBrowseButton.UseVisualStyleBackColor = true;
            this.importFilePathBrowseButton.Click += new System.EventHandler(this.importFilePathBrowseButton_Click);
            // 
            // importMessageLabel
            // 
            this.importMessageLabel.AutoSize = true;
            this.importMessageLabel.Location = new System.Drawing.Point(50, 114);
            this.importMessageLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.importMessageLabel.Name = "importMessageLabel";
            this.importMessageLabel.Size = new System.Drawing.Size(50, 12);
            this.importMessageLabel.TabIndex = 8;
            this.importMessageLabel.Text = "message";
            this.importMessageLabel.UseMnemonic = false;
            // 
            // offlinePage5
            // 
            this.offlinePage5.Controls.Add(this.offlinePakage);
            this.offlinePage5.Controls.Add(this.offlineOption5);
            this.offlinePage5.Controls.Add(this.offlineOption4);
            this.offlinePage5.Controls.Add(this.offlineOption3);
            this.offlinePage5.Controls.Add(this.offlineOption2);
            this.offlinePage5.Controls.Add(this.offlineOption1);
            this.offlinePage5.Controls.Add(this.offlineOptionLabel);
            this.offlinePage5.Controls.Add(this.offlinePakageLabel);
            this.offlinePage5.Controls.Add(this.offlinePage5Label);
            this.offlinePage5.Description = null;
            this.offlinePage5.IsSelected = false;
            this.offlinePage5.Location = new System.Drawing.Point(4, 40);
            this.offlinePage5.Name = "offlinePage5";
            this.offlinePage5.Padding = new System.Windows.Forms.Padding(3);
            this.offlinePage5.Size = new System.Drawing.Size(583, 283);
            this.offlinePage5.TabIndex = 9;
            this.offlinePage5.Text = "offline5";
            this.offlinePage5.Title = "offline5";
            this.offlinePage5.SelectionChanged += new System.EventHandler(this.offlinePage5_SelectionChanged);
            // 
            // offlinePakage
            // 
            this.offlinePakage.AutoSize = true;
            this.offlinePakage.Location = new System.Drawing.Point(131, 135);
            this.offlinePakage.Name = "offlinePakage";
            this.offlinePakage.Size = new System.Drawing.Size(0, 12);
            this.offlinePakage.TabIndex = 17;
            this.offlinePakage.UseMnemonic = false;
            // 
            // offlineOption5
            // 
            this.offlineOption5.AutoSize = true;
            this.offlineOption5.Location = new System.Drawing.Point(131, 243);
            this.offlineOption5.Name = "offlineOption5";
            this.offlineOption5.Size = new System.Drawing.Size(0, 12);
            this.offlineOption5.TabIndex = 16;
            this.offlineOption5.UseMnemonic = false;
            // 
            // offlineOption4
            // 
            this.offlineOption4.AutoSize = true;
            this.offlineOption4.Location = new System.Drawing.Point(131, 223);
            this.offlineOption4.Name = "offlineOption4";
            this.offlineOption4.Size = new System.Drawing.Size(0, 12);
            this.offlineOption4.TabIndex = 15;
            this.offlineOption4.UseMnemonic = false;
            // 
            // offlineOption3
            // 
            this.offlineOption3.AutoSize = true;
            this.offlineOption3.Location = new System.Drawing.Point(131, 203);
            this.offlineOption3.Name = "offlineOption3";
            this.offlineOption3.Size = new System.Drawing.Size(0, 12);
            this.offlineOption3.TabIndex = 14;
            this.offlineOption3.UseMnemonic = false;
            // 
            // offlineOption2
            // 
            this.offlineOption2.AutoSize = true;
            this.offlineOption2.Location = new System.Drawing.Point(131, 183);
            this.offlineOption2.Name = "offlineOption2";
            this.offlineOption2.Size = new System.Drawing.Size(0, 12);
            this.offlineOption2.TabIndex = 13;
            this.offlineOption2.UseMnemonic = false;
            // 
            // offlineOption1
            // 
            this.offlineOption1.AutoSize = true;
            this.offlineOption1.Location = new System.Drawing.Point(131, 163);
            this.offlineOption1.Name = "offlineOption1";
            this.offlineOption1.Size = new System.Drawing.Size(0, 12);
            this.offlineOption1.TabIndex = 12;
            this.offlineOption1.UseMnemonic = false;
            // 
            // offlineOptionLabel
            // 
            this.offlineOptionLabel.AutoSize = true;
            this.offlineOptionLabel.Location = new System.Drawing.Point(40, 163);
            this.offlineOptionLabel.Name = "offlineOptionLabel";
            this.offlineOptionLabel.Size = new System.Drawing.Size(44, 12);
            this.offlineOptionLabel.TabIndex = 2;
            this.offlineOptionLabel.Text = "options:";
            this.offlineOptionLabel.UseMnemonic = false;
            // 
            // offlinePakageLabel
            // 
            this.offlinePakageLabel.AutoSize = true;
            this.offlinePakageLabel.Location = new System.Drawing.Point(40, 135);
            this.offlinePakageLabel.Name = "offlinePakageLabel";
            this.offlinePakageLabel.Size = new System.Drawing.Size(49, 12);
            this.offlinePakageLabel.TabIndex = 1;
            this.offlinePakageLabel.Text = "package:";
            this.offlinePakageLabel.UseMnemonic = false;
            // 
            // offlinePage5Label
            // 
            this.offlinePage5Label.Location = new System.Drawing.Point(40, 96);
            this.offlinePage5Label.Name = "offlinePage5Label";
            this.offlinePage5Label.Size = new System.Drawing.Size(551, 39);
            this.offlinePage5Label.TabIndex = 0;
            this.offlinePage5Label.UseMnemonic = false;
            // 
            // telephonePage1
            // 
            this.telephonePage1.Controls.Add(this.flowLayoutPanel9);
            this.telephonePage1.Description = null;
            this.telephonePage1.IsSelected = false;
            this.telephonePage1.Location = new System.Drawing.Point(4, 40);
            this.telephonePage1.Margin = new System.Windows.Forms.Padding(0);
            this.telephonePage1.Name = "telephonePage1";
            this.telephonePage1.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.telephonePage1.Size = new System.Drawing.Size(583, 283);
            this.telephonePage1.TabIndex = 13;
            this.telephonePage1.Text = "tel1";
            this.telephonePage1.Title = null;
            this.telephonePage1.SelectionChanged += new System.EventHandler(this.telephonePage1_SelectionChanged);
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.Controls.Add(this.telpage1DescriptionLabel);
            this.flowLayoutPanel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel9.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel9.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel9.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel9.TabIndex = 0;
            // 
            // telpage1DescriptionLabel
            // 
            this.telpage1DescriptionLabel.AutoSize = true;
            this.telpage1DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.telpage1DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.telpage1DescriptionLabel.Name = "telpage1DescriptionLabel";
            this.telpage1DescriptionLabel.Size = new System.Drawing.Size(50, 12);
            this.telpage1DescriptionLabel.TabIndex = 0;
            this.telpage1DescriptionLabel.Text = "message";
            // 
            // telephonePage2
            // 
            this.telephonePage2.Controls.Add(this.flowLayoutPanel10);
            this.telephonePage2.Description = null;
            this.telephonePage2.IsSelected = false;
            this.telephonePage2.Location = new System.Drawing.Point(4, 40);
            this.telephonePage2.Margin = new System.Windows.Forms.Padding(0);
            this.telephonePage2.Name = "telephonePage2";
            this.telephonePage2.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.telephonePage2.Size = new System.Drawing.Size(583, 283);
            this.telephonePage2.TabIndex = 5;
            this.telephonePage2.Text = "tel2";
            this.telephonePage2.Title = "telephone2";
            this.telephonePage2.SelectionChanged += new System.EventHandler(this.telephonePage2_SelectionChanged);
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.Controls.Add(this.telpage2DescriptionLabel);
            this.flowLayoutPanel10.Controls.Add(this.flowLayoutPanel11);
            this.flowLayoutPanel10.Controls.Add(this.licenseKeyLabel);
            this.flowLayoutPanel10.Controls.Add(this.generatedKeyLabel);
            this.flowLayoutPanel10.Controls.Add(this.generatedKeyTextBox);
            this.flowLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel10.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel10.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel10.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel10.TabIndex = 4;
            // 
            // telpage2DescriptionLabel
            // 
            this.telpage2DescriptionLabel.AutoSize = true;
            this.telpage2DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.telpage2DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.telpage2DescriptionLabel.Name = "telpage2DescriptionLabel";
            this.telpage2DescriptionLabel.Size = new System.Drawing.Size(225, 12);
            this.telpage2DescriptionLabel.TabIndex = 0;
            this.telpage2DescriptionLabel.Text = " Generate device key by connected device.";
            this.telpage2DescriptionLabel.UseMnemonic = false;
            // 
            // flowLayoutPanel11
            // 
            this.flowLayoutPanel11.AutoSize = true;
            this.flowLayoutPanel11.Controls.Add(this.tel2modelLabel);
            this.flowLayoutPanel11.Controls.Add(this.tel2modelserialLabel);
            this.flowLayoutPanel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel11.Location = new System.Drawing.Point(50, 52);
            this.flowLayoutPanel11.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.flowLayoutPanel11.Name = "flowLayoutPanel11";
            this.flowLayoutPanel11.Size = new System.Drawing.Size(489, 12);
            this.flowLayoutPanel11.TabIndex = 4;
            // 
            // tel2modelLabel
            // 
            this.tel2modelLabel.AutoSize = true;
            this.tel2modelLabel.Location = new System.Drawing.Point(0, 0);
            this.tel2modelLabel.Margin = new System.Windows.Forms.Padding(0);
            this.tel2modelLabel.Name = "tel2modelLabel";
            this.tel2modelLabel.Size = new System.Drawing.Size(37, 12);
            this.tel2modelLabel.TabIndex = 0;
            this.tel2modelLabel.Text = "model:";
            // 
            // tel2modelserialLabel
            // 
            this.tel2modelserialLabel.AutoSize = true;
            this.tel2modelserialLabel.Location = new System.Drawing.Point(47, 0);
            this.tel2modelserialLabel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.tel2modelserialLabel.Name = "tel2modelserialLabel";
            this.tel2modelserialLabel.Size = new System.Drawing.Size(67, 12);
            this.tel2modelserialLabel.TabIndex = 1;
            this.tel2modelserialLabel.Text = "model serial";
            // 
            // licenseKeyLabel
            // 
            this.licenseKeyLabel.AutoSize = true;
            this.licenseKeyLabel.Location = new System.Drawing.Point(50, 84);
            this.licenseKeyLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.licenseKeyLabel.Name = "licenseKeyLabel";
            this.licenseKeyLabel.Size = new System.Drawing.Size(67, 12);
            this.licenseKeyLabel.TabIndex = 5;
            this.licenseKeyLabel.Text = "license key ";
            // 
            // generatedKeyLabel
            // 
            this.generatedKeyLabel.AutoSize = true;
            this.generatedKeyLabel.Location = new System.Drawing.Point(60, 101);
            this.generatedKeyLabel.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.generatedKeyLabel.Name = "generatedKeyLabel";
            this.generatedKeyLabel.Size = new System.Drawing.Size(23, 12);
            this.generatedKeyLabel.TabIndex = 3;
            this.generatedKeyLabel.Text = "key";
            // 
            // generatedKeyTextBox
            // 
            this.generatedKeyTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.generatedKeyTextBox.Font = new System.Drawing.Font("MS UI Gothic", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.generatedKeyTextBox.Location = new System.Drawing.Point(60, 133);
            this.generatedKeyTextBox.Margin = new System.Windows.Forms.Padding(10, 20, 0, 0);
            this.generatedKeyTextBox.Name = "generatedKeyTextBox";
            this.generatedKeyTextBox.ReadOnly = true;
            this.generatedKeyTextBox.Size = new System.Drawing.Size(479, 22);
            this.generatedKeyTextBox.TabIndex = 1;
            this.generatedKeyTextBox.Visible = false;
            // 
            // telephonePage3
            // 
            this.telephonePage3.Controls.Add(this.flowLayoutPanel13);
            this.telephonePage3.Description = null;
            this.telephonePage3.IsSelected = false;
            this.telephonePage3.Location = new System.Drawing.Point(4, 40);
            this.telephonePage3.Margin = new System.Windows.Forms.Padding(0);
            this.telephonePage3.Name = "telephonePage3";
            this.telephonePage3.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.telephonePage3.Size = new System.Drawing.Size(583, 283);
            this.telephonePage3.TabIndex = 6;
            this.telephonePage3.Text = "tel3";
            this.telephonePage3.Title = "telephone3";
            this.telephonePage3.SelectionChanged += new System.EventHandler(this.telephonePage3_SelectionChanged);
            // 
            // flowLayoutPanel13
            // 
            this.flowLayoutPanel13.Controls.Add(this.tel3DescriptionLabel);
            this.flowLayoutPanel13.Controls.Add(this.telkeyLabel);
            this.flowLayoutPanel13.Controls.Add(this.flowLayoutPanel12);
            this.flowLayoutPanel13.Controls.Add(this.telActivateKeyTextBox);
            this.flowLayoutPanel13.Controls.Add(this.telephoneMessageLabel);
            this.flowLayoutPanel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel13.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel13.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel13.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel13.Name = "flowLayoutPanel13";
            this.flowLayoutPanel13.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel13.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel13.TabIndex = 11;
            // 
            // tel3DescriptionLabel
            // 
            this.tel3DescriptionLabel.AutoSize = true;
            this.tel3DescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.tel3DescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.tel3DescriptionLabel.Name = "tel3DescriptionLabel";
            this.tel3DescriptionLabel.Size = new System.Drawing.Size(100, 12);
            this.tel3DescriptionLabel.TabIndex = 0;
            this.tel3DescriptionLabel.Text = "Input Activate Key";
            this.tel3DescriptionLabel.UseMnemonic = false;
            // 
            // telkeyLabel
            // 
            this.telkeyLabel.AutoSize = true;
            this.telkeyLabel.Location = new System.Drawing.Point(50, 52);
            this.telkeyLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.telkeyLabel.Name = "telkeyLabel";
            this.telkeyLabel.Size = new System.Drawing.Size(53, 12);
            this.telkeyLabel.TabIndex = 10;
            this.telkeyLabel.Text = "key code:";
            // 
            // flowLayoutPanel12
            // 
            this.flowLayoutPanel12.AutoSize = true;
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey1TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label1);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey2TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label2);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey3TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label3);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey4TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label4);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey5TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label5);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey6TextBox);
            this.flowLayoutPanel12.Controls.Add(this.label6);
            this.flowLayoutPanel12.Controls.Add(this.telActivateKey7TextBox);
            this.flowLayoutPanel12.Location = new System.Drawing.Point(60, 69);
            this.flowLayoutPanel12.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this.flowLayoutPanel12.Name = "flowLayoutPanel12";
            this.flowLayoutPanel12.Size = new System.Drawing.Size(424, 25);
            this.flowLayoutPanel12.TabIndex = 9;
            // 
            // telActivateKey1TextBox
            // 
            this.telActivateKey1TextBox.Location = new System.Drawing.Point(3, 3);
            this.telActivateKey1TextBox.Name = "telActivateKey1TextBox";
            this.telActivateKey1TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey1TextBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(49, 7);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(11, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "-";
            // 
            // telActivateKey2TextBox
            // 
            this.telActivateKey2TextBox.Location = new System.Drawing.Point(66, 3);
            this.telActivateKey2TextBox.Name = "telActivateKey2TextBox";
            this.telActivateKey2TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey2TextBox.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(112, 7);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 10;
            this.label2.Text = "-";
            // 
            // telActivateKey3TextBox
            // 
            this.telActivateKey3TextBox.Location = new System.Drawing.Point(129, 3);
            this.telActivateKey3TextBox.Name = "telActivateKey3TextBox";
            this.telActivateKey3TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey3TextBox.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(175, 7);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "-";
            // 
            // telActivateKey4TextBox
            // 
            this.telActivateKey4TextBox.Location = new System.Drawing.Point(192, 3);
            this.telActivateKey4TextBox.Name = "telActivateKey4TextBox";
            this.telActivateKey4TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey4TextBox.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(238, 7);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 12;
            this.label4.Text = "-";
            // 
            // telActivateKey5TextBox
            // 
            this.telActivateKey5TextBox.Location = new System.Drawing.Point(255, 3);
            this.telActivateKey5TextBox.Name = "telActivateKey5TextBox";
            this.telActivateKey5TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey5TextBox.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(301, 7);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(11, 12);
            this.label5.TabIndex = 13;
            this.label5.Text = "-";
            // 
            // telActivateKey6TextBox
            // 
            this.telActivateKey6TextBox.Location = new System.Drawing.Point(318, 3);
            this.telActivateKey6TextBox.Name = "telActivateKey6TextBox";
            this.telActivateKey6TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey6TextBox.TabIndex = 6;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(364, 7);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(11, 12);
            this.label6.TabIndex = 14;
            this.label6.Text = "-";
            // 
            // telActivateKey7TextBox
            // 
            this.telActivateKey7TextBox.Location = new System.Drawing.Point(381, 3);
            this.telActivateKey7TextBox.Name = "telActivateKey7TextBox";
            this.telActivateKey7TextBox.Size = new System.Drawing.Size(40, 19);
            this.telActivateKey7TextBox.TabIndex = 7;
            // 
            // telActivateKeyTextBox
            // 
            this.telActivateKeyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.telActivateKeyTextBox.Location = new System.Drawing.Point(50, 114);
            this.telActivateKeyTextBox.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.telActivateKeyTextBox.Name = "telActivateKeyTextBox";
            this.telActivateKeyTextBox.Size = new System.Drawing.Size(434, 19);
            this.telActivateKeyTextBox.TabIndex = 8;
            this.telActivateKeyTextBox.Visible = false;
            this.telActivateKeyTextBox.TextChanged += new System.EventHandler(this.telActivateKeyTextBox_TextChanged);
            // 
            // telephoneMessageLabel
            // 
            this.telephoneMessageLabel.AutoSize = true;
            this.telephoneMessageLabel.Location = new System.Drawing.Point(50, 153);
            this.telephoneMessageLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.telephoneMessageLabel.Name = "telephoneMessageLabel";
            this.telephoneMessageLabel.Size = new System.Drawing.Size(50, 12);
            this.telephoneMessageLabel.TabIndex = 6;
            this.telephoneMessageLabel.Text = "message";
            // 
            // telephonePage4
            // 
            this.telephonePage4.Controls.Add(this.telephonePackage);
            this.telephonePage4.Controls.Add(this.telephoneOption5);
            this.telephonePage4.Controls.Add(this.telephoneOption4);
            this.telephonePage4.Controls.Add(this.telephoneOption3);
            this.telephonePage4.Controls.Add(this.telephoneOption2);
            this.telephonePage4.Controls.Add(this.telephoneOption1);
            this.telephonePage4.Controls.Add(this.telephoneOptionLabel);
            this.telephonePage4.Controls.Add(this.telephonePackageLabel);
            this.telephonePage4.Controls.Add(this.telephone4Label);
            this.telephonePage4.Description = null;
            this.telephonePage4.IsSelected = false;
            this.telephonePage4.Location = new System.Drawing.Point(4, 40);
            this.telephonePage4.Name = "telephonePage4";
            this.telephonePage4.Padding = new System.Windows.Forms.Padding(3);
            this.telephonePage4.Size = new System.Drawing.Size(583, 283);
            this.telephonePage4.TabIndex = 10;
            this.telephonePage4.Text = "tel4";
            this.telephonePage4.Title = "telephone4";
            this.telephonePage4.SelectionChanged += new System.EventHandler(this.telephonePage4_SelectionChanged);
            // 
            // telephonePackage
            // 
            this.telephonePackage.AutoSize = true;
            this.telephonePackage.Location = new System.Drawing.Point(126, 104);
            this.telephonePackage.Name = "telephonePackage";
            this.telephonePackage.Size = new System.Drawing.Size(0, 12);
            this.telephonePackage.TabIndex = 26;
            this.telephonePackage.UseMnemonic = false;
            // 
            // telephoneOption5
            // 
            this.telephoneOption5.AutoSize = true;
            this.telephoneOption5.Location = new System.Drawing.Point(138, 210);
            this.telephoneOption5.Name = "telephoneOption5";
            this.telephoneOption5.Size = new System.Drawing.Size(0, 12);
            this.telephoneOption5.TabIndex = 25;
            this.telephoneOption5.UseMnemonic = false;
            // 
            // telephoneOption4
            // 
            this.telephoneOption4.AutoSize = true;
            this.telephoneOption4.Location = new System.Drawing.Point(138, 190);
            this.telephoneOption4.Name = "telephoneOption4";
            this.telephoneOption4.Size = new System.Drawing.Size(0, 12);
            this.telephoneOption4.TabIndex = 24;
            this.telephoneOption4.UseMnemonic = false;
            // 
            // telephoneOption3
            // 
            this.telephoneOption3.AutoSize = true;
            this.telephoneOption3.Location = new System.Drawing.Point(138, 170);
            this.telephoneOption3.Name = "telephoneOption3";
            this.telephoneOption3.Size = new System.Drawing.Size(0, 12);
            this.telephoneOption3.TabIndex = 23;
            this.telephoneOption3.UseMnemonic = false;
            // 
            // telephoneOption2
            // 
            this.telephoneOption2.AutoSize = true;
            this.telephoneOption2.Location = new System.Drawing.Point(138, 150);
            this.telephoneOption2.Name = "telephoneOption2";
            this.telephoneOption2.Size = new System.Drawing.Size(0, 12);
            this.telephoneOption2.TabIndex = 22;
            this.telephoneOption2.UseMnemonic = false;
            // 
            // telephoneOption1
            // 
            this.telephoneOption1.AutoSize = true;
            this.telephoneOption1.Location = new System.Drawing.Point(138, 130);
            this.telephoneOption1.Name = "telephoneOption1";
            this.telephoneOption1.Size = new System.Drawing.Size(0, 12);
            this.telephoneOption1.TabIndex = 21;
            this.telephoneOption1.UseMnemonic = false;
            // 
            // telephoneOptionLabel
            // 
            this.telephoneOptionLabel.AutoSize = true;
            this.telephoneOptionLabel.Location = new System.Drawing.Point(47, 130);
            this.telephoneOptionLabel.Name = "telephoneOptionLabel";
            this.telephoneOptionLabel.Size = new System.Drawing.Size(44, 12);
            this.telephoneOptionLabel.TabIndex = 20;
            this.telephoneOptionLabel.Text = "options:";
            this.telephoneOptionLabel.UseMnemonic = false;
            // 
            // telephonePackageLabel
            // 
            this.telephonePackageLabel.AutoSize = true;
            this.telephonePackageLabel.Location = new System.Drawing.Point(47, 102);
            this.telephonePackageLabel.Name = "telephonePackageLabel";
            this.telephonePackageLabel.Size = new System.Drawing.Size(49, 12);
            this.telephonePackageLabel.TabIndex = 19;
            this.telephonePackageLabel.Text = "package:";
            this.telephonePackageLabel.UseMnemonic = false;
            // 
            // telephone4Label
            // 
            this.telephone4Label.Location = new System.Drawing.Point(47, 63);
            this.telephone4Label.Name = "telephone4Label";
            this.telephone4Label.Size = new System.Drawing.Size(551, 39);
            this.telephone4Label.TabIndex = 18;
            this.telephone4Label.UseMnemonic = false;
            // 
            // lastPage
            // 
            this.lastPage.Controls.Add(this.flowLayoutPanel8);
            this.lastPage.Description = null;
            this.lastPage.IsSelected = false;
            this.lastPage.Location = new System.Drawing.Point(4, 40);
            this.lastPage.Margin = new System.Windows.Forms.Padding(0);
            this.lastPage.Name = "lastPage";
            this.lastPage.Padding = new System.Windows.Forms.Padding(0, 54, 0, 2);
            this.lastPage.Size = new System.Drawing.Size(583, 283);
            this.lastPage.TabIndex = 12;
            this.lastPage.Text = "last";
            this.lastPage.Title = "last";
            this.lastPage.SelectionChanged += new System.EventHandler(this.lastPage_SelectionChanged);
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(this.lastPageDescriptionLabel);
            this.flowLayoutPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel8.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel8.Location = new System.Drawing.Point(0, 54);
            this.flowLayoutPanel8.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Padding = new System.Windows.Forms.Padding(50, 0, 45, 0);
            this.flowLayoutPanel8.Size = new System.Drawing.Size(583, 227);
            this.flowLayoutPanel8.TabIndex = 0;
            // 
            // lastPageDescriptionLabel
            // 
            this.lastPageDescriptionLabel.AutoSize = true;
            this.lastPageDescriptionLabel.Location = new System.Drawing.Point(50, 20);
            this.lastPageDescriptionLabel.Margin = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.lastPageDescriptionLabel.Name = "lastPageDescriptionLabel";
            this.lastPageDescriptionLabel.Size = new System.Drawing.Size(50, 12);
            this.lastPageDescriptionLabel.TabIndex = 0;
            this.lastPageDescriptionLabel.Text = "message";
            // 
            // LicenseWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(591, 370);
            this.Controls.Add(this.wizard);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.onlineDeactivateButton);
            this.Controls.Add(this.offlineDeactivateButton);
            this.Controls.Add(this.telDeactivateButton);
            this.Controls.Add(this.onlineActivateButton);
            this.Controls.Add(this.offlineActivateButton);
            this.Controls.Add(this.telActivateButton);
            this.Controls.Add(this.exportButton);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.keyGenerateButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseWizardForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LicenseWizardForm";
            this.wizard.ResumeLayout(false);
            this.topPage.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.onlinePage1.ResumeLayout(false);
            this.flowLayoutPanel14.ResumeLayout(false);
            this.flowLayoutPanel14.PerformLayout();
            this.flowLayoutPanel15.ResumeLayout(false);
            this.flowLayoutPanel15.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.warningBox)).EndInit();
            this.onlinePage2.ResumeLayout(false);
            this.flowLayoutPanel17.ResumeLayout(false);
            this.flowLayoutPanel17.PerformLayout();
            this.flowLayoutPanel16.ResumeLayout(false);
            this.flowLayoutPanel16.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.offlinePage1.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.offlinePage2.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.offlinePage3.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.offlinePage4.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.offlinePage5.ResumeLayout(false);
            this.offlinePage5.PerformLayout();
            this.telephonePage1.ResumeLayout(false);
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.telephonePage2.ResumeLayout(false);
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.flowLayoutPanel11.ResumeLayout(false);
            this.flowLayoutPanel11.PerformLayout();
            this.telephonePage3.ResumeLayout(false);
            this.flowLayoutPanel13.ResumeLayout(false);
            this.flowLayoutPanel13.PerformLayout();
            this.flowLayoutPanel12.ResumeLayout(false);
            this.flowLayoutPanel12.PerformLayout();
            this.telephonePage4.ResumeLayout(false);
            this.telephonePage4.PerformLayout();
            this.lastPage.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button cancelButton;
        private WizardPage telephonePage4;
        private WizardPage telephonePage3;
        private WizardPage telephonePage2;
        private WizardPage telephonePage1;
        private WizardPage offlinePage1;
        private WizardPage offlinePage2;
        private WizardPage offlinePage3;
        private WizardPage offlinePage4;
        private WizardPage offlinePage5;
        private System.Windows.Forms.Button onlineActivateButton;
        private System.Windows.Forms.Button onlineDeactivateButton;
        private WizardPage onlinePage2;
        private WizardPage onlinePage1;
        private System.Windows.Forms.Button keyGenerateButton;
        private System.Windows.Forms.Button telActivateButton;
        private System.Windows.Forms.Button telDeactivateButton;
        private System.Windows.Forms.Button offlineActivateButton;
        private System.Windows.Forms.Button offlineDeactivateButton;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.Button importButton;
        private WizardPage lastPage;
        private WizardPage topPage;
        private WizardControl wizard;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button prevButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label telephoneDescriptionLabel;
        private System.Windows.Forms.Label offlineDescriptionLabel;
        private System.Windows.Forms.Label onlineDescriptionLabel;
        private System.Windows.Forms.RadioButton telephoneRadioButton;
        private System.Windows.Forms.RadioButton offlineRadioButton;
        private System.Windows.Forms.RadioButton onlineRadioButton;
        private System.Windows.Forms.Button importFilePathBrowseButton;
        private System.Windows.Forms.Button exportFilePathBrowseButton;
        private System.Windows.Forms.TextBox importFilePathTextBox;
        private System.Windows.Forms.TextBox exportFilepathTextBox;
        private System.Windows.Forms.RadioButton importRadioButton;
        private System.Windows.Forms.RadioButton exportRadioButton;
        private System.Windows.Forms.Label telpage2DescriptionLabel;
        private System.Windows.Forms.TextBox generatedKeyTextBox;
        private System.Windows.Forms.Label tel3DescriptionLabel;
        private System.Windows.Forms.TextBox telActivateKey5TextBox;
        private System.Windows.Forms.TextBox telActivateKey4TextBox;
        private System.Windows.Forms.TextBox telActivateKey3TextBox;
        private System.Windows.Forms.TextBox telActivateKey2TextBox;
        private System.Windows.Forms.TextBox telActivateKey1TextBox;
        private System.Windows.Forms.LinkLabel loginLinkLabel;
        private System.Windows.Forms.PictureBox warningBox;
        private System.Windows.Forms.Label option5;
        private System.Windows.Forms.Label option4;
        private System.Windows.Forms.Label option3;
        private System.Windows.Forms.Label option2;
        private System.Windows.Forms.Label option1;
        private System.Windows.Forms.Label optionLabel;
        private System.Windows.Forms.Label packageLabel;
        private System.Windows.Forms.Label package;
        private System.Windows.Forms.Label importDescriptionLabel;
        private System.Windows.Forms.Label offlinePage2DescriptionLabel;
        private System.Windows.Forms.Label exportFilePathLabel;
        private System.Windows.Forms.Label exportMessageLabel;
        private System.Windows.Forms.Label importMessageLabel;
        private System.Windows.Forms.Label importFilePathLabel;
        private System.Windows.Forms.Label offlinePage4DescriptionLabel;
        private System.Windows.Forms.Label offlinePage3DescriptionLabel;
        private System.Windows.Forms.Label generatedKeyLabel;
        private System.Windows.Forms.Label offlinePakageLabel;
        private System.Windows.Forms.Label offlinePage5Label;
        private System.Windows.Forms.Label offlinePakage;
        private System.Windows.Forms.Label offlineOption5;
        private System.Windows.Forms.Label offlineOption4;
        private System.Windows.Forms.Label offlineOption3;
        private System.Windows.Forms.Label offlineOption2;
        private System.Windows.Forms.Label offlineOption1;
        private System.Windows.Forms.Label offlineOptionLabel;
        private System.Windows.Forms.Label telephoneMessageLabel;
        private System.Windows.Forms.Label telephonePackage;
        private System.Windows.Forms.Label telephoneOption5;
        private System.Windows.Forms.Label telephoneOption4;
        private System.Windows.Forms.Label telephoneOption3;
        private System.Windows.Forms.Label telephoneOption2;
        private System.Windows.Forms.Label telephoneOption1;
        private System.Windows.Forms.Label telephoneOptionLabel;
        private System.Windows.Forms.Label telephonePackageLabel;
        private System.Windows.Forms.Label telephone4Label;
        private System.Windows.Forms.TextBox telActivateKey6TextBox;
        private System.Windows.Forms.TextBox telActivateKey7TextBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label offlinePage1DescriptionLlabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.Label lastPageDescriptionLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.Label telpage1DescriptionLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel11;
        private System.Windows.Forms.Label tel2modelLabel;
        private System.Windows.Forms.Label tel2modelserialLabel;
        private System.Windows.Forms.Label licenseKeyLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel12;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel13;
        private System.Windows.Forms.Label telkeyLabel;
        private System.Windows.Forms.TextBox telActivateKeyTextBox;
        private System.Windows.Forms.Label onlinePage2DescriptionLabel;
        private System.Windows.Forms.Label software;
        private System.Windows.Forms.Label softwareLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label online2MessageLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel14;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel15;
        private System.Windows.Forms.Label loginLabel;
        private System.Windows.Forms.LinkLabel createAccountLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel16;
        private System.Windows.Forms.Label online2modeLabel;
        private System.Windows.Forms.Label online2modelserialLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel17;
        private System.Windows.Forms.Label option6;
        private System.Windows.Forms.Label option7;
        private System.Windows.Forms.Label option8;
        private System.Windows.Forms.Label option9;
        private System.Windows.Forms.Label option10;
        private System.Windows.Forms.Button onlineActionButton;
    }
}
