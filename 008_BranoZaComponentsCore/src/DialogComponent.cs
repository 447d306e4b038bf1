using System.Windows.Forms;

namespace BranoZa.Components.Core {
    /// <summary>
    /// ダイアログコンポーネント
    /// </summary>
    public abstract class DialogComponent : MenuComponent {
        /// <summary>
        /// 派生クラスでオーバーライドされた場合，<see cref="BranoZa.Components.Core.DialogComponent"/> の <see cref="System.Windows.Forms.DialogResult" /> 列挙型のいずれかの値を返す
        /// </summary>
        /// <returns><see cref="System.Windows.Forms.DialogResult" /></returns>
        public abstract DialogResult ShowDialog();

        /// <summary>
        /// 派生クラスでオーバーライドされた場合，<see cref="BranoZa.Components.Core.DialogComponent"/> 使用しているダイアログのインスタンスを返す
        /// </summary>
        public abstract Dialog Dialog { get; }

        /// <summary>
        /// ローカライズを行う。
        /// </summary>
        public override void Localize() {
            // The base localization runs first, then the dialog's.
            base.Localize();
            // Dialog may be null when a subclass has not created its dialog yet; in that case only
            // the base is localized.
            if (this.Dialog != null) {
                this.Dialog.Localize();
            }
        }
    }
}
