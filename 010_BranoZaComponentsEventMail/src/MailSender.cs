/*
 * Sends one mail entry to all of its recipients over SMTP, either through a list of built-in
 * server settings or through the server described by Setting, and throws an SmtpException when the
 * send counts as failed. SendMail picks the path and gets an array of SmtpStatusCode values from
 * it. It then judges success from the array's length and first code. Message and client building
 * come in two forms: static ones that take a MailSettings and add device-identifying headers, and
 * instance ones that read this.Setting. Each send creates a new MailMessage and SmtpClient, and
 * the message is disposed after the attempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Threading;
using BranoZa.Common;
using BranoZa.Common.BranoZaMail;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// Holds no connection between calls; every SendMail builds its own client, so one instance can
    /// be reused as long as Setting stays assigned.
    /// </summary>
    public class MailSender
    {

        public MailSender()
        {
            // Copied into SmtpClient.Timeout by both client builders, so it bounds each single
            // Send call rather than the whole retry loop over server settings.
            Timeout_ms = 30000;
        }


        /// <summary>
        /// Chains to the parameterless constructor so Timeout_ms gets its default before Setting is
        /// stored.
        /// </summary>
        public MailSender(MailSettings xSetting) : this()
        {
            Setting = xSetting;
        }

        /// <summary>
        /// メール設定を取得または設定します。
        /// </summary>
        public MailSettings Setting
        {
            get;
            set;
        }

        /// <summary>
        /// SMTPクライアントのタイムアウト時間を取得または設定します。デフォルトは、30000 ミリ秒(30秒)です。
        /// </summary>
        public int Timeout_ms
        {
            get;
            set;
        }

        /// <summary>
        /// Setting must be assigned before calling; the branch reads Setting.UseBrivaVoServer
        /// without a null check.
        /// </summary>
        public void SendMail(CombinedDeviceInfo combDevInfo, MailEntry entry)
        {
            SmtpStatusCode[] statusArray;
            // On the hosted path the SMTP host, port and credentials in Setting are not used at
            // all; each element of SakuraMailSettings.MailSettings supplies its own.
            if (Setting.UseBrivaVoServer)
            {
                statusArray = this.SendMail_SakuraServer(combDevInfo, entry);
            }
            else
            {
                statusArray = this.SendMail_CustomServer(entry);
            }

            bool result = false;
            int sendCount = entry.DestinationAddressCollection.Count;  // 送信対象アドレス数。
            // With no recipients the status array is not inspected, so an empty array, as the
            // hosted path returns when every server fails for zero recipients, still counts as
            // success.
            if (sendCount == 0)
            {
                result = true;
            }
            else if (sendCount == 1)
            {
                // A single recipient succeeds only when the first code is Ok; a failed-recipient
                // code or a repeated SmtpException code gives false.
                if (statusArray[0] == SmtpStatusCode.Ok)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            else if (sendCount == statusArray.Length || statusArray[0] == SmtpStatusCode.GeneralFailure) //宛先複数指定時に送信エラーを検知するためにステータス配列格納数を判定させます。一般の送信失敗も失敗です。
            {
                result = false;
            }
            else
            {
                // Reached when at least one of several recipients accepted the mail.
                result = true;
            }

            // The thrown exception carries only the first status code, even when several
            // recipients failed with different codes.
            if (result == false)
            {
                // 送信失敗。
                throw new SmtpException(statusArray[0], "メール送信に失敗しました。");
            }
        }

        /// <summary>
        /// Sends through the server in Setting and turns the outcome into status codes instead of
        /// throwing for SMTP errors. Exceptions that are not SMTP errors still propagate out of
        /// SendMail.
        /// </summary>
        private SmtpStatusCode[] SendMail_CustomServer(MailEntry entry)
        {
            List<SmtpStatusCode> list = new List<SmtpStatusCode>();
            MailMessage message = null;
            try
            {
                message = this.CreateMailMessage(entry);
                SmtpClient smtpClient = new SmtpClient();
                this.ApplySmtpSetting(smtpClient);
                smtpClient.Send(message);
                Thread.Sleep(100);
                list.Add(SmtpStatusCode.Ok);
            }
            catch (SmtpFailedRecipientsException recipientException)
            {
                // One code per rejected recipient, so the array length equals the number of
                // rejected addresses, which SendMail compares with the recipient count.
                foreach (SmtpFailedRecipientException exception in recipientException.InnerExceptions)
                {
                    list.Add(exception.StatusCode);
                }
            }
            catch (SmtpFailedRecipientException exception3)
            {
                // A single rejected recipient gives a one-element array holding that recipient's
                // code.
                list.Add(exception3.StatusCode);
            }
            catch (SmtpException exception4)
            {
                string str = string.Format("SmtpClient:({0}) {1}", exception4.StatusCode, exception4.Message);
                // Repeats the code once per recipient so SendMail's length check treats the whole
                // send as failed. Example: 3 recipients and a timeout give 3 identical codes.
                list.AddRange(Enumerable.Repeat(exception4.StatusCode, entry.DestinationAddressCollection.Count));
            }
            catch (Exception exception5)
            {
                string str2 = string.Format("SmtpClient() {0}", exception5.Message);
                throw;
            }
            finally
            {
                if (message != null)
                {
                    // Runs on success and on every caught or rethrown error, so the message is
                    // disposed exactly once per attempt.
                    message.Dispose();
                }
            }
            return list.ToArray();
        }



        /// <summary>
        /// Posts the entry as XML text to SendMailServer.ServerUrl and reads the reply as
        /// comma-separated SmtpStatusCode names. Example: the reply "Ok,MailboxBusy" gives two
        /// codes. Enum.Parse throws on a name that is not a member, and that exception, like any
        /// network error, reaches the caller.
        /// </summary>
        private SmtpStatusCode[] SendMail_BrivaVoServer(MailEntry entry)
        {
            try
            {
                var mailContent = new MailContent()
                {
                    From = Setting.OnSuppurtMailSenderName,
                    MailTo = entry.DestinationAddress,
                    Subject = entry.Title,
                    Body = entry.Body
                };
                var xml = mailContent.ToXElement().ToString();

                var url = Setting.SendMailServer.ServerUrl;

                WebClient wc = new BranoZa.Components.Core.WebClientEx();
                wc.Encoding = System.Text.Encoding.UTF8;
                string resHTML = wc.UploadString(url, xml);
                
                //エラーステータスリストを生成。
                List<SmtpStatusCode> statusList = new List<SmtpStatusCode>();
                // RemoveEmptyEntries makes an empty reply give an empty array and ignores a
                // trailing comma.
                foreach (var status in resHTML.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var code = (SmtpStatusCode)Enum.Parse(typeof(SmtpStatusCode), status);
                    statusList.Add(code);
                }

                return statusList.ToArray();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Tries each built-in server setting in order and returns the first result that did not
        /// come from an exception. Recipient rejections are returned, not thrown, so they do not
        /// move on to the next server.
        /// </summary>
        private SmtpStatusCode[] SendMail_SakuraServer(CombinedDeviceInfo combDevInfo, MailEntry entry)
        {
            //リトライ機能付きサーバ送信。

            SmtpStatusCode[] statusArray;

            foreach (var setting in SakuraMailSettings.MailSettings)
            {
                try
                {
                    statusArray = this.SendMail_SakuraServerInternal(combDevInfo, setting, entry);
                }
                catch (Exception)
                {
                    // Any exception, including SmtpException rethrown by the inner send, moves on
                    // to the next server setting.
                    continue;
                }
                //本行にブレークポイントを打つと、サーバ送信が上手く行っているか知りたい時に便利。
                return statusArray;
            }

            // Every server threw: returns one GeneralFailure per recipient, which SendMail always
            // treats as failure when there is at least one recipient.
            return Enumerable.Repeat(SmtpStatusCode.GeneralFailure, entry.DestinationAddressCollection.Count).ToArray();

        }


        /// <summary>
        /// Same status mapping as the custom-server send, except that a general SmtpException is
        /// rethrown instead of being turned into codes. That is what lets the caller retry with the
        /// next server setting.
        /// </summary>
        private SmtpStatusCode[] SendMail_SakuraServerInternal(CombinedDeviceInfo combDevInfo, MailSettings mailSetting, MailEntry entry)
        {
            List<SmtpStatusCode> list = new List<SmtpStatusCode>();
            MailMessage message = null;
            try
            {
                message = CreateMailMessage(combDevInfo, mailSetting, entry);
                SmtpClient smtpClient = CreateSmtpSetting(mailSetting, this.Timeout_ms);

                smtpClient.Send(message);
                Thread.Sleep(100);
                list.Add(SmtpStatusCode.Ok);
            }
            catch (SmtpFailedRecipientsException recipientException)
            {
                foreach (SmtpFailedRecipientException exception in recipientException.InnerExceptions)
                {
                    list.Add(exception.StatusCode);
                }
            }
            catch (SmtpFailedRecipientException exception3)
            {
                list.Add(exception3.StatusCode);
            }
            catch (SmtpException exception4)
            {
                string str = string.Format("SmtpClient:({0}) {1}", exception4.StatusCode, exception4.Message);
                if (exception4.InnerException != null)
                {
                    str += string.Format("({0})", exception4.InnerException.Message);
                }
                // Rethrown so SendMail_SakuraServer can try the next server setting.
                throw;
            }
            catch (Exception exception5)
            {
                string str2 = string.Format("SmtpClient() {0}", exception5.Message);
                throw;
            }
            finally
            {
                if (message != null)
                {
                    message.Dispose();
                }
            }
            return list.ToArray();

        }

        /// <summary>
        /// Builds the message for the hosted servers and adds Message-ID and X-Branoza headers
        /// identifying the printer.
        /// </summary>
        private static MailMessage CreateMailMessage(CombinedDeviceInfo combDevInfo, MailSettings mailSetting, MailEntry entry)
        {
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(mailSetting.SenderMailAddress);
            foreach (MailAddress destinationMailAddress in entry.DestinationAddressCollection)
            {
                mail.To.Add(destinationMailAddress);
            }
            mail.SubjectEncoding = Encoding.UTF8;
            mail.Subject = entry.Title;
            mail.BodyEncoding = Encoding.UTF8;
            mail.Body = entry.Body;
            mail.DeliveryNotificationOptions = DeliveryNotificationOptions.None;

            //Message-IDヘッダを追加。
            var messageId = MakeMessageIDString(combDevInfo);
            // Setting the header through the indexer replaces any existing Message-ID value, so
            // the header appears once.
            mail.Headers["Message-ID"] = string.Format("<{0}>", messageId);

            //IdStringを追加。
            var idString = MakeIdentificationString(combDevInfo);
            // Carries the same bracketed model and serial string that forms the right side of the
            // Message-ID.
            mail.Headers["X-Branoza"] = string.Format("<{0}>", idString);

            return mail;
        }

        /// <summary>
        /// プリンタ情報を返します。機種または、製造番号が含まれます。
        /// </summary>
        private static string MakeIdentificationString(CombinedDeviceInfo combDevInfo)
        {
            // Produces "[ModelName,SerialNumber]" from LastValidDeviceInfo. A null
            // CombinedDeviceInfo or LastValidDeviceInfo throws here and stops the message from
            // being built.
            return string.Format("[{0},{1}]", combDevInfo.LastValidDeviceInfo.ModelName, combDevInfo.LastValidDeviceInfo.SerialNumber);

        }


        private static string MakeMessageIDString(CombinedDeviceInfo combDevInfo)
        {
            // Uses local time, so two messages built within the same millisecond from the same
            // device get the same Message-ID.
            return MakeMessageIDString(combDevInfo, DateTime.Now);

        }


        /// <summary>
        /// Message-IDヘッダを設定するデータを返します。
        /// </summary>
        private static string MakeMessageIDString(CombinedDeviceInfo combDevInfo, DateTime time)
        {
            // Message-IDを生成。
            StringBuilder builder = new StringBuilder();

            // Message-IDの左辺（会社ドメインがわりとして日時文字列を使用）
            builder.Append(time.ToString("yyyyMMddHHmmssfff"));

            // The result has the form 17-digit-timestamp@[ModelName,SerialNumber], and
            // CreateMailMessage wraps it in angle brackets.
            builder.Append("@");

            // プリンタ情報を取得
            string str = MakeIdentificationString(combDevInfo);

            builder.Append(str);

            return builder.ToString();
        }



        /// <summary>
        /// Builds a new client from the given settings rather than this.Setting, so each hosted
        /// server in the retry loop gets its own host, port, SSL and credentials.
        /// </summary>
        private static SmtpClient CreateSmtpSetting(MailSettings mailSetting, int timeout_ms)
        {
            SmtpClient smtpClient = new SmtpClient();
            smtpClient.Host = mailSetting.SmtpServer;
            smtpClient.Port = mailSetting.SmtpPort;
            smtpClient.Timeout = timeout_ms;
            try
            {
                // One connection, a lease timeout of zero that closes the connection after each
                // request, and a 10 ms idle limit. Together they keep a pooled connection from
                // being reused across sends.
                smtpClient.ServicePoint.ConnectionLimit = 1;
                smtpClient.ServicePoint.ConnectionLeaseTimeout = 0;
                smtpClient.ServicePoint.MaxIdleTime = 10;
            }
            catch (NotImplementedException)
            {
                // Mono's SmtpClient has no ServicePoint; it opens a connection per send anyway.
            }
            smtpClient.EnableSsl = mailSetting.UseSSL;
            // Without certification no Credentials are assigned, so the client keeps its default
            // of no credentials.
            if (mailSetting.UseCertification)
            {
                smtpClient.Credentials = new NetworkCredential(mailSetting.AccountName, mailSetting.Password);
            }
            return smtpClient;

        }

        /// <summary>
        /// Custom-server message; it has no Message-ID or X-Branoza header, so the server or
        /// client supplies the Message-ID.
        /// </summary>
        private MailMessage CreateMailMessage(MailEntry entry)
        {
            // The MailAddress constructor throws on an empty or malformed sender address; the
            // custom-server send rethrows that through its general catch.
            MailMessage mail = new MailMessage();
            mail.From = new MailAddress(this.Setting.SenderMailAddress);
            foreach (MailAddress address in entry.DestinationAddressCollection)
            {
                mail.To.Add(address);
            }
            mail.SubjectEncoding = Encoding.UTF8;
            mail.Subject = entry.Title;
            mail.BodyEncoding = Encoding.UTF8;
            mail.Body = entry.Body;
            mail.DeliveryNotificationOptions = DeliveryNotificationOptions.None;
            return mail;
        }



        /// <summary>
        /// Same client configuration as CreateSmtpSetting, but it reads this.Setting and changes
        /// the client it is given instead of creating one.
        /// </summary>
        private void ApplySmtpSetting(SmtpClient smtpClient)
        {
            smtpClient.Host = this.Setting.SmtpServer;
            smtpClient.Port = this.Setting.SmtpPort;
            smtpClient.Timeout = this.Timeout_ms;
            try
            {
                smtpClient.ServicePoint.ConnectionLimit = 1;
                smtpClient.ServicePoint.ConnectionLeaseTimeout = 0;
                smtpClient.ServicePoint.MaxIdleTime = 10;
            }
            catch (NotImplementedException)
            {
                // Mono's SmtpClient has no ServicePoint; it opens a connection per send anyway.
            }
            smtpClient.EnableSsl = this.Setting.UseSSL;
            if (this.Setting.UseCertification)
            {
                smtpClient.Credentials = new NetworkCredential(this.Setting.AccountName, this.Setting.Password);
            }
        }
    }
}
