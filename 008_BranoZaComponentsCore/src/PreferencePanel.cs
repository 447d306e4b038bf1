/*
 * Base class for a preference page. It holds the Setting the page edits, an order, and a default
 * padding and size, and offers Localize and SyncSetting as overridable hooks. Subclasses set their
 * texts in Localize, while the base version only repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 環境設定の子パネルとして表示する機能を提供します。
    /// </summary>
    public class PreferencePanel : UserControl, ILocalizable
    {
        #region Static Fields

        static readonly Padding defaultPadding = new Padding(6);
        /// <summary>
        /// 388 by 204 pixels is the control's default size and, unless a subclass overrides it,
        /// also the RequiredSize the panel reports.
        /// </summary>
        static readonly Size defaultSize = new Size(388, 204);

        #endregion

        #region Fields

        protected Setting setting;
        /// <summary>
        /// Starts at int.MaxValue for subclasses that never assign it; Order exposes it read-only.
        /// </summary>
        protected int order = int.MaxValue;

        #endregion

        #region Constructors

        /// <summary>
        /// <see cref="PreferencePanel"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public PreferencePanel() : base()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// このパネルで使用するテキストをリソースに基づき初期化し、再描画します。
        /// </summary>
        public virtual void Localize()
        {
            // Subclasses that override Localize can call this base version to repaint after
            // changing their texts.
            Invalidate();
        }

        /// <summary>
        /// このパネルを表示している対話ボックスの処理が完了した時に実行される処理を提供します。
        /// </summary>
        public virtual void SyncSetting()
        {
        }

        #endregion

        #region PreferencePane Properties

        /// <summary>
        /// このパネルの並び順を取得します。
        /// </summary>
        public int Order { get { return order; } }

        /// <summary>
        /// このパネルで動作する環境設定を取得または設定します。
        /// </summary>
        public virtual Setting Setting
        {
            get { return setting; }
            set { setting = value; }
        }

        /// <summary>
        /// コントロールで利用するデフォルトの余白プロパティを取得します。
        /// </summary>
        protected override Padding DefaultPadding => defaultPadding;

        /// <summary>
        /// コントロールで利用するデフォルトのサイズを返します。
        /// </summary>
        protected override Size DefaultSize => defaultSize;

        /// <summary>
        /// このパネルが必要とするサイズを取得します。
        /// </summary>
        public virtual Size RequiredSize => DefaultSize;

        #endregion
    }
}
