/*
 * Menu component that adds an F5 "latest information" item to the File menu and drives the single
 * UpdateLatestInfoManager. The menu click, the F5 key hook and the main form's
 * UpdateLatestInformation delegate all lead to UpdateLatestInformation. When an
 * InstallationComponent exists, that call starts installation work instead, and the update itself
 * runs from the InstallationWorkCompleted handler. The manager asks HasUpdatePermition which
 * registered invokers may run and reports progress to the status panel. On completion the
 * component re-enables the menu and records LastUpdateDateTime; Terminate stops the manager and
 * releases the key hook.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;

namespace BranoZa.Components.Core
{
    /// <summary>最新情報を取得するコンポーネント</summary>
	public class UpdateLatestInfoComponent : MenuComponent {
        /// <summary>このコンポーネントを特に順製しないときの表示順</summary>
		private const int DEFAULT_ORDER = 1100;

        /// <summary>設置メニュー項目</summary>
		private ToolStripItem[] menus = null;

		/// <summary>
		/// Disabled while an update runs and enabled again from the manager's completion handler.
		/// </summary>
		private UpdateLatestInfoMenu updateMenu = null;
		private InstallationComponent installationComponent = null;
		/// <summary>
		/// Written from the completion handler and readable from any thread, so every access goes
		/// through lastUpdateDateTimeLocker.
		/// </summary>
		private DateTime lastUpdateDateTime;
		private object lastUpdateDateTimeLocker;

		/// <summary>最新情報更新メニューのショートカットキーフック</summary>
		public UpdateLatestInfoMenuKeyHook UpdateLatestInfoMenuKeyHook { get; private set; }

		/// <summary>最新情報更新処理の管理者</summary>
		public UpdateLatestInfoManager UpdateLatestInfoManager { get; protected set; }

        /// <summary>コンストラクタ</summary>
		public UpdateLatestInfoComponent() {
			// Display order 1100 among the menu components.
			order = DEFAULT_ORDER;

            // メインメニュー項目設置。--- ---

			// 「最新情報を取得」メニューを生成。
			updateMenu = new UpdateLatestInfoMenu();
			// The key hook below is built from this value, so changing the shortcut here also
			// changes the hooked key.
			updateMenu.ShortcutKeys = Keys.F5;
			updateMenu.Click += new EventHandler(updateMenu_Click);
			menus = new ToolStripItem[] { updateMenu };

            // --- ---

			// 最新情報更新メニュー用のショートカットを押下したときのイベントハンドラを追加。
			this.UpdateLatestInfoMenuKeyHook = new UpdateLatestInfoMenuKeyHook(updateMenu.ShortcutKeys);
			// The key hook takes the same path as the menu click, so the installation-first
			// behaviour applies to both.
			this.UpdateLatestInfoMenuKeyHook.KeyHooked += (s, e) => UpdateLatestInformation();
			this.UpdateLatestInfoMenuKeyHook.Hook();

            // MinValue means "never updated" until the first completed update.
            lastUpdateDateTime = InvalidDateTime;
			lastUpdateDateTimeLocker = new object();

			// The manager allows only one instance, so creating a second component throws
			// InvalidOperationException here.
			this.UpdateLatestInfoManager = new UpdateLatestInfoManager();
			// Subscribed before any UpdateAsync call; the manager copies UpdateCompleted into each
			// new worker when a run starts, so this handler is part of every run.
			this.UpdateLatestInfoManager.UpdateCompleted += new RunWorkerCompletedEventHandler(UpdateLatestInfoManager_UpdateCompleted);
			// 最新情報更新処理実施権限の判定を行うイベントハンドラを設定。
			this.UpdateLatestInfoManager.HasUpdatePermition = new UpdateLatestInfoManager.HasUpdatePermitionHandler(HasUpdatePermition);
		}

		/// <summary>
		/// 起動時の初期化処理を行う
		/// </summary>
		/// <param name="assembly">呼び出しアセンブリ</param>
		/// <param name="owner">アプリケーション全体を俯瞰し、共有で利用できる情報を持つクラス</param>
		public override void Initialize(Assembly assembly, BranoZaContext owner) {
			base.Initialize(assembly, owner);

			// Only an ApplicationForm main form receives the update delegate; any other form type
			// is left without it.
			var applicationForm = owner.MainForm as ApplicationForm;
			if (applicationForm != null) {
				applicationForm.UpdateLatestInformation = new UpdateLatestInformationHandler(UpdateLatestInformation);
			}

			// コンポーネント取得。--- ---
			this.installationComponent = owner.Components.Find<InstallationComponent>();

			// --- ---
			// 「初回インストール作業完了」イベントハンドラを追加。
			// インストール作業を行わない場合は、直接最新情報更新プロセスへ移行する。
			if (this.installationComponent != null) {
				// The update after installation runs from this handler, which is why
				// UpdateLatestInformation returns right after starting installation.
				this.installationComponent.InstallationAssistant.InstallationWorkCompleted += new RunWorkerCompletedEventHandler(InstallationAssistant_InstallationWorkCompleted);
			}

			// ステータスパネル。--- ---
			// 最新情報取得ステータス表示デリゲート設定。
			var statusPanelComponent = owner.Components.Find<StatusPanelComponent>();
			if (statusPanelComponent != null) {
				var statusPanel = statusPanelComponent.Panel as StatusPanel;
				// A cancel in the status panel reaches the manager's CancelUpdate, and the
				// manager's status changes feed the panel's progress display.
				statusPanel.OperationCancelRequest += new OperationCancelRequestHandler(statusPanel_OperationCancelRequest);
				this.UpdateLatestInfoManager.StatusChanged += new EventHandler<ContentStatusChangedEventArgs>(statusPanel.ContentStatusChanged);
			}
		}

		/// <summary>終了時の処理を行う</summary>
		public override void Terminate() {
			base.Terminate();

			// The manager stops first, so running invokers are aborted before the shortcut hook is
			// released.
			this.UpdateLatestInfoManager.Terminate();
			this.UpdateLatestInfoMenuKeyHook.Unhook();
		}

		/// <summary>メニューの所属カテゴリ</summary>
		public override MenuCategory MenuCategory { get { return MenuCategory.File; } }

		/// <summary>このコンポーネントを表すメニュー項目</summary>
		public override ToolStripItem[] MenuItems { get { return this.menus; } }

        /// <summary>最終更新日時</summary>
		public DateTime LastUpdateDateTime {
			get { lock (this.lastUpdateDateTimeLocker) { return this.lastUpdateDateTime; } }
			private set { lock (this.lastUpdateDateTimeLocker) { this.lastUpdateDateTime = value; } }
		}

        /// <summary>更新が無効であることを表す日付</summary>
		public static readonly DateTime InvalidDateTime = DateTime.MinValue;

        /// <summary>最新情報を取得するメニュー項目の実行時に起動されるイベントハンドラ</summary>
        /// <param name="sender">このイベントを実行したオブジェクト</param>
        /// <param name="e">実行イベント引数</param>
		private void updateMenu_Click(object sender, EventArgs e) {
			UpdateLatestInformation();
		}

		private void UpdateLatestInfoManager_UpdateCompleted(object sender, RunWorkerCompletedEventArgs e) {
			// Invoke keeps the menu change on the UI thread, whichever thread raised the
			// completion.
			this.owner.MainForm.Invoke(new Action<bool>(this.SetUpdateMenuState), true);
			// Stamped after every finished run, including cancelled or failed ones, because the
			// event arguments are not checked.
			this.LastUpdateDateTime = DateTime.Now;
		}

		private void statusPanel_OperationCancelRequest() {
			this.UpdateLatestInfoManager.CancelUpdate();
		}

		private void InstallationAssistant_InstallationWorkCompleted(object sender, RunWorkerCompletedEventArgs e) {
			this.UpdateLatestInfoAsync();
		}

		/// <summary>最新情報の取得を行う</summary>
		public void UpdateLatestInformation() {
            // 最新情報を取得する前に、インストール作業を実施する。
            if (this.installationComponent!=null) {
				this.installationComponent.StartInstallationWork();
				return;
			}

			// 最新情報の更新を行う
			UpdateLatestInfoAsync();
		}

		/// <summary>最新情報を非同期で更新実行を開始します。</summary>
		/// <remarks>
		/// 最新情報更新処理を実行していない場合は、処理を開始します。
		/// 処理完了状態（IsBusy=false）を確認し、処理実行を要求してください。
		/// </remarks>
		protected void UpdateLatestInfoAsync() {
			// UpdateAsync returns at once and does nothing if a run is already busy.
			this.UpdateLatestInfoManager.UpdateAsync();

			// Right after RunWorkerAsync the worker reports busy, so the menu is disabled until
			// UpdateCompleted enables it again.
			SetUpdateMenuState(UpdateLatestInfoManager.IsBusy == false);
		}

		private void SetUpdateMenuState(bool enabled) {
			this.updateMenu.Enabled = enabled;
		}

        /// <summary>
        /// 最新情報更新処理の実行には、インスタンスに設定された権限に応じた条件を満たしている必要がある。
        /// HasUpdatePermitionデリゲートでこの権限チェックを行うことができる。権限チェックが必要な場合は、
        /// このメソッドに処理を記述してください。
        /// </summary>
        /// <param name="invoker">情報更新対象</param>
        /// <returns>権限があるときtrue</returns>
        private bool HasUpdatePermition(UpdateLatestInfoManager.IInvokable invoker) {
			// Defaults to false, so PermitType values with no case here, such as
			// NeedCustomerRegistration, are refused.
			bool hasPermition = false;
			switch (invoker.PermitType) {
			case UpdateLatestInfoManager.PermitType.None:
				// 日付チェックのみなのでなにもしません。
				hasPermition = true;
				break;
			case UpdateLatestInfoManager.PermitType.Prohibition:
				// 挙動の見て明示的に最新情報を取得しない設定にする。
				hasPermition = false;
				break;
			case UpdateLatestInfoManager.PermitType.NeedInstallationID:
				// インストールIDの割り当てがない場合は、実行不可になる。
				// InstallationComponentが存在しない場合は、実行不可になる。
				if (this.installationComponent != null) {
					// Allowed only once the installation assistant holds an installation id;
					// without an InstallationComponent the result stays false.
					hasPermition = this.installationComponent.InstallationAssistant.HasInstallationId;
				}
				break;
			}
			return hasPermition;
		}
	}
}
