/*
 * Holds the mail-sending configuration, persists it to an XML element and restores it. Each value
 * is a child element of the MailSettings element. Load reads the child elements one by one and
 * keeps the current value for any that are missing or unparsable. Save writes the password only in
 * encrypted form, keyed by the account name. The constructor runs Reset first, so the Reset
 * defaults fill any gaps Load leaves. IsValid passes any configuration that uses the built-in
 * server and otherwise checks the SMTP fields.
 */
using System;
using System.Xml;
using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// メール設定を保持します。
    /// </summary>
    public sealed class MailSettings : Setting
    {
        /// <summary>
        /// BranoZa forプリンタ用メール送信を使用するかどうか。
        /// </summary>
        private bool useBrivaVoServer;


        /// <summary>
        /// 送信元メールアドレスを表す文字列
        /// </summary>
        private string senderMailAddress;


        /// <summary>
        /// SMTPサーバを表す文字列
        /// </summary>
        private string smtpServer;

        /// <summary>
        /// SMTPポート番号
        /// </summary>
        private int smtpPort;


        /// <summary>
        /// SSLを使用するかどうかを表す論理値
        /// </summary>
        private bool useSSL;

        /// <summary>
        /// SMTPサーバの認証を行うかどうかを表す論理値
        /// </summary>
        private bool useCertification;

        /// <summary>
        /// SMTPサーバにアクセスするユーザ名を表す文字列
        /// </summary>
        private string accountName;

        /// <summary>
        /// SMTPサーバにアクセスするパスワードをを表す文字列
        /// </summary>
        private string password;


        #region // XMLタグ ==================================

        /// <summary>
        /// Name of the root element; it is also passed to the base constructor and created by Save.
        /// </summary>
        private const string XML_MAILSETTINGS_NODE = "MailSettings";

        private const string XML_USEBRIVAVOSERVER_NODE = "UseBrivaVoServer";

        private const string XML_SENDERMAILADDRESS_NODE = "SenderMailAddress";

        private const string XML_SMTPSERVER_NODE = "SmtpServer";

        private const string XML_SMTPPORT_NODE = "SmtpPort";

        private const string XML_USESSL_NODE = "UseSSL";

        private const string XML_USECERTIFICATION_NODE = "UseCertification";

        private const string XML_ACCOUNTNAME_NODE = "AccountName";

        /// <summary>
        /// Only Load reads this plain-text element; Save never writes it.
        /// </summary>
        private const string XML_PASSWORD_NODE = "Password";

        /// <summary>
        /// Save writes the password here as Base64 text encrypted with the account name, and Load
        /// decrypts it.
        /// </summary>
        private const string XML_ENCRYPTEDPASSWORD_NODE = "EPassword";
        #endregion // ==================================

        #region // プロパティ ==================================

        /// <summary>
        /// BranoZa forプリンタ用メール送信を使用するかどうかを表す論理値
        /// </summary> 
        public bool UseBrivaVoServer
        {
            get
            {
                // MailSender.SendMail reads this to choose between the built-in server list and
                // the SMTP server set here.
                return this.useBrivaVoServer;
            }
            set
            {
                this.useBrivaVoServer = value;
            }
        }

        /// <summary>
        /// 送信元メールアドレスを表す文字列
        /// </summary> 
        public string SenderMailAddress
        {
            get
            {
                return this.senderMailAddress;
            }
            set
            {
                this.senderMailAddress = value;
            }
        }


        /// <summary>
        /// SMTPサーバを表す文字列
        /// </summary> 
        public string SmtpServer
        {
            get
            {
                return this.smtpServer;
            }
            set
            {
                this.smtpServer = value;
            }
        }


        /// <summary> 
        /// SMTPポート番号
        /// </summary> 
        public int SmtpPort
        {
            get
            {
                return this.smtpPort;
            }
            set
            {
                this.smtpPort = value;
            }
        }

        /// <summary> 
        /// SSLを使用するかどうかを表す論理値
        /// </summary> 
        public bool UseSSL
        {
            get
            {
                return this.useSSL;
            }
            set
            {
                this.useSSL = value;
            }
        }

        /// <summary> 
        /// SMTPサーバの認証を行うかどうかを表す論理値
        /// </summary> 
        public bool UseCertification
        {
            get
            {
                return this.useCertification;
            }
            set
            {
                this.useCertification = value;
            }
        }

        /// <summary> 
        /// SMTPサーバにアクセスするユーザ名を表す文字列
        /// </summary> 
        public string AccountName
        {
            get
            {
                return this.accountName;
            }
            set
            {
                this.accountName = value;
            }
        }

        /// <summary> 
        /// SMTPサーバにアクセスするパスワードをを表す文字列
        /// </summary> 
        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// サーバURLなどを管理するデータ。
        /// </summary>
        public ContentPage SendMailServer { get; set; }

        /// <summary>
        /// BranoZaメール送信時の、送信者名
        /// </summary>
        public string OnSuppurtMailSenderName { get; set; }

        #endregion // ==================================

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public MailSettings()
            : base(XML_MAILSETTINGS_NODE)
        {
            // Set before Reset because Reset does not touch it. Neither Load nor Save persists it,
            // and the same holds for SendMailServer.
            this.OnSuppurtMailSenderName = "BranoZa Mail";
            // Establishes the defaults that Load keeps for any element that is absent or fails to
            // parse.
            this.Reset();
        }

        /// <summary>
        /// 指定した XmlNode からメール設定情報を反映させます。
        /// </summary>
        /// <param name="node">メール設定を含むノード。</param>
        public override void Load(XmlNode node)
        {
            // A null node leaves every value unchanged.
            if (node != null)
            {
                // BrivaVoサーバ使用設定。
                XmlNode node2 = node.SelectSingleNode(XML_USEBRIVAVOSERVER_NODE);

                if (node2 != null)
                {
                    bool flag;
                    // Text that bool.TryParse rejects leaves the current value; TryParse accepts
                    // "true" or "false" in any case.
                    if (bool.TryParse(node2.InnerText, out flag))
                    {
                        this.UseBrivaVoServer = flag;
                    }
                }

                // 送信元メールアドレス
                node2 = node.SelectSingleNode(XML_SENDERMAILADDRESS_NODE);
                if (node2 != null)
                {
                    this.SenderMailAddress = node2.InnerText;
                }
                // SMTPサーバ
                node2 = node.SelectSingleNode(XML_SMTPSERVER_NODE);
                if (node2 != null)
                {
                    this.SmtpServer = node2.InnerText;
                }
                // SMTPポート番号
                node2 = node.SelectSingleNode(XML_SMTPPORT_NODE);
                if (node2 != null)
                {
                    int num;
                    // A non-numeric port keeps the previous value, which is 25 after Reset.
                    if (int.TryParse(node2.InnerText, out num))
                    {
                        this.SmtpPort = num;
                    }
                }
                // SSL
                node2 = node.SelectSingleNode(XML_USESSL_NODE);
                if (node2 != null)
                {
                    bool flag2;
                    if (bool.TryParse(node2.InnerText, out flag2))
                    {
                        this.UseSSL = flag2;
                    }
                }
                // 認証
                node2 = node.SelectSingleNode(XML_USECERTIFICATION_NODE);
                if (node2 != null)
                {
                    bool flag3;
                    if (bool.TryParse(node2.InnerText, out flag3))
                    {
                        this.UseCertification = flag3;
                    }
                }
                // ユーザ名
                node2 = node.SelectSingleNode(XML_ACCOUNTNAME_NODE);
                if (node2 != null)
                {
                    this.AccountName = node2.InnerText;
                }
                // パスワード
                node2 = node.SelectSingleNode(XML_PASSWORD_NODE);
                if (node2 != null)
                {
                    // Read before the encrypted element, so when both are present the decrypted
                    // EPassword wins.
                    this.Password = node2.InnerText;
                }
                // パスワード
                node2 = node.SelectSingleNode(XML_ENCRYPTEDPASSWORD_NODE);
                if (node2 != null)
                {
                    // The key is the AccountName already loaded above, so this must come after the
                    // account step. A decryption failure, for example after the account name
                    // changed, leaves the password empty.
                    this.Password = this.Decrypt(this.AccountName, node2.InnerText);
                }

                //上書きが存在しなければ。
                node2 = node.SelectSingleNode(XML_USEBRIVAVOSERVER_NODE);
                // Only when the element is missing is the mode inferred: an empty SmtpServer
                // selects the built-in server, and a configured SmtpServer selects the custom one.
                if (node2 == null)
                {
                    this.UseBrivaVoServer = string.IsNullOrEmpty(this.SmtpServer);
                }

            }
        }

        /// <summary>
        /// メール設定情報を反映させます。
        /// </summary>
        /// <param name="document">収めるXML document</param>
        /// <returns>メール設定情報を保持したXmlNode</returns>
        public override XmlNode Save(XmlDocument document)
        {
            // Creates the elements through document but does not append the returned element to
            // it; the caller must place it.
            XmlElement xmlNode = document.CreateElement(XML_MAILSETTINGS_NODE);

            // BrivaVoサーバ使用設定。
            XmlNode nodeBrivaVoServer = document.CreateElement(XML_USEBRIVAVOSERVER_NODE);
            // 送信元メールアドレス
            XmlNode nodeSenderMailAddress = document.CreateElement(XML_SENDERMAILADDRESS_NODE);
            // SMTPサーバ
            XmlNode nodeSmtpServer = document.CreateElement(XML_SMTPSERVER_NODE);
            // SMTPポート番号
            XmlNode nodeSmtpPort = document.CreateElement(XML_SMTPPORT_NODE);
            // SSL
            XmlNode nodeUseSSL = document.CreateElement(XML_USESSL_NODE);
            // 認証
            XmlNode nodeUseCertification = document.CreateElement(XML_USECERTIFICATION_NODE);
            // ユーザ名
            XmlNode nodeAccountName = document.CreateElement(XML_ACCOUNTNAME_NODE);
            XmlNode nodeEncryptedPassword = document.CreateElement(XML_ENCRYPTEDPASSWORD_NODE);

            // bool.ToString writes "True" or "False", which bool.TryParse in Load reads back.
            nodeBrivaVoServer.InnerText = UseBrivaVoServer.ToString();
            
            nodeSenderMailAddress.InnerText = this.SenderMailAddress;
            nodeSmtpServer.InnerText = this.SmtpServer;
            nodeSmtpPort.InnerText = this.SmtpPort.ToString();
            nodeUseSSL.InnerText = this.UseSSL.ToString();
            nodeUseCertification.InnerText = this.UseCertification.ToString();
            nodeAccountName.InnerText = this.AccountName;
            // An empty AccountName is still passed as the key. If encryption throws, an empty
            // element is written, and a later Load would then decrypt to an empty password or
            // fail.
            nodeEncryptedPassword.InnerText = Encrypt(this.AccountName, this.Password);

            xmlNode.AppendChild(nodeBrivaVoServer);
            xmlNode.AppendChild(nodeSenderMailAddress);
            xmlNode.AppendChild(nodeSmtpServer);
            xmlNode.AppendChild(nodeSmtpPort);
            xmlNode.AppendChild(nodeUseSSL);
            xmlNode.AppendChild(nodeUseCertification);
            xmlNode.AppendChild(nodeAccountName);
            xmlNode.AppendChild(nodeEncryptedPassword);

            return xmlNode;
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public override void Reset()
        {
            // BrivaVoサーバ使用設定。
            this.useBrivaVoServer = true;

            // 送信元メールアドレス
            this.senderMailAddress = string.Empty;
            // SMTPサーバ
            this.smtpServer = string.Empty;
            // SMTPポート番号
            this.smtpPort = 25;   // デフォルト
            // SSL
            this.useSSL = false;
            // 認証
            this.useCertification = false; // デフォルト
            // ユーザ名
            this.accountName = string.Empty;
            // パスワード
            this.password = string.Empty;
        }

        /// <summary>
        /// メール設定の有効性を確認します。
        /// </summary>
        /// <returns>メール設定が有効であれば true、それ以外は false を返します。</returns>
        public bool IsValid()
        {
            // Starts true and is only switched off, so every failing check applies together and
            // none of them returns early.
            bool result = true;

            //BrivaVo用サーバを使用しているなら、即座にtrueを返す。
            if (UseBrivaVoServer)
            {
                // Sender, server, port and credentials are not checked in built-in server mode.
                return true;
            }

            // A port of 0 is the only port value rejected; negative or out-of-range numbers pass
            // here.
            if (string.IsNullOrEmpty(this.SenderMailAddress) == true
                || string.IsNullOrEmpty(this.SmtpServer) == true
                || this.SmtpPort == 0
                )
            {
                result = false;
            }
            // Account name and password are required only when authentication is turned on.
            if (this.UseCertification == true)
            {
                if (string.IsNullOrEmpty(this.AccountName) == true
                    || string.IsNullOrEmpty(this.Password) == true)
                {
                    result = false;
                }
            }


            return result;
        }

        /// <summary>
        /// Any exception from the tool, including one thrown by its constructor, gives an empty
        /// string instead of propagating into Save.
        /// </summary>
        private string Encrypt(string username, string password)
        {

            try
            {
                // The tool is built from the user name and disposed after one use, so each call
                // creates a new one.
                using (var tool = new EventMailCryptographicTool(username))
                {
                    password = tool.EncryptToBase64String(password);
                }
            }
            catch (Exception)
            {
                password = string.Empty;
            }

            return password;
        }

        /// <summary>
        /// Mirrors Encrypt: the same user name must be given, and any failure returns an empty
        /// string.
        /// </summary>
        private string Decrypt(string username, string password)
        {

            try
            {
                using (var tool = new EventMailCryptographicTool(username))
                {
                    password = tool.DecryptFromBase64String(password);
                }
            }
            catch (Exception)
            {
                password = string.Empty;
            }

            return password;
        }

    }
}
