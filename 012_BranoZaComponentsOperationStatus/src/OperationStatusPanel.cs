/*
 * A status strip that shows the server location, the client PC and the selected device, with a
 * connection animation between each pair, plus a progress panel and login/logout controls. An
 * OperationStatusManager owns the status; the panel subscribes to its events, repaints on change,
 * and during painting reads the manager's busy flag and access states to set both animations.
 * Device-selection events pick an image, which is loaded from disk once per path and cached. Login
 * events, caution and notice messages, and server errors are passed to the panel's thread with
 * Invoke. Server errors are joined into the warning tooltip's text, with content panels listed
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.Core.Status.GlobalMessages;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.OperationStatus.Properties;

namespace BranoZa.Components.OperationStatus
{
	/// <summary>
	/// Summary description for StatusPanel.
	/// </summary>
	public partial class OperationStatusPanel : StatusPanel
	{
		#region Instance variables

		/// <summary>
		/// Filled once in OnLoad from ContenPanelComponents; its order decides which content-panel
		/// errors come first in the tooltip.
		/// </summary>
		private List<ContentPanel> contentPanelOrderList =
			new List<ContentPanel>();

		private OperationStatusManager statusPanelStatusManager;
		private Point drawPositionOffset = new Point(0, 0);

		/// <summary>
		/// Used for the device image's width and height and also as the panel's fixed height
		/// (minimum and maximum) in InitializeComponent.
		/// </summary>
		private const int DEVICE_SIZE = 58;

		#region Drawing object

		private readonly Image clientPCImage
			= Resources.StatusPanel_ClientPC;
		private readonly Image noDeviceImage
			= Resources.StatusPanel_NoDevice;
		private readonly Image generalPrinterImage
			= Resources.StatusPanel_GeneralPrinter;

		private ServerLocationItem serverLocationItem
			= new ServerLocationItem("サーバ場所");

		private ConnectingAnimationWindow serverConnectingAnimation;
		private ConnectingAnimationWindow deviceConnectingAnimation;
		private ProgressPanel progressPanel;

		private FixedSizeImageItem deviceImageItem
			= new FixedSizeImageItem("デバイス");
		private ImageItem clientPCItem = new ImageItem("PC");

		/// <summary>
		/// Keyed by full bitmap path; only images that loaded successfully are stored, and they
		/// stay here for the panel's lifetime.
		/// </summary>
		private Dictionary<string, Image> deviceImageCacheList =
			new Dictionary<string, Image>();

		#endregion

		#region Tooltip to control whether server operation is permitted or not

		/// <summary>
		/// Its parent and attached control are set in OnLoad, once ParentForm and the server
		/// animation's error window are available.
		/// </summary>
		private Controls.WarningToolTipWindow serverWarningToolTip =
			new Controls.WarningToolTipWindow();

		#endregion

		#endregion

		#region Public properties

		public LoginComponent LoginComponent
		{
			get;
			set;
		}
		public InstallationAssistant InstallationAssistant
		{
			get;
			set;
		}
		public UpdateLatestInfoComponent UpdateLatestInfoComponent
		{
			get;
			set;
		}
		public ContentPanelComponent[] ContenPanelComponents
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		public OperationStatusPanel() : base()
		{
			// The manager is created and its events are wired before any child control exists, so
			// any status change it reports can trigger a repaint.
			statusPanelStatusManager = new OperationStatusManager(this);
			statusPanelStatusManager.DeviceImage = noDeviceImage;
			statusPanelStatusManager.ConnectionStateChanged += this.statusPanelStatusManager_ConnectionStateChanged;
			statusPanelStatusManager.ServerConnectionErrorOccurred += this.statusPanelStatusManager_ServerConnectionErrorOccurred;
			statusPanelStatusManager.CurrentStatusChanged += this.statusPanelStatusManager_CurrentStatusChanged;
			serverLocationItem.StatusPanelStatusManager = statusPanelStatusManager;

			InitializeComponent();
			this.DoubleBuffered = true;

			// Sizes the ID label to exactly one line of its font before the Mono adjustment below.
			welsalioIDLabel.Height = welsalioIDLabel.Font.Height;
			// Mono draws a Label's text about three pixels lower than the font's height allows (none
			// at all in a label exactly that high); four pixels more draw it whole, descenders too.
			if (Type.GetType("Mono.Runtime") != null) welsalioIDLabel.Height += 4;

			InitializeUserComponent();

			progressPanel.StopClick += new EventHandler(progressPanel_StopClick);

			// Must come after InitializeUserComponent, because it positions the animation windows
			// and the progress panel that method creates.
			ChangeDrawPosition();

			// A static event, so this panel keeps receiving availability changes; each one makes
			// the manager re-evaluate the connection.
			NetworkChange.NetworkAvailabilityChanged +=
				new NetworkAvailabilityChangedEventHandler(
				NetworkChange_NetworkAvailabilityChanged);
		}

		#endregion

		#region Component initialization related
		private void InitializeUserComponent()
		{
			serverConnectingAnimation = new ConnectingAnimationWindow(this);
			deviceConnectingAnimation = new ConnectingAnimationWindow(this);
			progressPanel = new ProgressPanel();

			progressPanel.OperationStatusManager = statusPanelStatusManager;

			this.Controls.Add(progressPanel);
		}
		/// <summary>
		/// Lays out the items from left to right: server location at offset+14, PC at offset+94,
		/// and a 58×58 device image at offset+180. The two animation windows (x 56 and 142) and the
		/// progress panel (x 248) are placed at fixed x positions that do not include the offset.
		/// </summary>
		private void ChangeDrawPosition()
		{
			int x = drawPositionOffset.X;
			int y = drawPositionOffset.Y;

			serverLocationItem.X = x + 14;
			serverLocationItem.Y = y;

			serverLocationItem.Width = Resources.ServerLocation_General.Width;
			serverLocationItem.Height = Resources.ServerLocation_General.Height;

			serverConnectingAnimation.Location = new Point(56, y);

			clientPCItem.Image = clientPCImage;

			clientPCItem.X = x + 94;
			clientPCItem.Y = y;

			deviceConnectingAnimation.Location = new Point(142, y);

			deviceImageItem.Image = noDeviceImage;

			deviceImageItem.X = x + 180;
			deviceImageItem.Y = y;

			deviceImageItem.Width = DEVICE_SIZE;
			deviceImageItem.Height = DEVICE_SIZE;
			progressPanel.Location = new Point(248, 0);
		}

		/// <summary>
		/// Any exception raised while fetching or applying the texts is caught, so the remaining
		/// texts keep their current values.
		/// </summary>
		public override void Localize()
		{
			serverLocationItem.Localize();

			try
			{
				loginButton.Text
					= ResourceService.GetString("StatusPanel_Login");
				logoutButton.Text =
					ResourceService.GetString("StatusPanel_Logout");
				serverWarningToolTip.Localize();
			}
			catch (Exception)
			{
			}

		}

		public override void ContentStatusChanged(object sender,
			ContentStatusChangedEventArgs e)
		{
			// An id that is not a string reaches the manager as null.
			string contentId = e.ContentId as string;
			statusPanelStatusManager.SetStatus(sender, contentId, e.ContentStatus);
		}

		protected override void OnOperationCancelRequested()
		{
			base.OnOperationCancelRequested();
			// Runs after the base raises the cancel request, and returns the manager to its
			// initial state.
			statusPanelStatusManager.Initialize();
		}

		public void CurrentDeviceInfoChanged(object sender, DeviceContentPanelEventArgs e)
		{
			// A null result (missing firmware info, or a bitmap that is missing or unreadable)
			// falls back to the general printer image; Invalidate lets DrawDevice pick up the new
			// image.
			Image deviceImage = this.GetDeviceImage(e);

			if (deviceImage == null)
			{
				deviceImage = generalPrinterImage;
			}

			this.statusPanelStatusManager.DeviceImage = deviceImage;
			this.Invalidate();
		}

		protected override void OnLoad(EventArgs e)
		{
			// ContenPanelComponents and InstallationAssistant must be set before load, because
			// both are read only here. Before any login event arrives, the controls are shown in
			// the logged-out state with an empty ID.
			serverWarningToolTip.Parent = this.ParentForm;
			serverWarningToolTip.AttachedControl = serverConnectingAnimation.ErrorAnimationWindow;

			if (LoginComponent != null)
			{
				UpdateLoginLogoutVisible(
					new LoginStateChangedEventArgs(false, ""));

				UpdateLoginEnabled();
				LoginComponent.LoginFunction.LoginAvailableChanged += new EventHandler(LoginFunction_LoginAvailableChanged);
				LoginComponent.LoginFunction.LoginStateChanged += new LoginStateChangedEventHandler(LoginManager_LoginStateChanged);
			}
			else
			{
				this.loginButton.Visible = false;
			}
			CreateContentPanelOrderList();
			statusPanelStatusManager.InstallationAssistant = InstallationAssistant;
			statusPanelStatusManager.UpdateConnectionStatus();
		}

		public override void OnClosed(EventArgs e)
		{
			// The manager is terminated before the base raises Closed.
			statusPanelStatusManager.Terminate();
			base.OnClosed(e);
		}
		#endregion

		#region Ondraw events

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			MoveLoginLogoutComponents();
			this.Invalidate();
		}

		/// <summary>
		/// Only the server location, the PC and the device are painted here; the two connection
		/// steps only set the state of their separate animation windows.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			DrawServerLocation(e);
			DrawServerConnection(e);
			DrawPC(e);
			DrawDeviceConnection(e);
			DrawDevice(e);
		}

		private void DrawServerLocation(PaintEventArgs e)
		{
			serverLocationItem.Draw(e.Graphics);
		}

		private void DrawServerConnection(PaintEventArgs e)
		{
			DataTransferringState connectionState;

			// When idle, a connection error (a caution, a notice or a failed server access) is
			// shown as an error on the server link, whose tooltip tells it. Otherwise it shows
			// complete.
			if (statusPanelStatusManager.IsBusy == false)
			{
				if (statusPanelStatusManager.ConnectionState ==
					ConnectionStatus.State.ConnectionError)
				{
					connectionState = DataTransferringState.Error;
				}
				else
				{
					connectionState = DataTransferringState.Complete;
				}
			}
			else
			{
				connectionState =
					statusPanelStatusManager.ServerAccessState;
			}

			serverConnectingAnimation.DataTransferringState = connectionState;


		}

		private void DrawPC(PaintEventArgs e)
		{
			clientPCItem.Draw(e.Graphics);
		}

		/// <summary>
		/// Unlike the server link, the device link shows Complete whenever the manager is idle, so
		/// it never shows an error while idle.
		/// </summary>
		private void DrawDeviceConnection(PaintEventArgs e)
		{
			DataTransferringState connectionState;

			if (statusPanelStatusManager.IsBusy == false)
			{
				connectionState = DataTransferringState.Complete;
			}
			else
			{
				connectionState = statusPanelStatusManager.DeviceAccessState;
			}

			deviceConnectingAnimation.DataTransferringState = connectionState;
		}

		private void DrawDevice(PaintEventArgs e)
		{
			// The image is read from the manager on every paint, so changing the manager's
			// DeviceImage followed by Invalidate is enough to update the picture.
			deviceImageItem.Image = statusPanelStatusManager.DeviceImage;
			deviceImageItem.Draw(e.Graphics);
		}
		#endregion
		#region EventHandlers for listening to events

		private void NetworkChange_NetworkAvailabilityChanged(
			object sender, NetworkAvailabilityEventArgs e)
		{
			statusPanelStatusManager.UpdateConnectionStatus();
		}

		private void LoginFunction_LoginAvailableChanged(object sender, EventArgs e)
		{
			Action initMethod = UpdateLoginEnabled;
			// Invoke runs the update on the panel's thread and waits until it finishes.
			Invoke(initMethod);
		}

		private void progressPanel_StopClick(object sender, EventArgs e)
		{
			OnOperationCancelRequested();
		}
		#endregion

		#region Login/Logout related

		private void LoginManager_LoginStateChanged(object sender,
			LoginStateChangedEventArgs e)
		{
			if (LoginComponent == null)
			{
				return;
			}

			Action<LoginStateChangedEventArgs> updateMethod =
				UpdateLoginLogoutVisible;
			// Skipped after disposal; otherwise the call waits until the visibility update has run
			// on the panel's thread.
			if (!IsDisposed)
			{
				base.Invoke(updateMethod, e);
			}
		}

		private void loginButton_Click(object sender, EventArgs e)
		{
			LoginComponent.Login();
		}

		private void logoutButton_Click(object sender, EventArgs e)
		{
			LoginComponent.Logout();
		}

		private void UpdateLoginEnabled()
		{
			LoginComponent loginComponent = LoginComponent;
		}

		private void UpdateLoginLogoutVisible(LoginStateChangedEventArgs e)
		{
			// When logged in, the ID label and the logout button are shown and the ID text is set;
			// when logged out, the login button is shown and the label text is cleared.
			this.welsalioIDLabel.Visible = e.LoginState;
			if (e.LoginState)
			{
				this.loginButton.Visible = false;
				this.logoutButton.Visible = true;
				this.welsalioIDLabel.Text = e.LoginId;
			}
			else
			{
				this.loginButton.Visible = true;
				this.logoutButton.Visible = false;
				this.welsalioIDLabel.Text = null;
			}
		}

		/// <summary>
		/// Does nothing before the handle exists. Example: Height 58 and button height 22 give Top
		/// 18. Buttons sit 16 px left of Right. The label fills the gap between the progress panel
		/// (+8) and the login button (−6), with a minimum width of 96; with login Left 700 and
		/// progress Right 500, the width is 700−6−508 = 186 and the label's Left is 508.
		/// </summary>
		private void MoveLoginLogoutComponents()
		{
			if (!Created)
			{
				return;
			}
			this.SuspendLayout();

			int y = (this.Height - loginButton.Height) / 2;

			this.loginButton.Top = y;
			this.logoutButton.Top = y;
			this.welsalioIDLabel.Top = (this.Height - this.welsalioIDLabel.Height) / 2;

			this.loginButton.Left = this.Right - 16 - loginButton.Width;
			this.logoutButton.Left = this.Right - 16 - logoutButton.Width;
			int width = this.loginButton.Left - 6 - (this.progressPanel.Right + 8);
			if (width < 96)
			{
				width = 96;
			}
			this.welsalioIDLabel.Left = this.loginButton.Left - 6 - width;
			this.welsalioIDLabel.Width = width;

			this.ResumeLayout(false);
		}
		#endregion

		#region Information display & Password registration related

		/// <summary>
		/// The tooltip text is set synchronously on the panel's thread before the manager receives
		/// the message.
		/// </summary>
		public void SetCautionMessage(string message)
		{
			Action setMessageMethod = delegate()
			{
				this.serverWarningToolTip.SetCautionMessage(message);
			};

			Invoke(setMessageMethod);

			this.statusPanelStatusManager.SetCautionMessage(message);
		}

		/// <summary>
		/// Same order as SetCautionMessage: the tooltip is updated on the panel's thread first,
		/// then the manager.
		/// </summary>
		public void SetNoticeMessage(GlobalMessage globalMessage)
		{
			Action setMessageMethod = delegate()
			{
				this.serverWarningToolTip.SetNoticeMessage(globalMessage);
			};

			Invoke(setMessageMethod);

			this.statusPanelStatusManager.SetNoticeMessage(globalMessage);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private IContainer components;
		private Components.CommonUI.Button loginButton;
		private Components.CommonUI.Button logoutButton;
		private System.Windows.Forms.Label welsalioIDLabel;

		/// <summary>
		/// Designer-style setup; the text and label values set here are placeholders that Localize
		/// and the login updates replace.
		/// </summary>
		private void InitializeComponent()
		{
			this.loginButton = new Components.CommonUI.Button();
			this.logoutButton = new Components.CommonUI.Button();
			this.welsalioIDLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// loginButton
			// 
			this.loginButton.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
			this.loginButton.Location = new System.Drawing.Point(720, 8);
			this.loginButton.Name = "loginButton";
			this.loginButton.Size = new System.Drawing.Size(80, 22);
			this.loginButton.TabIndex = 0;
			this.loginButton.Text = "ログイン";
			this.loginButton.UseVisualStyleBackColor = true;
			this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
			// 
			// logoutButton
			// 
			this.logoutButton.FlatAppearance.BorderColor = System.Drawing.Color.Gray;
			this.logoutButton.Location = new System.Drawing.Point(720, 34);
			this.logoutButton.Name = "logoutButton";
			this.logoutButton.Size = new System.Drawing.Size(80, 22);
			this.logoutButton.TabIndex = 1;
			this.logoutButton.Text = "ログアウト";
			this.logoutButton.UseVisualStyleBackColor = true;
			this.logoutButton.Click += new System.EventHandler(this.logoutButton_Click);
			// 
			// welsalioIDLabel
			// 
			this.welsalioIDLabel.AutoEllipsis = true;
			this.welsalioIDLabel.BackColor = System.Drawing.Color.Transparent;
			this.welsalioIDLabel.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.welsalioIDLabel.Location = new System.Drawing.Point(499, 34);
			this.welsalioIDLabel.Name = "welsalioIDLabel";
			this.welsalioIDLabel.Size = new System.Drawing.Size(215, 20);
			this.welsalioIDLabel.TabIndex = 2;
			this.welsalioIDLabel.Text = "Welsalio ID 12345678901234567890";
			this.welsalioIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// StatusPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = global::BranoZa.Components.OperationStatus.Properties.Resources.StatusPanel_Background;
			this.Controls.Add(this.welsalioIDLabel);
			this.Controls.Add(this.logoutButton);
			this.Controls.Add(this.loginButton);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MaximumSize = new System.Drawing.Size(5000, DEVICE_SIZE);
			this.MinimumSize = new System.Drawing.Size(0, DEVICE_SIZE);
			this.Name = "StatusPanel";
			this.Size = new System.Drawing.Size(830, DEVICE_SIZE);
			this.ResumeLayout(false);

		}

		#endregion

		#region Other methods

		private void CreateContentPanelOrderList()
		{
			if (ContenPanelComponents == null)
			{
				return;
			}
			foreach (ContentPanelComponent cp in ContenPanelComponents)
			{
				// Components whose Panel is not a ContentPanel are skipped, so their errors are
				// listed among the other senders.
				ContentPanel cpn = cp.Panel as ContentPanel;
				if (cpn != null)
				{
					contentPanelOrderList.Add(cpn);
				}

			}
		}

		/// <summary>
		/// Three cases: for a printer, the bitmap is ModelInfo.BitmapFileName in the firmware
		/// file's directory; for a reference module, its own bitmap path is used; with nothing
		/// selected, the no-device image is returned.
		/// </summary>
		private Image GetDeviceImage(DeviceContentPanelEventArgs e)
		{
			string bitmapPath = null;

			if (e.CombinedDeviceInfo != null)
			{
				//
				// A case where printer is selected.
				//

				CombinedDeviceInfo cdi =
					e.CombinedDeviceInfo as CombinedDeviceInfo;

				if (cdi == null ||
					cdi.FirmwareInfo == null)
				{
					return null;
				}

				bitmapPath = Path.GetDirectoryName(cdi.FirmwareInfo.FilePath);

				bitmapPath = Path.Combine(bitmapPath, cdi.ModelInfo.BitmapFileName);
			}
			else if (e.ReferenceDeviceInfo != null)
			{
				//
				// A case where reference module is selected
				//

				bitmapPath = e.ReferenceDeviceInfo.BitmapFilePath;
			}
			else
			{
				//
				// No device is selected
				//
				return noDeviceImage;
			}

			Image image = null;

			string key = bitmapPath;

			// Failed loads are not cached, so a missing file is checked again on every call and
			// returns null, and the caller then substitutes the printer image.
			if (!deviceImageCacheList.TryGetValue(key, out image))
			{
				//
				// Image cache not created as yet
				//
				try
				{
					if (File.Exists(bitmapPath))
					{
						image = Image.FromFile(bitmapPath);
						deviceImageCacheList[key] = image;
					}
				}
				catch (Exception ex)
				{
					image = null;
					Trace.WriteLine(ex);
				}
			}

			return image;
		}
		#endregion

		// The manager raises these on its timers' threads; Mono's GDI+ is not safe there, so the
		// repaint is asked for on the panel's thread.
		private void statusPanelStatusManager_ConnectionStateChanged(object sender, EventArgs e)
		{
			this.InvalidateOnPanelThread();
		}

		private void statusPanelStatusManager_CurrentStatusChanged(object sender, EventArgs e)
		{
			this.InvalidateOnPanelThread();
		}

		private void InvalidateOnPanelThread()
		{
			// BeginInvoke queues the repaint without waiting; before the handle exists, the panel
			// is invalidated directly.
			if (this.InvokeRequired && this.IsHandleCreated)
				this.BeginInvoke(new Action(this.Invalidate));
			else
				this.Invalidate();
		}

		/// <summary>
		/// Shows the server connection errors in the warning tooltip,
		/// listing the content panels' errors in display order first,
		/// then the errors of other senders.
		/// </summary>
		private void statusPanelStatusManager_ServerConnectionErrorOccurred(object sender, EventArgs e)
		{
			// Each ordered content panel is seeded with a null message, so panels without an error
			// are skipped when the text is built.
			Dictionary<ContentPanel, string> messageList =
				  new Dictionary<ContentPanel, string>();

			List<String> defaltStatus = new List<string>();
			//
			// Create list of content messages
			//
			foreach (ContentPanel cp in contentPanelOrderList)
			{
				messageList.Add(cp, null);
			}

			foreach (KeyValuePair<Object, AccessStatus> status in statusPanelStatusManager.ServerAccessErrorList)
			{
				string defaultName = status.Value.SenderName;
				bool contentPanelFound = false;

				// An error whose sender is a ContentPanel not in the ordered list is treated like
				// any other sender's error.
				if (status.Key is ContentPanel)
				{
					ContentPanel cp = (ContentPanel)status.Key;

					if (messageList.ContainsKey(cp))
					{
						contentPanelFound = true;

						messageList[cp] = defaultName;
					}
				}

				if (contentPanelFound == false)
				{
					defaltStatus.Add(defaultName);
				}
			}

			string errorMessage = "";

			foreach (string status in messageList.Values)
			{
				if (!string.IsNullOrEmpty(status))
				{
					// Line breaks inside a message become spaces, so each error takes exactly one
					// tooltip line; for example, "A\r\nB" becomes "A B".
					string oneMessage = status.Replace("\r\n", " ");
					errorMessage += oneMessage + "\r\n";
				}
			}

			foreach (string status in defaltStatus)
			{
				if (!string.IsNullOrEmpty(status))
				{
					string oneMessage = status.Replace("\r\n", " ");
					errorMessage += oneMessage + "\r\n";
				}
			}

			// Removes the final line break; when there are no errors, the tooltip receives an
			// empty string.
			errorMessage = errorMessage.TrimEnd('\r', '\n');

			Action setWarningToolTipMessage = delegate()
			{
				this.serverWarningToolTip.SetServerErrorMessage(errorMessage);
			};
			// The tooltip is updated on the panel's thread, because the manager can raise this
			// event from another thread.
			Invoke(setWarningToolTipMessage);
		}
	}
}
