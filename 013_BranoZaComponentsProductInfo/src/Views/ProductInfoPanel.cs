using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.ProductInfo.Controllers;

namespace BranoZa.Components.ProductInfo.Views
{
	/// <summary>
	/// 製品情報パネル。文書ライブラリのタブごとに DocumentPage を並べ、文書のリンクを
	/// ProductInfoPanelController に渡します。文書ライブラリは最新情報の更新でサーバーから
	/// (新しい時だけ) 取得し、Welsalio フォルダ (Device フォルダの隣) に保存します。
	/// </summary>
	public class ProductInfoPanel : DeviceContentPanel, UpdateLatestInfoManager.IInvokable
	{
		/// <summary>パネルの表示状態: 文書の一覧か、ブラウザに表示した文書か。</summary>
		public enum ViewState
		{
			List,
			Document,
		}

		private const string DocumentLibraryFileName = "DocumentLibrary.xml";

		private readonly TraceSource tracer = new TraceSource("ProductInfoPanel");
		private readonly ProductInfoPanelController controller = new ProductInfoPanelController();
		private readonly List<DocumentPage> pages = new List<DocumentPage>();
		private DocumentLibrary documentLibrary = new DocumentLibrary();

		private readonly CheckBox savedOnlyCheckBox;
		private readonly TabControl tabControl;
		private readonly LinkLabel backLinkLabel;
		private readonly WebBrowser documentBrowser;

		public ProductInfoPanel()
		{
			// The fill controls are added first, so the top-docked label and check box, added
			// later, take their strips before the fill.
			this.tabControl = new TabControl { Dock = DockStyle.Fill };
			this.documentBrowser = new WebBrowser { Dock = DockStyle.Fill, Visible = false };
			this.backLinkLabel = new LinkLabel { Dock = DockStyle.Top, Height = 24, Visible = false };
			this.savedOnlyCheckBox = new CheckBox { Dock = DockStyle.Top, Height = 24 };
			this.backLinkLabel.LinkClicked += (s, e) => this.SetViewState(ViewState.List);
			// Pages built later pick the state up when they are created.
			this.savedOnlyCheckBox.CheckedChanged += (s, e) => this.pages.ForEach(p => p.SavedOnly = this.savedOnlyCheckBox.Checked);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.documentBrowser);
			this.Controls.Add(this.backLinkLabel);
			this.Controls.Add(this.savedOnlyCheckBox);

			// View and DocumentBrowser must be set before Initialize.
			this.controller.View = this;
			this.controller.DocumentBrowser = this.documentBrowser;
			this.controller.Initialize();
			// The controller and the library update marshal onto the handle's thread.
			this.CreateHandle();
		}

		/// <summary>パネルのステータス (未読の新着文書)。コンポーネントと共有します。</summary>
		public ProductInfoPanelStatus ProductInfoPanelStatus { get; set; }

		/// <summary>コンポーネントの設定を保存します。</summary>
		public Action SaveContentPanelSettings { get; set; }

		/// <summary>サーバー リソースを持つインストール アシスタント (最新のサーバー リソースを読むため)。</summary>
		public InstallationAssistant InstallationAssistant { get; set; }

		public DeviceSeriesDirectory DeviceSeriesDirectory { get; set; }

		public ApplicationSeriesDirectory ApplicationSeriesDirectory { get; set; } = new ApplicationSeriesDirectory();

		/// <summary>サーバー上の文書ライブラリの URL。文書の URL はこれを基準にします。</summary>
		public string DocumentLibraryFileUrl
		{
			get { return this.InstallationAssistant.ServerResource.ProductInfo.DocumentLibrary.ServerUrl; }
		}

		/// <summary>保存した文書ライブラリのパス: Welsalio フォルダ、Device フォルダの隣。</summary>
		public string DocumentLibraryFilePath
		{
			get
			{
				// The system-root folder is preferred over the current one. For example,
				// "C:\Data\Device" gives "C:\Data\DocumentLibrary.xml".
				string deviceFolder = this.DeviceSeriesDirectory.DeviceDirectoryPath_SystemRoot ?? this.DeviceSeriesDirectory.DeviceDirectoryPath_Current;
				return Path.Combine(Path.GetDirectoryName(deviceFolder), DocumentLibraryFileName);
			}
		}

		public override ICombinedDeviceInfoList CombinedDeviceInfoList
		{
			get { return base.CombinedDeviceInfoList; }
			set
			{
				base.CombinedDeviceInfoList = value;
				foreach (DocumentPage page in this.pages)
				{
					// Each page rebuilds its documents for the new device list.
					page.CurrentCombinedDeviceInfoList = (CombinedDeviceInfoList)value;
					page.CreateDocuments();
				}
			}
		}

		/// <summary>シリーズの文書を保存するパス。シリーズのフォルダが無ければ作ります。</summary>
		public string FindSeriesAbsolutePath(DocumentLibrary.Series series, string fileName)
		{
			string folder;
			// Device series take their folders from DeviceSeriesDirectory. Any other series is
			// registered under the application folder on every call.
			if (series is DocumentLibrary.DeviceSeries)
			{
				folder = this.DeviceSeriesDirectory.CreateSeriesDirectoryIfNotExists(series);
			}
			else
			{
				ApplicationSeriesDirectory applications = this.ApplicationSeriesDirectory;
				applications.Append(series.SeriesName, Path.Combine(applications.DirectoryPath_SystemRoot ?? applications.DirectoryPath_Current, series.SeriesName));
				folder = applications.FindSeriesDirectory(series.SeriesName);
				Directory.CreateDirectory(folder);
			}
			return Path.Combine(folder, fileName);
		}

		/// <summary>保存してある文書ライブラリを表示します。</summary>
		public void LoadDocumentLibrary()
		{
			// A missing or unreadable file shows an empty library. Failures are only traced.
			DocumentLibrary library = new DocumentLibrary();
			try
			{
				if (File.Exists(this.DocumentLibraryFilePath))
				{
					library.Load(this.DocumentLibraryFilePath);
				}
			}
			catch (Exception e)
			{
				this.tracer.TraceEvent(TraceEventType.Warning, 0, e.ToString());
			}
			// With no translations passed, nothing is marked as new at startup.
			this.ShowDocumentLibrary(library, new DocumentLibrary.Translation[0]);
		}

		public void SetViewState(ViewState state)
		{
			bool document = state == ViewState.Document;
			this.documentBrowser.Visible = document;
			this.backLinkLabel.Visible = document;
			this.tabControl.Visible = !document;
			this.savedOnlyCheckBox.Visible = !document;
		}

		public void UpdateStatus(OperationStatus status, string contentId)
		{
			base.UpdateStatus(status, contentId);
		}

		public override void OperationCancelRequested()
		{
			this.controller.CancelDownloadDocumentAsync();
		}

		public override void Localize()
		{
			this.Text = ResourceService.GetString("ProductInfoPanel_Title");
			this.savedOnlyCheckBox.Text = ResourceService.GetString("ProductInfoPanel_SavedOnly");
			this.backLinkLabel.Text = ResourceService.GetString("ProductInfoPanel_BackToList");
			// Pages and tab pages share indices because they are always added together.
			for (int i = 0; i < this.pages.Count; i++)
			{
				this.pages[i].Localize();
				this.tabControl.TabPages[i].Text = this.pages[i].Title;
			}
			// Only unread documents in the current language count.
			this.HasNewFeatures = this.documentLibrary.HasNewDocument;
			base.Localize();
		}

		/// <summary>
		/// 文書ライブラリを表示します。前の文書ライブラリから新しく届いた訳を、未読の新着として
		/// ステータスに加えます。
		/// </summary>
		private void ShowDocumentLibrary(DocumentLibrary library, IEnumerable<DocumentLibrary.Translation> updates)
		{
			this.documentLibrary = library;
			// Status takes the updates before the pages are rebuilt.
			this.ProductInfoPanelStatus.Apply(library, updates);
			// Hidden while its pages go: Mono otherwise moves the focus onto the emptied tab control.
			bool listShown = this.tabControl.Visible;
			this.tabControl.Visible = false;
			// Pages are copied out first because Clear empties the collection. They are disposed
			// only after removal.
			var oldTabPages = this.tabControl.TabPages.Cast<TabPage>().ToArray();
			this.tabControl.TabPages.Clear();
			this.pages.Clear();
			// The old pages go with their documents' controls, as DocumentPage's rebuild does.
			foreach (TabPage oldTabPage in oldTabPages)
			{
				oldTabPage.Dispose();
			}
			foreach (DocumentLibrary.Tab tab in library.TabList)
			{
				var page = new DocumentPage
				{
					DocumentTab = tab,
					DeviceSeriesDirectory = this.DeviceSeriesDirectory,
					ApplicationSeriesDirectory = this.ApplicationSeriesDirectory,
					CurrentCombinedDeviceInfoList = (CombinedDeviceInfoList)this.CombinedDeviceInfoList,
					Dock = DockStyle.Fill,
				};
				page.LinkClicked += (s, e) => this.controller.ExecuteLinkClick(e);
				var tabPage = new TabPage();
				tabPage.Controls.Add(page);
				this.tabControl.TabPages.Add(tabPage);
				this.pages.Add(page);
				page.SavedOnly = this.savedOnlyCheckBox.Checked;
			}
			this.tabControl.Visible = listShown;
			// Localize runs after the new library is stored, so titles and the new-document flag
			// come from it.
			this.Localize();
			this.SaveContentPanelSettings();
		}

		#region UpdateLatestInfoManager.IInvokable

		public UpdateLatestInfoManager.PermitType PermitType
		{
			get { return UpdateLatestInfoManager.PermitType.None; }
		}

		/// <summary>サーバーの文書ライブラリが新しければ取得して表示します。</summary>
		public void OnUpdateLatestInformation()
		{
			try
			{
				using (var client = new WebClientEx())
				{
					// An unmodified file means nothing is reloaded, and the panel keeps its
					// current library.
					if (!client.DownloadFileIfModified(this.DocumentLibraryFileUrl, this.DocumentLibraryFilePath))
					{
						return;
					}
				}
				DocumentLibrary library = new DocumentLibrary(this.DocumentLibraryFilePath);
				// The new library is compared with the one shown before it is replaced.
				List<DocumentLibrary.Translation> updates = library.GetUpdateTranslationList(library, this.documentLibrary);
				// Invoke blocks until the panel's thread has shown the library. It relies on the
				// handle created in the constructor.
				this.Invoke(new Action(() => this.ShowDocumentLibrary(library, updates)));
			}
			catch (Exception e)
			{
				// Any failure is only traced, and the previous library stays shown.
				this.tracer.TraceEvent(TraceEventType.Warning, 0, e.ToString());
			}
		}

		/// <summary>
		/// Cancelling does not interrupt the download in OnUpdateLatestInformation.
		/// </summary>
		public void OnUpdateLatestInformationCanceling()
		{
		}

		public void OnUpdateLatestInformationCanceled()
		{
		}

		#endregion
	}
}
