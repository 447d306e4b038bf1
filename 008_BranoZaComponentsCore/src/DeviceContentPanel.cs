using System.ComponentModel;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// デバイス情報コンテンツパネルコンポーネント
    /// </summary>
    public class DeviceContentPanel : ContentPanel
    {
        /// <summary>
        /// <see cref="BranoZa.Components.Core.ICombinedDeviceInfo"/> インスタンスを格納したオブジェクト
        /// </summary>
        private ICombinedDeviceInfoList combinedDeviceInfoList = null;
        /// <summary>
        /// カレントの<see cref="BranoZa.Components.Core.ICombinedDeviceInfo"/> インスタンスへの参照
        /// </summary>
        private ICombinedDeviceInfo currentCombinedDeviceInfo = null;
        /// <summary>
        /// <see cref="BranoZa.Components.Core.IReferenceDeviceInfoList"/> インスタンスへの参照
        /// </summary>
        private IReferenceDeviceInfoList referenceDeviceInfoList = null;

        /// <summary>
        /// カレントデバイス情報が変わった時に発生するイベント
        /// </summary>
        [Browsable(false)]
        public event DeviceContentPanelEventHandler CurrentDeviceInfoChanged;

        /// <summary>
        /// <see cref="BranoZa.Components.Core.DeviceContentPanel"/> クラスのインスタンスを初期化する
        /// </summary>
        public DeviceContentPanel() : base()
        {
            // Starts with a do-nothing link control so callers can use NeedManagementLinkControl
            // without a null check; Attach on it does nothing until a subclass or caller assigns a
            // real one.
            this.NeedManagementLinkControl = new DummyDataGridViewRowLinkControl();
        }

        /// <summary>
        /// カレントデバイス情報が変わった時に発生するイベントの伝播を行う
        /// もし、サブクラスでこの関数をオーバーロードする場合は、サブクラスのオーバーロード
        /// の処理の最後に必ずこの関数へ伝播しなければならない
        /// </summary>
        /// <param name="e">イベント引数</param>
        protected virtual void OnCurrentDeviceInfoChanged(DeviceContentPanelEventArgs e)
        {
            // With no subscribers the event field is null, so invoking it without this check would
            // throw NullReferenceException.
            if (this.CurrentDeviceInfoChanged != null)
            {
                // Raised synchronously on the caller's thread; handlers run before this method
                // returns.
                this.CurrentDeviceInfoChanged(this, e);
            }
        }

        /// <summary>
        /// デバイスの状況が変化した時に呼ばれる
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        public virtual void DeviceStatusChanged(ICombinedDeviceInfo combinedDeviceInfo)
        {
        }

        /// <summary>
        /// 統合デバイス情報群を設定する
        /// </summary>
        public virtual ICombinedDeviceInfoList CombinedDeviceInfoList
        {
            get
            {
                return this.combinedDeviceInfoList;
            }
            set
            {
                // Stored as given, null included; nothing here raises CurrentDeviceInfoChanged, so
                // subclasses that want notification must call OnCurrentDeviceInfoChanged
                // themselves.
                this.combinedDeviceInfoList = value;
            }
        }

        /// <summary>
        /// カレントに選択している統合デバイス情報を設定する
        /// </summary>
        public virtual ICombinedDeviceInfo CurrentCombinedDeviceInfo
        {
            get
            {
                return this.currentCombinedDeviceInfo;
            }
            set
            {
                // Setting the current item does not fire CurrentDeviceInfoChanged; the same value
                // may be assigned again with no effect beyond the store.
                this.currentCombinedDeviceInfo = value;
            }
        }

        /// <summary>
        /// 参照デバイス情報を設定する
        /// </summary>
        public virtual IReferenceDeviceInfoList ReferenceDeviceInfoList
        {
            get
            {
                return this.referenceDeviceInfoList;
            }
            set
            {
                // No validation or event; null is accepted and returned unchanged by the getter.
                this.referenceDeviceInfoList = value;
            }
        }

        /// <summary>
        /// データグリッドビューの行に貼り付けるリンクを提供するコントロール
        /// </summary>
        [Browsable(false)]
        public virtual IDataGridViewRowLinkControl NeedManagementLinkControl
        {
            get;
            set;
        }
    }

    /// <summary>
    /// <see cref="DeviceContentPanel" /> クラスのイベント引数を提供する
    /// </summary>
    public class DeviceContentPanelEventArgs : System.EventArgs
    {
        /// <summary>
        /// 統合デバイス情報参照
        /// </summary>
        private ICombinedDeviceInfo combinedDeviceInfo;

        /// <summary>
        /// 初期値を設定して <see cref="BranoZa.Components.Core.DeviceContentPanelEventArgs" /> クラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="combinedDeviceInfo">統合デバイス情報</param>
        public DeviceContentPanelEventArgs(ICombinedDeviceInfo combinedDeviceInfo)
        {
            // Built this way, ReferenceDeviceInfo stays null; handlers must check which of the two
            // properties is set.
            this.combinedDeviceInfo = combinedDeviceInfo;
        }

        /// <summary>
        /// 初期値を設定して <see cref="DeviceContentPanelEventArgs" /> クラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="referenceDeviceInfo">参照デバイス情報</param>
        public DeviceContentPanelEventArgs(IReferenceDeviceInfo referenceDeviceInfo)
        {
            // Built this way, CombinedDeviceInfo stays null, so an argument carries only one of
            // the two kinds of device information.
            this.ReferenceDeviceInfo = referenceDeviceInfo;
        }

        /// <summary>
        /// 統合デバイス情報
        /// </summary>
        public ICombinedDeviceInfo CombinedDeviceInfo
        {
            get
            {
                return this.combinedDeviceInfo;
            }
        }

        /// <summary>
        /// 参照デバイス情報
        /// </summary>
        public IReferenceDeviceInfo ReferenceDeviceInfo
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// ダミーデータグリッドビュー行リンクコントロール
    /// </summary>
    class DummyDataGridViewRowLinkControl : IDataGridViewRowLinkControl
    {
        /// <summary>
        /// リンクを貼り付けるターゲット列インデックス
        /// </summary>
        public int TargetColumnIndex
        {
            get;
            set;
        }
        
        /// <summary>
        /// リンクを貼り付ける場所へ配置するオフセット量
        /// </summary>
        public System.Drawing.Size DrawOffset
        {
            get;
            set;
        }

        /// <summary>
        /// <see cref="System.Windows.Forms.DataGridView" /> インスタンスへ接続する
        /// </summary>
        /// <param name="view"><see cref="System.Windows.Forms.DataGridView" /> インスタンス</param>
        public void Attach(System.Windows.Forms.DataGridView view)
        {
            // dummy
        }
    }
}
