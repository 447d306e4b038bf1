/*
 * Base panel for the status bar. It tracks whether it is shown and offers hooks for content status
 * changes and closing. Subclasses call OnOperationCancelRequested to notify whoever assigned
 * OperationCancelRequest.
 */
using System.Drawing;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ステータスバーに表示するパネルの機能を提供します。
    /// </summary>
    public class StatusPanel : ControlPanel
    {
        #region Static Fields

        static readonly Size defaultSize = new Size(530, 55);

        #endregion

        #region Events

        /// <summary>
        /// This is a public delegate field rather than an event, so any holder can invoke or
        /// replace it. A plain assignment discards earlier handlers.
        /// </summary>
        public OperationCancelRequestHandler OperationCancelRequest;

        #endregion

        #region Methods

        /// <summary>
        /// 閉じる時に呼び出されます。
        /// </summary>
        /// <param name="e">イベント引数。</param>
        public virtual void OnClosed(System.EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// コントロールの表示状態を記憶します。
        /// </summary>
        /// <param name="e">イベント引数。</param>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // active, inherited from ControlPanel, follows Visible once the base has raised
            // VisibleChanged.
            active = Visible;
        }

        #region StatusPane Properties

        /// <summary>
        /// コントロールで利用するデフォルトのサイズを取得します。
        /// </summary>
        protected override Size DefaultSize => defaultSize;

        public virtual void ContentStatusChanged(object sender, ContentStatusChangedEventArgs e)
        {
        }


        protected virtual void OnOperationCancelRequested()
        {
            // With no handler assigned, the call does nothing.
            OperationCancelRequest?.Invoke();
        }

        #endregion
    }
}
