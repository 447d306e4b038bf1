/*
 * Checks mail settings against an SMTP server without sending a mail. InspectMailSettings copies
 * the sender, authentication switch, account and password, then connects over TCP, optionally with
 * TLS. Inspect then walks the greeting, EHLO, AUTH when asked for and advertised, MAIL FROM and
 * QUIT. StreamReceiveBuffer reads the stream one byte at a time in a background read chain and
 * queues each complete line; ReadLine polls that queue until the stream's read timeout. Each write
 * is followed by a 200 ms pause and ReadLines only continues while complete lines are already
 * queued, so the pauses decide how much of a multi-line reply is collected at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BranoZa.Components.EventMail
{
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Mail;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Security.Authentication;
    using System.Security.Cryptography;

    public class SmtpInspector
    {
        /// <summary>
        /// Maps each method to the keyword that is searched for in EHLO lines and sent after AUTH.
        /// </summary>
        private readonly Dictionary<SmtpAuthMethod, string> SmtpAuthMethodIdList;
        private TcpClient tcpClient;
        private StreamReceiveBuffer receiveBuffer;
        /// <summary>
        /// Either the raw network stream or the SslStream over it; every command is written here,
        /// and its ReadTimeout serves as the polling deadline in ReadLine.
        /// </summary>
        private Stream smtpStream;
        private string smtpFrom;
        /// <summary>
        /// Kept from Connect and sent as the EHLO argument.
        /// </summary>
        private string smtpHostName;
        /// <summary>
        /// Set by ExecuteEHLO when any reply line contains AUTH; only then does Inspect attempt
        /// authentication.
        /// </summary>
        private bool smtpAuthNeed;
        /// <summary>
        /// Methods found in the EHLO reply, without duplicates; when none matched, the array is
        /// empty and ExecuteAUTH tries every method instead.
        /// </summary>
        private SmtpAuthMethod[] availableSmtpAuthMethodList;

        private class SmtpAuthComponent
        {
            public string Name { get; set; }
            public Func<ResultCode, string> Function { get; set; }
            public SmtpAuthComponent(string name, Func<ResultCode, string> function)
            {
                this.Name = name;
                this.Function = function;
            }
        }

        /// <summary>
        /// Base64 helper over a chosen text encoding; null or empty input gives an empty string in
        /// both directions.
        /// </summary>
        private class Base64Converter
        {
            public Encoding Encoding { get; set; }
            public Base64Converter(Encoding encoding)
            {
                this.Encoding = encoding;
            }

            public string Encode(string str)
            {
                if (string.IsNullOrEmpty(str)) return string.Empty;
                return Convert.ToBase64String(Encoding.GetBytes(str));
            }

            public string Decode(string str)
            {
                if (string.IsNullOrEmpty(str)) return string.Empty;

                string modifiedString = str;
                if (modifiedString.Length < 36)
                {
                    modifiedString = modifiedString.PadLeft(36);
                }
                var data = Convert.FromBase64String(str);
                return Encoding.GetString(data);
            }

            public static string AsciiEncode(string str)
            {
                var base64Converter = new Base64Converter(Encoding.ASCII);
                return base64Converter.Encode(str);
            }

            public static string AsciiDecode(string str)
            {
                var base64Converter = new Base64Converter(Encoding.ASCII);
                return base64Converter.Decode(str);
            }
        }

        /// <summary>
        /// Turns the stream into a queue of lines: each asynchronous read takes one byte, the bytes
        /// collect in receiveBuffer, and each LF byte closes a line that is decoded as ASCII, with
        /// its CR LF kept, and queued. The read chain starts in the constructor and re-arms itself
        /// in the callback.
        /// </summary>
        private class StreamReceiveBuffer
        {
            private Stream stream;
            private IAsyncResult ir;
            /// <summary>
            /// One-byte buffer reused by every read; the callback starts the next read only after
            /// copying the byte out.
            /// </summary>
            private byte[] readBuffer = new byte[1];
            private List<byte> receiveBuffer = new List<byte>();
            private Queue<string> receiveLineQueue = new Queue<string>();
            public StreamReceiveBuffer(Stream stream)
            {
                this.stream = stream;
                ReceiveStart();
            }

            /// <summary>
            /// True only for complete lines; a partly received line does not count.
            /// </summary>
            public bool DataAvailable
            {
                get 
                {
                    var availabe = false;
                    lock (receiveLineQueue)
                    {
                        availabe = (receiveLineQueue.Count > 0);
                    }
                    return availabe;
                }
            }

            public void ReceiveStart()
            {
                ir = stream.BeginRead(readBuffer, 0, 1, ReceiveCallback, null);
            }

            public void ReceiveEnd()
            {
                stream.EndRead(ir);
            }

            private void ReceiveCallback(IAsyncResult ar)
            {
                int read;
                try
                {
                    // A failed read, or a closed stream that yields 0 bytes, ends the chain and
                    // leaves any partial line in receiveBuffer.
                    read = stream.EndRead(ar);
                }
                catch (Exception)
                {
                    return;
                }
                if (read == 0) return;
                byte b = readBuffer[0];
                lock (receiveBuffer)
                {
                    receiveBuffer.Add(b);
                    // Example: the bytes '2','5','0',' ','O','K',CR,LF queue the single line "250
                    // OK\r\n".
                    if (b == 0x0a)
                    {
                        var line = Encoding.ASCII.GetString(receiveBuffer.ToArray());
                        lock (receiveLineQueue)
                        {
                            receiveLineQueue.Enqueue(line);
                        }
                        receiveBuffer.Clear();
                    }
                }
                // A read error here ends the chain, so later replies time out in ReadLine.
                try
                {
                    stream.BeginRead(readBuffer, 0, 1, ReceiveCallback, null);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Returns at once with null when no complete line is queued; the waiting is done by
            /// SmtpInspector.ReadLine.
            /// </summary>
            public string ReadLine()
            {
                string line = null;
                lock (receiveLineQueue)
                {
                    if (receiveLineQueue.Count > 0)
                    {
                        line = receiveLineQueue.Dequeue();
                    }
                }
                return line;
            }

            public void ClearBuffer()
            {
                lock (receiveBuffer)
                {
                    receiveBuffer.Clear();
                }
                lock (receiveLineQueue)
                {
                    receiveLineQueue.Clear();
                }
            }
        }
        
        /// <summary>
        /// Authentication starts off and the credentials start empty until SetMailSettings or the
        /// properties change them; the default sender goes through the From setter and so gets
        /// angle brackets.
        /// </summary>
        public SmtpInspector()
        {
            UseSmtpAuth = false;
            Username = string.Empty;
            Password = string.Empty;
            From = "BranoZa@mail1.example";
            SmtpAuthMethodIdList = new Dictionary<SmtpAuthMethod, string>();
            SmtpAuthMethodIdList[SmtpAuthMethod.Login] = "LOGIN";
            SmtpAuthMethodIdList[SmtpAuthMethod.Plain] = "PLAIN";
            SmtpAuthMethodIdList[SmtpAuthMethod.CramMD5] = "CRAM-MD5";
        }

        public bool UseSmtpAuth { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The setter strips angle brackets at both ends and adds exactly one pair, so both a and
        /// &lt;a&gt; become &lt;a&gt;; a null value throws in Trim.
        /// </summary>
        public string From
        {
            get
            {
                return smtpFrom;
            }
            set
            {
                var tmp = value;
                tmp = tmp.Trim(new char[] { '<', '>' });
                smtpFrom = string.Format("<{0}>", tmp);
            }
        }

        /// <summary>
        /// Connect returns only OK or CannotConnectSmtpServer; Inspect returns OK, ServiceNotReady,
        /// CommandError, AuthenticationFailed or UnknownError.
        /// </summary>
        public enum ResultCode
        {
            OK = 0,
            UnknownError,
            CannotConnectSmtpServer,
            CommandError,
            ServiceNotReady,
            AuthenticationFailed
        }

        private enum SmtpAuthMethod
        { 
            Login, Plain, CramMD5
        }

        /// <summary>
        /// A connect failure is returned directly and Inspect is not run; otherwise the result of
        /// Inspect is returned.
        /// </summary>
        public static ResultCode InspectMailSettings(MailSettings settings)
        {
            var inspector = new SmtpInspector();
            inspector.SetMailSettings(settings);
            var ret = ResultCode.OK;
            ret = inspector.Connect(settings.SmtpServer, settings.SmtpPort, settings.UseSSL);
            if (ret == ResultCode.OK)
            {
                ret = inspector.Inspect();
            }
            return ret;
        }

        /// <summary>
        /// SenderMailAddress passes through the From setter, so it is bracketed here.
        /// </summary>
        private void SetMailSettings(MailSettings settings)
        {
            this.From = settings.SenderMailAddress;
            this.UseSmtpAuth = settings.UseCertification;
            this.Username = settings.AccountName;
            this.Password = settings.Password;
        }

        /// <summary>
        /// With the level at Off, every DebugPrint call produces no output unless trace
        /// configuration raises the level of the SMTP source.
        /// </summary>
        private TraceSource tracer = new TraceSource("SMTP", SourceLevels.Off);
        private Hashtable certificateErrors = new Hashtable();

        /// <summary>
        /// Opens the TCP connection, wraps it in TLS when asked, sets a 5000 ms read timeout and
        /// starts the line reader, leaving the greeting queued for Inspect; any exception,
        /// including a rejected certificate, yields CannotConnectSmtpServer.
        /// </summary>
        public ResultCode Connect(string hostname, int port, bool useSsl)
        {
            // connect to the SMTP server
            try 
            {
                tcpClient = new TcpClient();
                tcpClient.Connect(hostname, port);
                if (useSsl)
                {
                    var sslStream = new SslStream(tcpClient.GetStream(), false, ValidateServerCertificate, null);
                    // The server certificate is checked against this host name, and a validation
                    // failure raises AuthenticationException.
                    sslStream.AuthenticateAsClient(hostname);
                    smtpStream = sslStream;
                }
                else 
                {
                    smtpStream = tcpClient.GetStream();
                }
                smtpHostName = hostname;
                smtpStream.ReadTimeout = 5000;
                receiveBuffer = new StreamReceiveBuffer(smtpStream);
            }
            catch (AuthenticationException e) 
            {
                DebugPrint("Exception: {0}", e.Message);
                if (e.InnerException != null) 
                {
                    DebugPrint("Inner exception: {0}", e.InnerException.Message);
                }
                DebugPrint ("Authentication failed - closing the connection.");
                tcpClient.Close ();
                return ResultCode.CannotConnectSmtpServer;
            }
            catch (SocketException)
            {
                return ResultCode.CannotConnectSmtpServer;
            }
            catch (Exception)
            {
                return ResultCode.CannotConnectSmtpServer;
            }
            return ResultCode.OK;
        }

        private bool ValidateServerCertificate(
            object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            // Any policy error, such as a name mismatch or an untrusted chain, makes the callback
            // reject the certificate.
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }
            DebugPrint("Certificate error: {0}", sslPolicyErrors);
            // Do not allow this client to communicate with unauthenticated servers.
            return false; 
        }

        /// <summary>
        /// Calling ReadAll before each command drops leftover lines, so the next ReadLine gets the
        /// reply to that command. When EHLO fails, Inspect returns at once without QUIT. A failed
        /// AUTH skips MAIL FROM and becomes the result. When the server advertises no AUTH, MAIL
        /// FROM runs even with UseSmtpAuth set. The QUIT result is ignored. On a reply timeout
        /// ReadLine returns null, ToResponse then throws, and the catch turns that into
        /// UnknownError.
        /// </summary>
        public ResultCode Inspect()
        {
            var result = ResultCode.OK;
            try
            {
                // Gives the server 500 ms to send the whole greeting, since ReadLines stops as
                // soon as no complete line is queued.
                System.Threading.Thread.Sleep(500);
                var serviceReady = true;
                var replies = this.ReadLines();
                foreach (var reply in replies)
                {
                    var response = ToResponse(reply);
                    if (response != SmtpStatusCode.ServiceReady)
                    {
                        this.PrintError(response, "SMTPサービスが使用できない");
                        result = ResultCode.ServiceNotReady;
                        serviceReady = false;
                        break;
                    }
                }
                if (serviceReady)
                {
                    this.ReadAll();
                    result = this.ExecuteEHLO();
                    if (result != ResultCode.OK) return result;
                    var authenticated = true;
                    if (UseSmtpAuth)
                    {
                        this.ReadAll();
                        if (this.smtpAuthNeed)
                        {
                            result = this.ExecuteAUTH();
                            authenticated = (result == ResultCode.OK);
                        }
                    }
                    if (authenticated)
                    {
                        this.ReadAll();
                        result = this.ExecuteMAIL(this.From);
                    }
                }
                this.ReadAll();
                this.ExecuteQUIT();
                this.ReadAll();
            }
            catch (Exception)
            {
                return ResultCode.UnknownError;
            }
            return result;
        }

        /// <summary>
        /// Every reply line must be 250; multi-line replies such as 250-... pass because only the
        /// first three characters are parsed. A line containing AUTH marks authentication as needed
        /// and adds each method keyword found in it, so '250-AUTH LOGIN PLAIN' yields Login and
        /// Plain. Distinct removes repeats when several lines list the same method.
        /// </summary>
        private ResultCode ExecuteEHLO()
        {
            SmtpStatusCode response;
            var method = new List<SmtpAuthMethod>();
            WriteLine("EHLO " + this.smtpHostName);
            var replies = this.ReadLines();
            foreach (var reply in replies)
            {
                response = ToResponse(reply);
                if (response != SmtpStatusCode.Ok)
                {
                    this.PrintError(response, "コマンド：EHLO" + "失敗");
                    return ResultCode.CommandError;
                }
                if (reply.Contains("AUTH"))
                {
                    this.smtpAuthNeed = true;
                    foreach (var authMethod in Enum.GetValues(typeof(SmtpAuthMethod)))
                    {
                        var authMethodStr = this.SmtpAuthMethodIdList[(SmtpAuthMethod)authMethod];
                        if (reply.Contains(authMethodStr))
                        {
                            method.Add((SmtpAuthMethod)authMethod);
                        }
                    }
                }
            }
            this.availableSmtpAuthMethodList = method.Distinct().ToArray();
            return ResultCode.OK;
        }

        private ResultCode ExecuteRSET()
        {
            return this.ExecuteCommand("RSET");
        }

        /// <summary>
        /// With no advertised methods, all three are tried in enum order: Login, Plain, CramMD5.
        /// The per-method overload returns only OK or AuthenticationFailed, so the loop ends after
        /// the first method it tries.
        /// </summary>
        private ResultCode ExecuteAUTH()
        {
            ResultCode result = ResultCode.UnknownError;
            if (this.availableSmtpAuthMethodList.Length == 0)
            {
                var methodList = new List<SmtpAuthMethod>();
                foreach (var method in Enum.GetValues(typeof(SmtpAuthMethod)))
                {
                    methodList.Add((SmtpAuthMethod)method);
                }
                this.availableSmtpAuthMethodList = methodList.ToArray();
            }
            foreach (var method in this.availableSmtpAuthMethodList)
            {
                result = this.ExecuteAUTH(method);
                if (result == ResultCode.OK || result == ResultCode.AuthenticationFailed)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Sends AUTH with the method keyword and answers each 334 challenge with a reply that is
        /// masked in the trace. Any other code ends the loop: 235 or 250 give OK, and every other
        /// code leaves AuthenticationFailed. At most 11 replies are read, because the loop stops
        /// once trial exceeds 10. A LOGIN run is typically 334 for the user name, 334 for the
        /// password, then 235.
        /// </summary>
        private ResultCode ExecuteAUTH(SmtpAuthMethod method)
        {
            ResultCode result = ResultCode.AuthenticationFailed;
            var command = "AUTH " + this.SmtpAuthMethodIdList[method];
            this.WriteLine(command);
            var next = true;
            int trial = 0;
            while (next)
            {
                var reply = ReadLine();
                var response = ToResponse(reply);
                next = false;
                switch ((int)response)
                {
                    case 235:
                    case 250:
                        result = ResultCode.OK;
                        break;
                    case 334:
                        var answer = GenerateReply(method, reply);
                        this.WriteLine(answer, true);
                        next = true;
                        break;
                    case 432:
                    case 454:
                    case 530:
                    case 534:
                    case 535:
                    case 538:
                    case 554:
                        this.PrintError(response, "コマンド：" + command + "：認証エラー");
                        break;
                    case 503:
                        this.PrintError(response, "コマンド：" + command + "：既に認証済み");
                        break;
                    default:
                        this.PrintError(response, "コマンド：" + command + "：未対応レスポンス");
                        break;
                }
                trial++;
                if (trial > 10)
                {
                    next = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Substring(3) drops the reply code and the trim removes the space and the line end, so
        /// "334 xyz\r\n" gives the challenge "xyz"; PLAIN ignores the challenge.
        /// </summary>
        private string GenerateReply(SmtpAuthMethod method, string line)
        {
            string answer;
            var challengeString = line.Substring(3);
            challengeString = challengeString.Trim(new char[] { ' ', '\r', '\n' });
            switch (method)
            {
                case SmtpAuthMethod.Login:
                    answer = GenerateReply_AuthMethod_Login(challengeString);
                    break;
                case SmtpAuthMethod.Plain:
                    answer = GenerateReply_AuthMethod_Plain();
                    break;
                case SmtpAuthMethod.CramMD5:
                    answer = GenerateReply_AuthMethod_CramMD5(challengeString);
                    break;
                default:
                    this.PrintError(SmtpStatusCode.CommandNotImplemented, "未対応認証方式：" + method.ToString());
                    answer = string.Empty;
                    break;
            }
            return answer;
        }

        /// <summary>
        /// The decoded prompt must equal Username: or Password: exactly; any other prompt gets an
        /// empty answer, which encodes to an empty string.
        /// </summary>
        private string GenerateReply_AuthMethod_Login(string challengeString)
        {
            string answer;
            var decodedChallenge = Base64Converter.AsciiDecode(challengeString);
            switch(decodedChallenge)
            {
                case "Username:":
                    answer = this.Username;
                    break;
                case "Password:":
                    answer = this.Password;
                    break;
                default:
                    this.PrintError(SmtpStatusCode.CommandNotImplemented, "未対応チャレンジ文字列：" + decodedChallenge);
                    answer = string.Empty;
                    break;
            }
            answer = Base64Converter.AsciiEncode(answer);
            return answer;
        }

        /// <summary>
        /// Builds the ASCII bytes user NUL user NUL password and Base64-encodes them, with the user
        /// name as both the authorization and the authentication identity.
        /// </summary>
        private string GenerateReply_AuthMethod_Plain()
        {
            List<byte> byteList = new List<byte>();
            byte[] encoded_data;
            encoded_data = Encoding.ASCII.GetBytes(Username);
            byteList.AddRange(encoded_data);
            byteList.Add((byte)0);
            encoded_data = Encoding.ASCII.GetBytes(Username);
            byteList.AddRange(encoded_data);
            byteList.Add((byte)0);
            encoded_data = Encoding.ASCII.GetBytes(Password);
            byteList.AddRange(encoded_data);
            return Convert.ToBase64String(byteList.ToArray());
        }

        /// <summary>
        /// Keys HMAC-MD5 with the password over the decoded challenge and writes the 16-byte digest
        /// as 32 lowercase hex digits; the answer is the Base64 of the user name, one space, then
        /// that digest.
        /// </summary>
        private string GenerateReply_AuthMethod_CramMD5(string challengeString)
        {
            var decodedChallenge = Base64Converter.AsciiDecode(challengeString);
            var key = new HMACMD5(Encoding.ASCII.GetBytes(Password));
            byte[] hashBytes = key.ComputeHash(Encoding.ASCII.GetBytes(decodedChallenge));
            var sb = new StringBuilder();
            for (int n = 0; n < hashBytes.Length; n++)
            {
                sb.Append(hashBytes[n].ToString("x2"));
            }
            return Base64Converter.AsciiEncode(string.Format("{0} {1}", Username, sb.ToString()));
        }

        /// <summary>
        /// Only a 521 reply is reported as CommandError; 250 and every other code return OK.
        /// </summary>
        private ResultCode ExecuteMAIL(string from)
        {
            string command = string.Format("MAIL FROM: {0}", from);
            this.WriteLine(command);
            string reply = ReadLine();

            SmtpStatusCode response = ToResponse(reply);
            switch ((int)response)
            {
                case 250:
                    //スルー
                    break;
                case 521: // このホスとではメールを受信できない
                    this.PrintError(response, "コマンド：" + command + "失敗");
                    return ResultCode.CommandError;
                default:
                    //スルー
                    break;
            }
            return ResultCode.OK;
        }

        /// <summary>
        /// Only 221 counts as success.
        /// </summary>
        private ResultCode ExecuteQUIT()
        {
            string command = "QUIT";
            this.WriteLine(command);
            string reply = ReadLine();
            SmtpStatusCode response = ToResponse(reply);
            if (response == SmtpStatusCode.ServiceClosingTransmissionChannel)
            {
                return ResultCode.OK;
            }
            else
            {
                this.PrintError(response, "コマンド：" + command + "失敗");
                return ResultCode.CommandError;
            }
        }

        /// <summary>
        /// Sends a single command that accepts only a 250 reply.
        /// </summary>
        private ResultCode ExecuteCommand(string command)
        {
            this.WriteLine(command);
            string reply = this.ReadLine();
            SmtpStatusCode response = ToResponse(reply);
            if (response != SmtpStatusCode.Ok)
            {
                this.PrintError(response, "コマンド：" + (command + "失敗"));
                return ResultCode.CommandError;
            }
            return ResultCode.OK;
        }

        private void PrintError(SmtpStatusCode code, string message)
        {
            var output = string.Format("ERROR::{0} {1}", code, message);
            this.DebugPrint(output);
        }

        /// <summary>
        /// Parses the first three characters as the numeric code; a null reply, a line shorter than
        /// three characters or non-numeric text throws, which Inspect turns into UnknownError.
        /// </summary>
        private SmtpStatusCode ToResponse(string reply)
        {
            return (SmtpStatusCode)int.Parse(reply.Substring(0, 3));
        }

        /// <summary>
        /// Polls the queue every 100 ms until a line arrives; once ReadTimeout, which is 5000 ms
        /// after Connect, has passed, it returns null. Each received line is traced without its CR
        /// LF.
        /// </summary>
        private string ReadLine()
        {
            string reply = null;
            var sw = Stopwatch.StartNew();
            do
            {
                reply = this.receiveBuffer.ReadLine();
                if (reply != null)
                {
                    DebugPrint("[S->C]{0}", reply.Replace("\r\n", ""));
                    break;
                }
                System.Threading.Thread.Sleep(100);
            } while (sw.ElapsedMilliseconds <= this.smtpStream.ReadTimeout);
            return reply;
        }

        /// <summary>
        /// Waits for the first line through ReadLine, then keeps taking lines only while complete
        /// lines are already queued. On a timeout the array is empty, and the loops over it in
        /// Inspect and ExecuteEHLO then find no failing line.
        /// </summary>
        private string[] ReadLines()
        {
            var replies = new List<string>();
            do
            {
                string reply = this.ReadLine();
                if (reply != null)
                {
                    replies.Add(reply);
                }
            } while (receiveBuffer.DataAvailable);
            return replies.ToArray();
        }

        /// <summary>
        /// Discards every complete line already queued, without waiting; a partial line stays in
        /// the byte buffer.
        /// </summary>
        private void ReadAll()
        {
            while (true)
            {
                if (this.receiveBuffer.ReadLine() == null) break;
            }
        }

        /// <summary>
        /// Appends CR LF, writes the ASCII bytes, flushes, and pauses 200 ms before the caller
        /// reads; with isSecret set, the trace shows asterisks instead of the text.
        /// </summary>
        private void WriteLine(string message, bool isSecret = false)
        {
            DebugPrint("[S<-C]{0}", isSecret ? "********" : message);
            var safeMessage = message + "\r\n";
            byte[] command = Encoding.ASCII.GetBytes(safeMessage);
            this.smtpStream.Write(command, 0, command.Length);
            this.smtpStream.Flush();
            System.Threading.Thread.Sleep(200);
        }

        private void DebugPrint(string format, params object[] args)
        {
            tracer.TraceInformation(format, args);
        }
    }
}
