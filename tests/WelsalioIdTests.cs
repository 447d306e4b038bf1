using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The Welsalio ID jobs of the Tools menu from the program's start against the account service
    /// of the server stand-in, which holds one account with one device.
    /// </summary>
    [Collection("X display")]
    public class WelsalioIdTests : System.IDisposable
    {
        const string Id = "user@example.com", Password = "secret123";
        const string Service = "AccountService.svc";
        readonly ServerRun run = new ServerRun();

        public WelsalioIdTests()
        {
            File.WriteAllText(Path.Combine(run.Data, "Accounts.xml"), "<Accounts><Account Id=\"" + Id + "\" Password=\"" + Password + "\"><Device Model=\"SP-1\" Serial=\"ZA12345\"/></Account></Accounts>");
            run.StartServer();
            run.StartApp();
            // The account service's address comes with the server resource.
            run.PressF5(() => File.Exists(Path.Combine(run.AppData, "ServerResource.xml")));
        }

        public void Dispose() => run.Dispose();

        XElement Account => XElement.Load(Path.Combine(run.Data, "Accounts.xml")).Element("Account");

        /// <summary>Tools, Log In…</summary>
        string OpenLogin()
        {
            run.Menu(125, 0);
            string dialog = ServerRun.Until(() => ServerRun.Windows("^Welsalio ID Login$").FirstOrDefault());
            Thread.Sleep(500);
            return dialog;
        }

        /// <summary>Fills the login dialog and clicks Log In.</summary>
        void LogIn(string password, bool keep = false, string dialog = null)
        {
            dialog = dialog ?? OpenLogin();
            ServerRun.Type(dialog, 250, 30, Id);
            ServerRun.Type(dialog, 250, 59, password);
            if (keep)
                ServerRun.Press("Keep me logged in");
            ServerRun.Press("Log In");
        }

        void LoggedIn() => ServerRun.Until(() => run.Settings().Contains(Id));

        [Fact]
        public void LogInKeepsLoggedInAndNextStartLogsInByItself()
        {
            LogIn(Password, keep: true);
            LoggedIn();
            Assert.Empty(ServerRun.Windows("^Welsalio ID Login$"));

            run.App.Kill();
            run.App.WaitForExit();
            int calls = run.CountRequests(Service);
            run.StartApp();
            ServerRun.Until(() => run.CountRequests(Service) > calls);
            // Change Password is enabled only while logged in.
            Thread.Sleep(1000);
            run.Menu(125, 1);
            Assert.NotNull(ServerRun.Until(() => ServerRun.Windows("^Change Password$").FirstOrDefault()));
        }

        [Fact]
        public void LogInRefusesAnEmptyFieldBeforeSendingAndAWrongPassword()
        {
            string dialog = OpenLogin();
            LogIn("", dialog: dialog);
            ServerRun.Until(() => ServerRun.Windows("^Login Error$").FirstOrDefault());
            Assert.Equal(0, run.CountRequests(Service));
            ServerRun.Press("OK");

            LogIn("wrong123", dialog: dialog);
            ServerRun.Until(() => run.CountRequests(Service) == 1);
            ServerRun.Until(() => ServerRun.Windows("^OK$").FirstOrDefault());
            Assert.NotEmpty(ServerRun.Windows("^Welsalio ID Login$"));
            Assert.DoesNotContain(Id, run.Settings());
        }

        [Fact]
        public void LogOut()
        {
            LogIn(Password);
            LoggedIn();

            run.Menu(125, 0);
            Thread.Sleep(1500);
            Assert.Empty(ServerRun.Windows("^Welsalio ID Login$"));
            // Logged out, the same item logs in again, with the ID filled in (a text box is named by its text).
            run.Menu(125, 0);
            Assert.NotNull(ServerRun.Until(() => ServerRun.Windows("^Welsalio ID Login$").FirstOrDefault()));
            Assert.NotEmpty(ServerRun.Windows("^user@example\\.com$"));
        }

        [Fact]
        public void ChangePasswordRefusesAShortOneAndChangesTheAccounts()
        {
            LogIn(Password);
            LoggedIn();
            run.Menu(125, 1);
            string dialog = ServerRun.Until(() => ServerRun.Windows("^Change Password$").FirstOrDefault());
            Thread.Sleep(500);
            ServerRun.Type(dialog, 250, 54, Password);

            ServerRun.Type(dialog, 250, 80, "short12");
            ServerRun.Type(dialog, 250, 126, "short12");
            ServerRun.Press("Change");
            ServerRun.Until(() => ServerRun.Windows("^OK$").FirstOrDefault());
            Assert.Equal(1, run.CountRequests(Service));
            ServerRun.Press("OK");

            ServerRun.Type(dialog, 250, 80, "newpass123");
            ServerRun.Type(dialog, 250, 126, "newpass123");
            ServerRun.Press("Change");
            ServerRun.Until(() => (string)Account.Attribute("Password") == "newpass123");
        }

        [Fact]
        public void ResetPasswordFromTheLoginDialogPostsToTheServer()
        {
            OpenLogin();
            ServerRun.Press("Forgot your password.");
            string dialog = ServerRun.Until(() => ServerRun.Windows("^Reset Password$").FirstOrDefault());
            Thread.Sleep(500);
            ServerRun.Type(dialog, 250, 98, Id);
            ServerRun.Type(dialog, 250, 127, "SP-1");
            ServerRun.Type(dialog, 250, 156, "ZA12345");
            ServerRun.Press("Send Request");

            ServerRun.Until(() => Account.Attribute("ResetRequested") != null);
            // The answer is shown over the dialog, which stays until it is confirmed.
            ServerRun.Until(() => ServerRun.Windows("^OK$").FirstOrDefault());
        }

        [Fact]
        public void CreateAccountOpensTheRegistrationPageUntilAnotherPanelIsChosen()
        {
            run.Menu(125, 2);
            // The registration panel checks the stand-in's page before it navigates there, and stands
            // in place of the first panel (Product Info, with its check box).
            ServerRun.Until(() => run.CountRequests("RegistrationForm.aspx") > 0);
            Thread.Sleep(1500);
            Assert.Empty(ServerRun.Windows("^Registered devices only$"));
            // Choosing another panel ends the registration: asked again, the panel checks the page anew.
            for (int i = 0; i < 3 && ServerRun.Windows("^Registered devices only$").Length == 0; i++, Thread.Sleep(1500))
                ServerRun.Click(run.MainWindow, 80, 56);
            Assert.NotEmpty(ServerRun.Windows("^Registered devices only$"));
            run.Menu(125, 2);
            ServerRun.Until(() => run.CountRequests("RegistrationForm.aspx") > 1);
        }
    }

    /// <summary>The registration page's script calls, made as the page makes them (no browser engine renders it here).</summary>
    public class WelsalioIdRegistrationPageTests
    {
        [Fact]
        public void RegisterSuccessClosesThePanelWithTheNewId()
        {
            var panel = new BranoZa.Components.Common.BrivaVoId.WelsalioIDRegistrationPanel();
            BranoZa.Components.Core.LoginIdRegistrationPanel.ClosedEventArgs closed = null;
            panel.Closed += (sender, e) => closed = e;
            panel.RegisterSuccess("new@example.com");
            Assert.Equal(BranoZa.Components.Core.LoginIdRegistrationPanel.Result.Success, closed.Result);
            Assert.Equal("new@example.com", closed.RegisteredId);
        }
    }
}
