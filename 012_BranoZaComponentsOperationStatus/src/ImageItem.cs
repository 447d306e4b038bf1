using System.Drawing;

namespace BranoZa.Components.OperationStatus {
    /// <summary>
    /// イメージアイテム
    /// </summary>
    internal class ImageItem : DrawItem {
        /// <summary>
        /// イメージ
        /// </summary>
        protected Image image;

        /// <summary>
        /// 作成
        /// </summary>
        public ImageItem(string name)
            : base(name) {
            this.rect = new Rectangle();
        }

        /// <summary>
        /// Draw item
        /// </summary>
        public override void Draw(Graphics g) {
            if (this.Visible == false) {
                return;
            }
            if (this.image != null) {
                // The image is scaled to fit rect, so an item that sizes to its image draws at the
                // image's natural size.
                g.DrawImage(this.image, this.rect);
            }
        }

        /// <summary>
        /// イメージ
        /// </summary>
        public virtual Image Image {
            get {
                return this.image;
            }
            set {
                // Setting the same reference is ignored and keeps any size set by hand since.
                if (this.image == value) {
                    return;
                }
                this.image = value;
                // Item size follows the new image. Setting null keeps the current size.
                if (value != null) {
                    this.Width = value.Width;
                    this.Height = value.Height;
                }
            }
        }
    }
}
