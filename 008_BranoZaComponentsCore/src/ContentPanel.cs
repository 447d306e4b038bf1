/*
 * Base panel for content shown in the application window. It gives subclasses hooks for layout,
 * form lifecycle and cancellation, and a way to report status outward. Server and device access
 * states live in two AccessStatus objects that share one LocalizableString built from the panel
 * title, and changing either one raises ContentStatusChanged with that object. HasNewFeatures and
 * HasNotifyIcon raise their own events so a host can show a notice button or menu. Tray icon
 * patterns go to BalloonTip when one is assigned, and ChangeLayout runs on every size change and
 * again on load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using BranoZa.Components.Core.Status;

namespace BranoZa.Components.Core {
	/// <summary>
	/// Exposed to COM; OperationCancelRequested below is the panel's cancel hook, left empty here
	/// for subclasses to override.
	/// </summary>
	[ComVisible(true)]
	public class ContentPanel : ControlPanel, IOperationCancelRequest {
		/// <summary>パネルの大きさを表す初期Size（横530、縦530）。規定の大きさ。</summary>
		private static readonly System.Drawing.Size defaultSize = new System.Drawing.Size(530, 530);
		/// <summary>
		/// Stored and returned as is by the Image property; nothing else in this class reads it.
		/// </summary>
		private Image image = null;
		/// <summary>
		/// Title source shared by both AccessStatus objects; it reads the title through
		/// GetPanelTitle, so overriding that method changes the text both statuses report.
		/// </summary>
		private LocalizableString localizablePanelString;
		/// <summary>
		/// Created once in the constructor and reused; the Update*AccessStatus methods only change
		/// its State before raising it again.
		/// </summary>
		private AccessStatus serverAccessStatus = null;					// サーバ交信状態
		private AccessStatus deviceAccessStatus = null;                 // 機器操作ファイル交信状態


		/// <summary>
		/// Backing field of HasNewFeatures; its change event fires only when this value actually
		/// changes.
		/// </summary>
		private bool hasNewFeatures = false;
		/// <summary>
		/// Backing field of HasNotifyIcon; unlike hasNewFeatures, every assignment raises the
		/// change event.
		/// </summary>
		private bool hasNotifyIcon = false;
		private System.Drawing.Image notifyIcon = null;

		public ContentPanel() {
			// アクセスステータス情報インスタンス生成
			this.localizablePanelString = new LocalizableString(this.GetPanelTitle);
			// Both statuses receive the same LocalizableString instance, so they report the same
			// panel title.
			this.serverAccessStatus = new AccessStatus(AccessStatus.TargetType.Server, this.localizablePanelString);
			this.deviceAccessStatus = new AccessStatus(AccessStatus.TargetType.Device, this.localizablePanelString);

		}

		/// <summary>能動的に新規機能の存在を知らせるための非表示ダイアログ通知ボタン（常に表示すると邪魔）の表示状態が変更されたときに起動します。</summary>
		public event EventHandler HasNewFeaturesChanged;

		/// <summary>能動的にこのクラスのインスタンスに関連付けられている情報を蛍のプラグインアイコンに通知するためのメニュー表示状態が変更されたときに起動します。</summary>
		public event EventHandler HasNotifyIconChanged;

		/// <summary>
		/// Optional; while it is null, the tray icon helpers below do nothing.
		/// </summary>
		public ApplicationBalloonTip BalloonTip {
			get;
			set;
		}

		public Image Image {
			get { return image; }
			set { image = value; }
		}

		/// <summary>パネルサイズが変更されたときにパネルサイズの調整を行います。</summary>
		/// <remarks>ほとんどの場合でOnLoadイベントが起動されないので、こちらで対応。</remarks>
		protected override void OnSizeChanged(EventArgs e) {
			// Base call first, so SizeChanged subscribers run before the subclass relayout.
			base.OnSizeChanged(e);
			this.ChangeLayout();
		}

		#region パネルのイベントハンドラ

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Layout runs before IsLoaded turns true, so code that checks IsLoaded sees a panel
			// already laid out.
			this.ChangeLayout();

			this.IsLoaded = true;
		}

		/// <summary>Formの表示処理後に実行されるデリゲート関数です。</summary>
		/// <param name="e"></param>
		public virtual void OnShown(EventArgs e) {
			// パネルが表示されたときの処理をここに記述して下さい。
		}

		/// <summary>Formの閉じる処理のタイミングで実行されるデリゲート関数です。</summary>
		/// <param name="e"></param>
		public virtual void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// 閉じる処理を中止する場合は e.Cancel に true を指定して下さい。
		}

		/// <summary>Formが閉じられた後に実行されるデリゲート関数です。</summary>
		/// <param name="e"></param>
		public virtual void OnClosed(EventArgs e) {
		}

		#region アクセス要求ステータス派生クラスインスタンスイベント

		/// <summary>
		/// コンテンツのステータスが変更されたときに発生します。
		/// </summary>
		public event ContentStatusChangedEventHandler ContentStatusChanged;

		#endregion

		#endregion

		#region protected method

		/// <summary>
		/// No-op here; subclasses place their controls. It is called on every size change and once
		/// on load, so overrides must tolerate repeated calls.
		/// </summary>
		protected virtual void ChangeLayout() { }

		/// <summary>
		/// Changes the shared server status object and raises it again; listeners receive the same
		/// instance each time, not a new one.
		/// </summary>
		protected virtual void UpdateServerAccessStatus(DataTransferringState state) {
			this.serverAccessStatus.State = state;
			UpdateStatus(serverAccessStatus);
		}
		protected virtual void UpdateDeviceAccessStatus(DataTransferringState state) {
			this.deviceAccessStatus.State = state;
			UpdateStatus(deviceAccessStatus);
		}

		/// <summary>
		/// Routes a target to its specific updater; any TargetType value other than Server or
		/// Device throws NotImplementedException.
		/// </summary>
		protected virtual void UpdateAccessStatus(AccessStatus.TargetType target, DataTransferringState state) {
			switch (target) {
				case AccessStatus.TargetType.Server:
					UpdateServerAccessStatus(state);
					break;
				case AccessStatus.TargetType.Device:
					UpdateDeviceAccessStatus(state);
					break;
				default:
					throw new NotImplementedException("未対応：" + target.ToString());
			}
		}

		protected virtual void UpdateStatus(ContentStatus status) {
			// Passes a null content id for status changes that concern the panel as a whole.
			UpdateStatus(status, null);
		}

		protected virtual void UpdateStatus(ContentStatus status, string contentId) {
			var e = new ContentStatusChangedEventArgs(status, contentId);
			OnContentStatusChanged(this, e);
		}

		/// <summary>
		/// Raises ContentStatusChanged with the given sender; with no subscribers the call does
		/// nothing.
		/// </summary>
		protected void OnContentStatusChanged(object sender, ContentStatusChangedEventArgs e) {
			if (ContentStatusChanged != null) {

				ContentStatusChanged(sender, e);
			}
		}

		/// <summary>操作のキャンセルが要求されたときに呼び出されます。</summary>
		public virtual void OperationCancelRequested() {
			// キャンセル処理を実施する時の処理を記載してください。
		}

		protected virtual string GetPanelTitle() {
			var getTitle = new Func<string>(() => this.Text);
			// Control.Invoke runs the lambda on the UI thread and blocks until it returns, so the
			// title can be read from another thread; the panel's window handle must exist for this
			// to work.
			return (string)this.Invoke(getTitle);
		}

		protected virtual void OnHasNewFeaturesChanged() {
			if (this.HasNewFeaturesChanged != null) {
				this.HasNewFeaturesChanged(this, EventArgs.Empty);
			}
		}

		protected virtual void OnHasNotifyIconChanged() {
			if (this.HasNotifyIconChanged != null) {
				this.HasNotifyIconChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region public virtual property

		/// <summary>このクラスのインスタンスを特定するためのプロパティ。アプリケーショングローバルでも使用するかもしれない。</summary>
		public virtual string PanelName { get { return this.GetType().Name; } }

		/// <summary>
		/// Initial size of a new panel, 530 by 530 pixels, taken from defaultSize.
		/// </summary>
		protected override Size DefaultSize {
			get { return defaultSize; }
		}

		/// <summary>パネルの背景色。</summary>
		[System.ComponentModel.DefaultValue(typeof(Color), "System.Drawing.SystemColors.Window")]
		public override Color BackColor {
			// Overridden only to carry the DefaultValue attribute, which the designer uses to
			// decide whether to serialize or reset the color; behaviour is the base one.
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>能動的に新規機能の存在を知らせるための非表示ダイアログ通知ボタン（常に表示すると邪魔）の表示状態。true:ダイアログ通知ボタン表示。
		/// このプロパティを使用する場合、HasNewFeaturesChangedイベントハンドラによってダイアログ通知ボタン表示処理を実行するデリゲートを登録して下さい。</summary>
		[System.ComponentModel.DefaultValue(false)]
		public virtual bool HasNewFeatures {
			get { return this.hasNewFeatures; }
			set {
				// The early return keeps repeated assignments of the same value from firing
				// HasNewFeaturesChanged.
				if (this.hasNewFeatures == value) return;
				this.hasNewFeatures = value;
				this.OnHasNewFeaturesChanged();
			}
		}

		/// <summary>能動的にこのクラスのインスタンスに関連付けられている情報を蛍のプラグインアイコンに通知するためのメニュー表示状態。
		/// このプロパティを使用する場合、イベントハンドラによってメニュー表示処理を実行するデリゲートを登録して下さい。</summary>
		[System.ComponentModel.DefaultValue(false)]
		public virtual bool HasNotifyIcon {
			get { return this.hasNotifyIcon; }
			set {
				// このプロパティが設定された段階でなんらかの処理を行いたい場合があるので常に実行。
				this.hasNotifyIcon = value;
				this.OnHasNotifyIconChanged();
			}
		}

		/// <summary>プラグインアイコンを右クリックしたときに表示可能なメニューのアイコン。</summary>
		public virtual System.Drawing.Image NotifyIcon {
			get { return this.notifyIcon; }
			set { this.notifyIcon = value; }
		}

		/// <summary>パネルクラスの初期化が済んでいるかどうか</summary>
		public bool IsLoaded { get; private set; }

		#endregion //public virtual

		#region Protected 補助メソッド

		/// <summary>
		/// Passes this panel so BalloonTip receives the requesting panel with the pattern; skipped
		/// silently while BalloonTip is null.
		/// </summary>
		protected virtual void UpdateTrayIconStatus(ApplicationBalloonTip.TrayIconPattern iconPattern) {
			if (BalloonTip != null) {
				BalloonTip.UpdateNotifyIconStatus(this, iconPattern);
			}
		}

		/// <summary>蛍アイコンのパターンを「通常」（情報の取得など、利用者になにか案内する場合）に切り替えます。</summary>
		protected void UpdateTrayIconStatusToNormal() {
			UpdateTrayIconStatus(ApplicationBalloonTip.TrayIconPattern.Normal);
		}

		/// <summary>蛍アイコンのパターンを「未確認」（なにか未対応がある場合）に切り替えます。</summary>
		protected void UpdateTrayIconStatusToError() {
			UpdateTrayIconStatus(ApplicationBalloonTip.TrayIconPattern.Error);
		}
		#endregion
	}
}
