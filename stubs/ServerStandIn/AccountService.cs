// Stands in for the product server's sign-in (Welsalio ID) service, for the accounts kept in
// Accounts.xml of the data folder (<Accounts><Account Id="mail" Password="…"><Device Model="…"
// Serial="…"/></Account></Accounts>):
//   /BranoZaServer/BrivaVoId/AccountService.svc   SOAP 1.1 (BasicHttpBinding): Login and
//       ChangePassword, the operations the client calls.
//   /BranoZaServer/BrivaVoId_Write/ResetPassword.aspx   form post (WelsalioID, MibModelName,
//       SerialNumber): "true" when the account has that device (the request is noted on it).
//   /BranoZaServer/BrivaVoId_Write/RegistrationForm.aspx   the registration page: a form that
//       creates the account and hands its ID to window.external.RegisterSuccess.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace ServerStandIn
{
    internal partial class Program
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Service = "http://BranoZaServer/BrivaVoId";
        private static readonly XNamespace Contract = "http://schemas.datacontract.org/2004/07/BranoZaServer.BrivaVoId";

        static Program()
        {
            handlers["/branozaserver/brivavoid/accountservice.svc"] = AccountService;
            handlers["/branozaserver/brivavoid_write/resetpassword.aspx"] = ResetPassword;
            handlers["/branozaserver/brivavoid_write/registrationform.aspx"] = RegistrationForm;
        }

        private static XElement LoadAccounts()
        {
            string file = DataFile("Accounts.xml");
            return File.Exists(file) ? XElement.Load(file) : new XElement("Accounts");
        }

        private static XElement FindAccount(XElement accounts, string id) =>
            accounts.Elements("Account").FirstOrDefault(a => string.Equals((string)a.Attribute("Id"), id, StringComparison.OrdinalIgnoreCase));

        private static string ReadBody(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                return reader.ReadToEnd();
        }

        /// <summary>The fields of a form post.</summary>
        private static string Field(string body, string name) => body.Split('&').Select(p => p.Split(new[] { '=' }, 2))
            .Where(p => p.Length == 2 && WebUtility.UrlDecode(p[0]) == name).Select(p => WebUtility.UrlDecode(p[1])).FirstOrDefault() ?? "";

        private static void AccountService(HttpListenerContext context)
        {
            XElement operation = XElement.Parse(ReadBody(context)).Element(Soap + "Body").Elements().First();
            string Value(string name) => (string)operation.Descendants().FirstOrDefault(e => e.Name.LocalName == name) ?? "";
            XElement accounts = LoadAccounts();
            XElement account = FindAccount(accounts, Value(operation.Name.LocalName == "Login" ? "BrivaVoId" : "brivaVoId"));
            XElement result;
            switch (operation.Name.LocalName)
            {
                case "Login":
                    bool success = account != null && (string)account.Attribute("Password") == Value("Password");
                    result = new XElement(Service + "LoginResult", new XAttribute(XNamespace.Xmlns + "a", Contract),
                        new XElement(Contract + "ResultCode", success ? "Success" : "IdNotFoundOrIncorrentPassword"));
                    break;
                case "ChangePassword":
                    string code = account == null ? "IdNotFound"
                        : (string)account.Attribute("Password") != Value("currentPassword") ? "IncorrectPassword"
                        : Value("newPassword").Length < 8 ? "InvalidPassword" : "Success";
                    if (code == "Success")
                    {
                        account.SetAttributeValue("Password", Value("newPassword"));
                        accounts.Save(DataFile("Accounts.xml"));
                    }
                    result = new XElement(Service + "ChangePasswordResult", code);
                    break;
                default:
                    context.Response.StatusCode = 500;
                    result = null;
                    break;
            }
            XElement body = result == null
                ? new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", "Unknown operation " + operation.Name.LocalName))
                : new XElement(Service + (operation.Name.LocalName + "Response"), result);
            Write(context, new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", body)).ToString(SaveOptions.DisableFormatting));
        }

        private static void ResetPassword(HttpListenerContext context)
        {
            string body = ReadBody(context);
            XElement accounts = LoadAccounts();
            XElement account = FindAccount(accounts, Field(body, "WelsalioID"));
            bool known = account != null && account.Elements("Device").Any(d => (string)d.Attribute("Model") == Field(body, "MibModelName") && (string)d.Attribute("Serial") == Field(body, "SerialNumber"));
            if (known)
            {
                account.SetAttributeValue("ResetRequested", DateTime.UtcNow.ToString("o"));
                accounts.Save(DataFile("Accounts.xml"));
            }
            Write(context, known ? "true" : "false", "text/plain; charset=utf-8");
        }

        private static void RegistrationForm(HttpListenerContext context)
        {
            string page;
            if (context.Request.HttpMethod == "POST")
            {
                string body = ReadBody(context);
                string id = Field(body, "Id");
                XElement accounts = LoadAccounts();
                if (FindAccount(accounts, id) == null && id.Contains("@") && Field(body, "Password").Length >= 8)
                {
                    accounts.Add(new XElement("Account", new XAttribute("Id", id), new XAttribute("Password", Field(body, "Password"))));
                    accounts.Save(DataFile("Accounts.xml"));
                    page = "<p>Registered.</p><script>window.external.RegisterSuccess(" + System.Web.HttpUtility.JavaScriptStringEncode(id, true) + ");</script>";
                }
                else
                    page = "<p>This ID cannot be registered.</p><p><a href=\"javascript:history.back()\">Back</a></p>";
            }
            else
                page = "<form method=\"post\"><p>Welsalio ID (mail): <input name=\"Id\"></p><p>Password (8 or more): <input name=\"Password\" type=\"password\"></p>"
                    + "<p><input type=\"submit\" value=\"Register\"> <button type=\"button\" onclick=\"window.external.CancelBrowser()\">Cancel</button></p></form>";
            Write(context, "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Welsalio ID</title></head><body>" + page + "</body></html>", "text/html; charset=utf-8");
        }
    }
}
