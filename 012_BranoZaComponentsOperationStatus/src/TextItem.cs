/*
 * Draws a text string at the item's location, using a font and a brush that default to DrawItem's
 * shared static objects.
 */
using System.Drawing;

namespace BranoZa.Components.OperationStatus {
    /// <summary>
    /// テキストアイテム
    /// </summary>
    internal class TextItem : DrawItem {
        /// <summary>
        /// テキストのゲット、セット
        /// </summary>
        public string Text {
            get;
            set;
        }

        /// <summary>
        /// テキストのフォントのゲット、セット
        /// </summary>
        public Font Font {
            get;
            set;
        }

        /// <summary>
        /// テキストのブラシのゲット、セット
        /// </summary>
        public Brush Brush {
            get;
            set;
        }

        /// <summary>
        /// 作成
        /// </summary>
        public TextItem(string name)
            : base(name) {
            // These are shared static instances, so every TextItem uses the same objects until its
            // own are assigned.
            Font = DefaultFont;
            Brush = DefaultBrush;
        }

        /// <summary>
        /// Draw item
        /// </summary>
        public override void Draw(Graphics g) {
            if (Visible == false) {
                return;
            }

            // Null or empty text draws nothing; width and height play no part, because drawing is
            // anchored at a point.
            if (string.IsNullOrEmpty(Text) == false) {
                g.DrawString(this.Text, this.Font, this.Brush, this.Position);
            }
        }

        /// <summary>
        /// 表示位置を設定します
        /// </summary>
        public virtual Point Position {
            get {
                return this.rect.Location;
            }
            set {
                // Rectangle is a struct, so it is copied, changed and written back, and the item's
                // size is kept.
                Rectangle r = this.rect;
                r.Location = value;
                this.rect = r;
            }
        }
    }
}
