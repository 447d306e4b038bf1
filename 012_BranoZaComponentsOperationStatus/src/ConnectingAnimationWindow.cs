/*
 * Shows a data-transfer state as one of four animation windows stacked in a parent control, and
 * attaches a delayed tooltip to the error window. The constructor builds the four windows from
 * image resources and adds them to the parent. The DataTransferringState setter then runs
 * SetState, which hides every window except the chosen one, shows that one and turns its animation
 * on or off. Interval_ms and Location write to all four windows, while their getters read only the
 * BOTH window. The nested ToolTipEx keeps one Context per registered control and shows the tip
 * from a per-control timer that mouse movement starts.
 */
using BranoZa.Components.Core.Status;
using BranoZa.Components.CommonUI;
using BranoZa.Components.OperationStatus.Properties;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace BranoZa.Components.OperationStatus {
    /// <summary>
    /// データ転送中を示すアニメーションのウィンドウ
    /// </summary>
    class ConnectingAnimationWindow {
        /// <summary>アニメーションの処理</summary>
        Dictionary<Direction, AnimatedMonitorWindow> animations;

        /// <summary>転送状態</summary>
        DataTransferringState dataTransferringState;

        /// <summary>エラー用ツールチップ</summary>
        ToolTipEx errorToolTip;

        /// <summary>
        /// Initialize fills the animations dictionary that every property below indexes, so it must
        /// run first; the tooltip is attached to no control until ErrorToolTipCaption is set.
        /// </summary>
        public ConnectingAnimationWindow(Control control) {
            Initialize(control);
            errorToolTip = new ToolTipEx(control);
        }

        /// <summary>
        /// Errorアニメーション用のウィンドウの取得
        /// </summary>
        public Control ErrorAnimationWindow {
            get { return animations[Direction.ERROR]; }
        }

        /// <summary>
        /// エラー時に表示するToolTipのタイトルのゲット、セット
        /// </summary>
        [System.Obsolete]
        public string ErrorToolTipTitle {
            get { return errorToolTip.ToolTipTitle; }
            set { errorToolTip.ToolTipTitle = value; }
        }

        /// <summary>
        /// エラー時に表示するToolTipの本文のゲット、セット
        /// </summary>
        [System.Obsolete]
        public string ErrorToolTipCaption {
            // The field is typed ToolTipEx, so these calls reach the GetToolTip and SetToolTip
            // declared with new below rather than the base ones; the first set also registers the
            // error window for timed display.
            get { return errorToolTip.GetToolTip(animations[Direction.ERROR]); }
            set { errorToolTip.SetToolTip(animations[Direction.ERROR], value); }
        }

        /// <summary>
        /// Frame-changing speed (in ms per frame).
        /// </summary>
        public int Interval_ms {
            // Only the BOTH window is read; it holds the same value as the others because the
            // setter writes one value to all four.
            get { return animations[Direction.BOTH].TimerInterval_ms; }
            set { foreach (var anime in animations.Values) { anime.TimerInterval_ms = value; } }
        }

        /// <summary>
        /// ウィンドウの位置情報を示すゲット、セット
        /// </summary>
        public Point Location {
            // All four windows share one position, so whichever window SetState shows appears in
            // the same place.
            get { return animations[Direction.BOTH].Location; }
            set { foreach (var anime in animations.Values) { anime.Location = value; } }
        }

        /// <summary>
        /// 転送状態
        /// </summary>
        public DataTransferringState DataTransferringState { 
            get { return dataTransferringState; }
            // The backing field is updated only at the end of SetState, after the windows have
            // been switched.
            set { SetState(value); }
        }

        /// <summary>
        /// ウィンドウの作成
        /// </summary>
        /// <param name="control">親となるウィンドウ</param>
        private void Initialize(System.Windows.Forms.Control control) {
            // Frames 01 to 13 in order; the RIGHT window uses this array as it is, and the LEFT
            // window uses it reversed.
            Image[] up_and_down = new Image[]{
                    Resources.ConnectAnime_OneWay_01,
                    Resources.ConnectAnime_OneWay_02,
                    Resources.ConnectAnime_OneWay_03,
                    Resources.ConnectAnime_OneWay_04,
                    Resources.ConnectAnime_OneWay_05,
                    Resources.ConnectAnime_OneWay_06,
                    Resources.ConnectAnime_OneWay_07,
                    Resources.ConnectAnime_OneWay_08,
                    Resources.ConnectAnime_OneWay_09,
                    Resources.ConnectAnime_OneWay_10,
                    Resources.ConnectAnime_OneWay_11,
                    Resources.ConnectAnime_OneWay_12,
                    Resources.ConnectAnime_OneWay_13,
            };
            // The same 13 frames in reverse, from 13 down to 01.
            Image[] up = (from a in up_and_down.Reverse()
                          select a).ToArray();

            // 上下用
            Image[] both_images = new Image[] {
                    Resources.ConnectAnime_OneWay_01,
                    Resources.ConnectAnime_OneWay_02,
                    Resources.ConnectAnime_OneWay_03,
                    Resources.ConnectAnime_OneWay_04,
                    Resources.ConnectAnime_OneWay_05,
                    Resources.ConnectAnime_OneWay_06,
                    Resources.ConnectAnime_OneWay_07,
                    Resources.ConnectAnime_OneWay_08,
                    Resources.ConnectAnime_OneWay_09,
                    Resources.ConnectAnime_OneWay_10,
                    Resources.ConnectAnime_OneWay_11,
                    Resources.ConnectAnime_OneWay_12,
                    Resources.ConnectAnime_OneWay_11,
                    Resources.ConnectAnime_OneWay_10,
                    Resources.ConnectAnime_OneWay_09,
                    Resources.ConnectAnime_OneWay_08,
                    Resources.ConnectAnime_OneWay_07,
                    Resources.ConnectAnime_OneWay_06,
                    Resources.ConnectAnime_OneWay_05,
                    Resources.ConnectAnime_OneWay_04,
                    Resources.ConnectAnime_OneWay_03,
                    Resources.ConnectAnime_OneWay_02,
                    Resources.ConnectAnime_OneWay_01
                };

            // The error window has a single frame.
            Image[] error_images = new Image[] {
                Resources.ConnectAnime_Error,
            };

            animations = new Dictionary<Direction, AnimatedMonitorWindow>();

            // The BOTH sequence runs from 01 up to 12 and back down to 01, which is 23 frames with
            // 12 shown once. At 100 ms per frame it takes 2.3 s, against 1.3 s for the 13-frame
            // one-way sequences.
            animations[Direction.BOTH] = new AnimatedMonitorWindow(both_images);
            animations[Direction.RIGHT] = new AnimatedMonitorWindow(up_and_down);
            animations[Direction.LEFT] = new AnimatedMonitorWindow(up);
            // This loop runs before the ERROR entry is added, so only BOTH, RIGHT and LEFT get
            // frame 13 as their stopped image; the error window gets ErrorImage instead.
            foreach (var a in animations.Values) {
                a.StoppedImage = Resources.ConnectAnime_OneWay_13;
            }
            animations[Direction.ERROR] = new AnimatedMonitorWindow(error_images);
            animations[Direction.ERROR].ErrorImage = Resources.ConnectAnime_Error;

            // This is set only after all four windows exist, because the setter reaches only the
            // windows already in the dictionary.
            Interval_ms = 100;

            // All four windows become children of the parent at once; SetState later decides which
            // one is visible.
            control.Controls.AddRange(animations.Values.ToArray());
        }

        /// <summary>
        /// アニメーションの変更
        /// </summary>
        /// <param name="state">転送状態</param>
        private void SetState(DataTransferringState state) {
            // window stays null unless the switch matches, so state must be one of the five values
            // handled below.
            AnimatedMonitorWindow window = null;
            bool isAnimate = false;

            // 開閉状態に合わせてウィンドウを選択
            switch (state) {
                // NONE and BOTH use the same window and differ only in whether it animates; ERROR
                // also shows its window with animation off.
                case DataTransferringState.NONE:
                    window = animations[Direction.BOTH];
                    isAnimate = false;
                    break;
                case DataTransferringState.BOTH:
                    window = animations[Direction.BOTH];
                    isAnimate = true;
                    break;
                // UP plays the RIGHT window's forward 01-to-13 sequence; DOWN plays the LEFT
                // window's reversed sequence.
                case DataTransferringState.UP:
                    window = animations[Direction.RIGHT];
                    isAnimate = true;
                    break;
                case DataTransferringState.DOWN:
                    window = animations[Direction.LEFT];
                    isAnimate = true;
                    break;
                case DataTransferringState.ERROR:
                    window = animations[Direction.ERROR];
                    isAnimate = false;
                    break;
            }

            // 全部非表示 (but the chosen window: Mono repaints the parent at once when a child is
            // hidden, and this runs in the parent's paint, so hiding the shown one would recurse)
            foreach (var anime in animations.Values) {
                if (anime != window) {
                    anime.Hide();
                }
            }

            // ウィンドウの表示、状態の変更
            window.Visible = true;
            window.Animate = isAnimate;
            dataTransferringState = state;
        }

        /// <summary>
        /// アニメーションの方向
        /// </summary>
        enum Direction {
            /// <summary>
            /// These are the keys of the animations dictionary; SetState reaches RIGHT from UP and
            /// LEFT from DOWN.
            /// </summary>
            BOTH,
            RIGHT,
            LEFT,
            ERROR,
        }

        /// <summary>
        /// 拡張Tooltipクラス
        /// </summary>
        private class ToolTipEx : ToolTip {
            /// <summary>各コントロールに対するTooltipの情報</summary>
            Dictionary<Control, Context> contextList = new Dictionary<Control, Context>();

            /// <summary>
            /// Delays are in milliseconds; InitialDelay is also copied into each control's show
            /// timer when that control is registered.
            /// </summary>
            public ToolTipEx(Control parent) {
                AutoPopDelay = 3000;
                InitialDelay = 1000;
                ReshowDelay = 500;
                ShowAlways = true;
            }

            /// <summary>
            /// Tootipのを登録する
            /// </summary>
            /// <param name="control">Tooltipを登録するコントロール</param>
            /// <param name="caption">Tooltipに表示する文字</param>
            public new void SetToolTip(Control control, string caption) {
                // The base registration is made first, then the local Context is filled;
                // GetToolTip reads the caption from that Context, not from the base.
                base.SetToolTip(control, caption);

                Context context = null;
                // The Context, its timer and the three event handlers are created only when a
                // control is first registered, so a repeat call just updates the caption and never
                // attaches the handlers twice.
                if (!contextList.TryGetValue(control, out context)) {
                    context = new Context(control);
                    // The interval is copied from InitialDelay now (1000 ms from the constructor);
                    // changing InitialDelay later leaves the timers that already exist unchanged.
                    context.ShowTimer.Interval = this.InitialDelay;
                    context.ShowTimer.Tick += new System.EventHandler(ShowTimer_Tick);
                    contextList[control] = context;
                    control.MouseMove += new MouseEventHandler(control_MouseMove);
                    control.MouseLeave += new System.EventHandler(control_MouseLeave);
                    control.Click += new System.EventHandler(control_Click);
                }
                context.Caption = caption;
            }

            /// <summary>
            /// Tooltipのを取得する
            /// </summary>
            /// <param name="control">表示元</param>
            /// <returns>テキスト</returns>
            public new string GetToolTip(Control control) {
                // An unregistered control gives an empty string rather than null.
                var result = "";
                Context context = null;
                if (contextList.TryGetValue(control, out context)) {
                    result = context.Caption;
                }
                return result;
            }

            /// <summary>
            /// ツールチップを表示する
            /// </summary>
            /// <param name="text">テキスト</param>
            /// <param name="control">表示元</param>
            new public void Show(string text, Control control) {
                Context context = null;
                if (contextList.TryGetValue(control, out context)) {
                    // The context is marked visible before the base ToolTip shows the text; an
                    // unregistered control is shown with no bookkeeping.
                    context.Visible = true;
                }
                base.Show(text, control);
            }

            /// <summary>
            /// ツールチップを非表示にする
            /// </summary>
            /// <param name="control">表示元</param>
            new public void Hide(Control control) {
                Context context = null;
                if (contextList.TryGetValue(control, out context)) {
                    // Stopping the pending timer keeps the tip from reappearing after it has been
                    // hidden.
                    context.ShowTimer.Stop();
                    context.Visible = false;
                }
                base.Hide(control);
            }

            /// <summary>
            /// ツールチップを表示するタイマーがOnになるとき
            /// </summary>
            /// <param name="sender">イベント呼び出し元</param>
            /// <param name="e">イベント引数</param>
            private void ShowTimer_Tick(object sender, System.EventArgs e) {
                var timer = (Timer)sender;
                // Stopping the timer first makes it one-shot, so each later show needs a new
                // MouseMove to start it again.
                timer.Stop();
                // Tag holds the Context that owns this timer; the Context constructor sets it.
                var context = (Context)timer.Tag;
                Show(context.Caption, context.Control);
            }

            /// <summary>
            /// カーソルが対象のコントロール内を動くとき
            /// </summary>
            /// <param name="sender">イベント呼び出し元</param>
            /// <param name="e">イベント引数</param>
            private void control_MouseMove(object sender, MouseEventArgs e) {
                var control = (Control)sender;
                // The indexer finds the entry because this handler is attached only in SetToolTip,
                // after the control has been added to contextList.
                var context = contextList[control];

                // The timer starts only when it is idle, so continued movement does not restart
                // the countdown: moves at 0 ms and at 900 ms still show the tip at 1000 ms.
                if (!context.ShowTimer.Enabled) {
                    context.ShowTimer.Start();
                }
            }

            /// <summary>
            /// カーソルが対象のコントロールから外に移動するとき
            /// </summary>
            /// <param name="sender">イベント呼び出し元</param>
            /// <param name="e">イベント引数</param>
            private void control_MouseLeave(object sender, System.EventArgs e) {
                var control = (Control)sender;
                Context context = null;
                if (contextList.TryGetValue(control, out context)) {
                    // Leaving the control only cancels a pending show; a tip already on screen is
                    // not hidden here.
                    context.ShowTimer.Stop();
                }
            }

            /// <summary>
            /// 対象のコントロールがクリックされるとき
            /// </summary>
            /// <param name="sender">イベント呼び出し元</param>
            /// <param name="e">イベント引数</param>
            private void control_Click(object sender, System.EventArgs e) {
                var control = (Control)sender;
                // This calls the Hide declared with new above, which also stops the timer and
                // marks the context hidden.
                Hide(control);
            }

            /// <summary>
            /// 内部情報
            /// </summary>
            private class Context {
                /// <summary>Tooltipを表示する対象のコントロール</summary>
                public Control Control { get; set; }
                /// <summary>テキスト</summary>
                public string Caption { get; set; }
                /// <summary>ToolTipの表示、非表示</summary>
                public bool Visible { get; set; }
                /// <summary>ShowAlways == false 時のタイマー</summary>
                public Timer ShowTimer { get; set; }

                /// <summary>
                /// A new Timer is not enabled until Start is called, so nothing fires before the
                /// first MouseMove.
                /// </summary>
                public Context(Control control) {
                    Control = control;
                    Caption = string.Empty;
                    Visible = false;

                    ShowTimer = new Timer();
                    ShowTimer.Tag = this;
                }
            }
        }
    }
}
