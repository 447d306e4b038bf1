using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// BranoZa互換コントロールパネル
    /// </summary>
    [ComVisible(true)]
    public class ControlPanel : UserControl, ILocalizable
    {
        /// <summary>
        /// アクティブ状態
        /// </summary>
        protected bool active = false;

        /// <summary>
        /// 含まれるコントロールを全て多言語化する
        /// </summary>
        public virtual void Localize()
        {
            // A hidden panel is not invalidated; it repaints with the current texts when it is
            // next shown.
            if (Visible)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// アクティブ状態（本コンポーネント固有の属性）
        /// </summary>
        /// <remarks>・アクティブ状態を表す，本コンポーネント固有の属性
        ///  （基底クラスの他の属性に影響しない）
        ///  ・ワーク領域アクティブ状態の変化に応じてアプリケーションから設定される
        ///  　（特定の操作などで，属性をセットすることがあってもよいが）
        ///  ・アクティブ状態変更で，ターゲットの画面を開くことはアプリケーションの責任
        /// </remarks>
        /// <value>アクティブ状態</value>
        [Browsable(false)]
        public virtual bool Active
        {
            get
            {
                return this.active;
            }
            set
            {
                // Assigning the same value again raises no event, so ActiveChanged fires only on a
                // real true/false transition.
                if (this.active != value)
                {
                    this.active = value;
                    // The field is updated before the event, so handlers reading Active see the
                    // new state.
                    this.OnActiveChanged();
                }
            }
        }

        /// <summary>
        /// アクティブ状態が変わった時に発生するイベント
        /// </summary>
        /// <remarks>イベント</remarks>
        [Browsable(false)]
        public event EventHandler ActiveChanged;

        /// <summary>
        /// アクティブ状態が変わった時に発生するイベントの伝播を行う
        /// サブクラスでこの関数をオーバーロードする場合は、
        /// サブクラスのオーバーロードの処理の最後に必ずこの関数へ伝播しなければならない
        /// </summary>
        protected virtual void OnActiveChanged()
        {
            // Null when nobody subscribed; invoking without the check would throw.
            if (this.ActiveChanged != null)
            {
                this.ActiveChanged(this, EventArgs.Empty);
            }
        }
    }
}
