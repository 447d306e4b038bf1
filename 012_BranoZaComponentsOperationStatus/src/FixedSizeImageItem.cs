/*
 * Image item whose size stays as set through Rect, Width or Height, because its Image setter,
 * unlike ImageItem's, does not copy the image's dimensions.
 */
using System.Drawing;

namespace BranoZa.Components.OperationStatus {
    /// <summary>
    /// 固定サイズのイメージアイテム
    /// </summary>
    internal class FixedSizeImageItem : ImageItem {
        /// <summary>
        /// 作成
        /// </summary>
        public FixedSizeImageItem(string name)
            : base(name) {
        }
        /// <summary>
        /// イメージ
        /// </summary>
        public override Image Image {
            get {
                return this.image;
            }
            set {
                if (this.image == value) {
                    return;
                }
                this.image = value;
            }
        }
    }
}
