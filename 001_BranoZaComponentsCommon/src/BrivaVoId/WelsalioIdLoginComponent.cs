/*
 * Adds an ID-based login to the host application. It supplies menu items, a manager that performs
 * login, a login dialog and an on-demand registration panel. The constructor builds and links
 * these objects. Initialize must then run before anything reads the menus, settings or owner,
 * because it fills them in from the owner. A registration panel exists only while it is open:
 * showing it creates it, and closing it or switching panels discards it. After the main form is
 * shown, a saved login is retried on a thread-pool thread.
 */
using BranoZa.Common.ServerResources;
using BranoZa.Components.Core;
using System;
using System.Threading;
using System.Windows.Forms;

namespace BranoZa.Components.Common.BrivaVoId
{
	public class WelsalioIdLoginComponent : LoginComponent
	{
		/// <summary>
		/// Copied into the base order field by the constructor.
		/// </summary>
		private const int DEFAULT_ORDER = 2010;

		/// <summary>
		/// Null until Initialize builds the menu for the owner's edition.
		/// </summary>
		private ToolStripItem[] menus;

		private WelsalioIdLoginMenuItem loginMenuItem;

		private CreateAccountMenuItem createAccountMenuItem;

		private ChangePasswordMenuItem changePasswordMenuItem;

		public WelsalioIDManager WelsalioIdManager { get; protected set; }

		public WelsalioIDLoginForm WelsalioIdLoginForm { get; protected set; }

		/// <summary>
		/// Non-null only while a registration panel is open. ShowLoginIdRegistrationPanel sets it
		/// and LoginIdRegistrationPanel_Closed clears it.
		/// </summary>
		public WelsalioIDRegistrationPanel WelsalioIDRegistrationPanel { get; protected set; }

		public WelsalioIdLoginComponent() : base()
		{
			this.order = DEFAULT_ORDER;
			this.loginMenuItem = new WelsalioIdLoginMenuItem();
			this.loginMenuItem.Click += new EventHandler(this.loginMenuItem_Click);
			this.changePasswordMenuItem = new ChangePasswordMenuItem();
			this.changePasswordMenuItem.Click += new EventHandler(this.changePasswordMenuItem_Click);
			this.createAccountMenuItem = new CreateAccountMenuItem();
			this.createAccountMenuItem.Click += new EventHandler(this.createAccountMenuItem_Click);
			// The manager reports progress through UpdateStatus, which forwards it to the status
			// panel.
			this.WelsalioIdManager = new WelsalioIDManager()
			{
				UpdateStatus = new UpdateStatusHandler(this.UpdateStatus)
			};
			this.WelsalioIdLoginForm = new WelsalioIDLoginForm()
			{
				WelsalioIDManager = this.WelsalioIdManager
			};
			this.WelsalioIDRegistrationPanel = null;
			// All three menu items share this one manager as their login function.
			this.loginMenuItem.LoginFunction = this.WelsalioIdManager;
			this.changePasswordMenuItem.LoginFunction = this.WelsalioIdManager;
			this.createAccountMenuItem.LoginFunction = this.WelsalioIdManager;
		}

		public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
		{
			base.Initialize(assembly, owner);
			// Only the EndUser edition offers the create-account menu item.
			if (owner.Edition != BranoZaEdition.EndUser)
			{
				this.menus = new ToolStripItem[] { new ToolStripSeparator(), this.loginMenuItem, this.changePasswordMenuItem };
			}
			else
			{
				this.menus = new ToolStripItem[] { new ToolStripSeparator(), this.loginMenuItem, this.changePasswordMenuItem, this.createAccountMenuItem };
			}
			// The lambda reads owner only when the dialog asks to save, not now.
			this.WelsalioIdLoginForm.RequestSaveSetting = () => this.owner.SaveSetting();
			this.WelsalioIdManager.ServerResource = owner.ServerResource.BrivaVoId;
			this.WelsalioIdManager.AccountServerResource = owner.ServerResource.Account;
			// The owner's login settings must be a WelsalioIdLoginSettings, or this cast throws.
			this.WelsalioIdManager.LoginSettings = (WelsalioIdLoginSettings)owner.ApplicationSettings.LoginSettings;
			ApplicationForm mainForm = owner.MainForm as ApplicationForm;
			if (mainForm != null)
			{
				// Without an ApplicationForm, no panel-change handler is attached, so switching
				// panels does not discard an open registration panel.
				mainForm.CurrentPanelChanged += new EventHandler(this.appForm_CurrentPanelChanged);
			}
			// Auto-login waits until the main window is shown, and it runs again on every Shown
			// event.
			owner.MainForm.Shown += (object s, EventArgs e) => this.ProcessAutoLogin();
		}

		public override ToolStripItem[] MenuItems
		{
			get
			{
				return this.menus;
			}
		}

		public override MenuCategory MenuCategory
		{
			get
			{
				return MenuCategory.Tool;
			}
		}

		public override LoginFunction LoginFunction
		{
			get
			{
				return this.WelsalioIdManager;
			}
		}

		public override LoginDialog LoginDialog
		{
			get
			{
				return this.WelsalioIdLoginForm;
			}
		}

		public override LoginIdRegistrationPanel LoginIdRegistrationPanel
		{
			get
			{
				return this.WelsalioIDRegistrationPanel;
			}
		}

		public override void Login()
		{
			base.ShowDialog();
			// Only the NeedNewAccount result leads on to the registration panel. Every other
			// result ends here.
			if (this.LoginDialogResult == LoginDialog.Result.NeedNewAccount)
			{
				this.ShowLoginIdRegistrationPanel();
			}
		}

		public override void Logout()
		{
			this.LoginFunction.Logout();
		}

		/// <summary>
		/// Reuses an open panel instead of creating a second one. A new panel gets the status
		/// panel, the proxy handler and the language settings from the owner before it is added to
		/// the main form.
		/// </summary>
		public override void ShowLoginIdRegistrationPanel()
		{
			if (this.WelsalioIDRegistrationPanel != null)
			{
				this.WelsalioIDRegistrationPanel.BringToFront();
				return;
			}
			else
			{
				this.WelsalioIDRegistrationPanel = new WelsalioIDRegistrationPanel()
				{
					ServerResource = this.owner.ServerResource.BrivaVoId
				};
				StatusPanel panel = this.owner.Components.Find<StatusPanelComponent>().Panel as StatusPanel;
				this.WelsalioIDRegistrationPanel.ContentStatusChanged += new ContentStatusChangedEventHandler(panel.ContentStatusChanged);
				NetworkSettingsComponent networkSettingsComponent = this.owner.Components.Find<NetworkSettingsComponent>();
				this.WelsalioIDRegistrationPanel.ApplyInternetProxyHandler = new Func<bool>(networkSettingsComponent.ApplyInternetProxy);
				LanguageSettingsComponent languageSettingsComponent = this.owner.Preferences.Find<LanguageSettingsComponent>();
				this.WelsalioIDRegistrationPanel.LanguageSettings = (LanguageSettings)languageSettingsComponent.Setting;
				// The LoginIdRegistrationPanel property returns the panel just created, so this
				// subscribes to that panel.
				this.LoginIdRegistrationPanel.Closed += new LoginIdRegistrationPanel.ClosedEventHandler(this.LoginIdRegistrationPanel_Closed);
				ApplicationForm mainForm = this.owner.MainForm as ApplicationForm;
				mainForm.AddPanel(this.LoginIdRegistrationPanel);
				return;
			}
		}

		/// <summary>
		/// Builds the result from the panel's own RegistrationResult and RegisteredId, or Cancel
		/// with an empty ID if no panel is held, and ignores e. The field is cleared only after the
		/// event is raised, so handlers can still reach the panel.
		/// </summary>
		private void LoginIdRegistrationPanel_Closed(object sender, LoginIdRegistrationPanel.ClosedEventArgs e)
		{
			ApplicationForm mainForm = this.owner.MainForm as ApplicationForm;
			mainForm.RemovePanel(this.LoginIdRegistrationPanel);
			LoginIdRegistrationPanel.ClosedEventArgs closedEventArg = (this.WelsalioIDRegistrationPanel != null ? new LoginIdRegistrationPanel.ClosedEventArgs(this.WelsalioIDRegistrationPanel.RegistrationResult, this.WelsalioIDRegistrationPanel.RegisteredId) : new LoginIdRegistrationPanel.ClosedEventArgs(LoginIdRegistrationPanel.Result.Cancel, ""));
			this.OnLoginIdRegistrationPanelClosed(closedEventArg);
			this.WelsalioIDRegistrationPanel = null;
		}

		/// <summary>
		/// Switching to another panel disposes an open registration panel and then runs the normal
		/// close path, which raises the closed event.
		/// </summary>
		private void appForm_CurrentPanelChanged(object sender, EventArgs e)
		{
			if (this.WelsalioIDRegistrationPanel != null)
			{
				this.WelsalioIDRegistrationPanel.Dispose();
				LoginIdRegistrationPanel.ClosedEventArgs closedEventArg = new LoginIdRegistrationPanel.ClosedEventArgs(LoginIdRegistrationPanel.Result.Cancel, string.Empty);
				this.LoginIdRegistrationPanel_Closed(sender, closedEventArg);
			}
		}

		private void loginMenuItem_Click(object sender, EventArgs e)
		{
			// The same menu item logs in or logs out, depending on the manager's current state.
			if (!this.WelsalioIdManager.LoginState)
			{
				this.Login();
				return;
			}
			else
			{
				this.Logout();
				return;
			}
		}

		private void changePasswordMenuItem_Click(object sender, EventArgs e)
		{
			(new ChangePasswordForm()
			{
				BrivaVoIdManager = this.WelsalioIdManager
			}).ShowDialog(this.owner.MainForm);
		}

		private void createAccountMenuItem_Click(object sender, EventArgs e)
		{
			// Clears the base CurrentOwner before opening the panel from the menu.
			base.CurrentOwner = null;
			this.ShowLoginIdRegistrationPanel();
		}

		/// <summary>
		/// Login is available only when a network is present and an installation ID exists. Without
		/// a network it is false whatever the ID.
		/// </summary>
		private void UpdateLoginAvailable()
		{
			if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
			{
				this.WelsalioIdManager.LoginAvailable = false;
				return;
			}
			else
			{
				bool hasInstallationId = this.owner.InstallationAssistant.HasInstallationId;
				this.WelsalioIdManager.LoginAvailable = hasInstallationId;
				return;
			}
		}

		/// <summary>
		/// If no StatusPanelComponent is registered, the status is dropped without error.
		/// </summary>
		private void UpdateStatus(ContentStatus status)
		{
			ContentStatusChangedEventArgs contentStatusChangedEventArg = new ContentStatusChangedEventArgs(status);
			StatusPanelComponent statusPanelComponent = this.owner.Components.Find<StatusPanelComponent>();
			if (statusPanelComponent != null)
			{
				StatusPanel panel = statusPanelComponent.Panel as StatusPanel;
				panel.ContentStatusChanged(this, contentStatusChangedEventArg);
			}
		}

		/// <summary>
		/// Returns early unless keep-logged-in is set and both the saved ID and password are
		/// non-empty. Otherwise Login runs off the UI thread. Every exception is only traced, so a
		/// failed auto-login never reaches the user.
		/// </summary>
		private void ProcessAutoLogin()
		{
			WelsalioIdLoginSettings loginSettings = this.WelsalioIdManager.LoginSettings;
			if (!loginSettings.IsKeepLoggedIn)
			{
				return;
			}
			if (string.IsNullOrEmpty(loginSettings.Id) || string.IsNullOrEmpty(loginSettings.LoginPassword))
			{
				return;
			}
			else
			{
				ThreadPool.QueueUserWorkItem((object obj) => {
					try
					{
						this.WelsalioIdManager.Login(loginSettings.Id, loginSettings.LoginPassword);
					}
					catch (LoginFunctionException loginFunctionException)
					{
						System.Diagnostics.Trace.WriteLine("ProcessAutoLogin: 自動ログイン実行中に例外が発生しました。");
						System.Diagnostics.Trace.WriteLine(string.Format("ResultCode={0}", loginFunctionException.ResultCode));
						System.Diagnostics.Trace.WriteLine(string.Format("LoginResultCode={0}", loginFunctionException.LoginResultCode));
					}
					catch (Exception exception)
					{
						System.Diagnostics.Trace.WriteLine("ProcessAutoLogin: 自動ログイン実行中に例外が発生しました。");
						System.Diagnostics.Trace.WriteLine(exception);
					}
				});
				return;
			}
		}

		/// <summary>
		/// Saving at once means the next ProcessAutoLogin returns early.
		/// </summary>
		public override void ClearKeepLoggedIn()
		{
			WelsalioIdLoginSettings loginSettings = this.WelsalioIdManager.LoginSettings;
			loginSettings.IsKeepLoggedIn = false;
			this.owner.SaveSetting();
		}
	}
}
