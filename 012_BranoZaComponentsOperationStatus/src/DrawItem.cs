/*
 * Abstract base for items painted onto a Graphics. It keeps a visibility flag and a rectangle, and
 * each subclass supplies Draw. The position and size setters write into the rect field directly,
 * and the Visible setter passes changes through the virtual Show and Hide.
 */
using System.Drawing;

namespace BranoZa.Components.OperationStatus {
    internal abstract class DrawItem {
        /// <summary>
        /// 表示状態
        /// </summary>
        protected bool visible;

        /// <summary>
        /// アイテムの位置情報と大きさ
        /// </summary>
        protected Rectangle rect;

        /// <summary>
        /// 提供元から依頼された描画コマンドを実行する
        /// </summary>
        public abstract void Draw(Graphics g);

        /// <summary>
        /// 作成
        /// </summary>
        public DrawItem(string name) {
            this.Name = name;
            this.visible = true;
        }

        /// <summary>Default Font</summary>
        protected static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 9);
        /// <summary>Default Brush</summary>
        protected static readonly Brush DefaultBrush = new SolidBrush(Color.FromArgb(51, 51, 51));
        /// <summary>Solid Black Brush</summary>
        protected static readonly Brush SolidBlackBrush = new SolidBrush(Color.Black);


        /// <summary>
        /// Item名
        /// </summary>
        protected virtual string Name {
            get;
            set;
        }

        /// <summary>
        /// 表示状態のゲット、セット
        /// </summary>
        public virtual bool Visible {
            get { return visible; }
            set {
                // Show or Hide runs only when the value actually changes, so overrides of them see
                // real transitions only.
                if (visible != value) {
                    if (value) {
                        Show();
                    } else {
                        Hide();
                    }
                }
            }
        }

        /// <summary>
        /// アイテムの位置情報と大きさのゲット、セット
        /// </summary>
        public virtual Rectangle Rect {
            get {
                return rect;
            }
            set {
                rect = value;
            }
        }

        /// <summary>
        /// アイテムの横位置のゲット、セット
        /// </summary>
        public virtual int X {
            get {
                return rect.X;
            }
            set {
                // rect is a field, so this changes X in place; changing it through the Rect
                // property would change only a copy of the struct.
                rect.X = value;
            }
        }

        /// <summary>
        /// アイテムの縦位置のゲット、セット
        /// </summary>
        public virtual int Y {
            get {
                return rect.Y;
            }
            set {
                rect.Y = value;
            }
        }

        /// <summary>
        /// アイテムの横幅のゲット、セット
        /// </summary>
        public virtual int Width {
            get {
                return rect.Width;
            }
            set {
                rect.Width = value;
            }
        }

        /// <summary>
        /// アイテムの縦幅のゲット、セット
        /// </summary>
        public virtual int Height {
            get {
                return rect.Height;
            }
            set {
                rect.Height = value;
            }
        }

        /// <summary>
        /// 四角枠の描画
        /// </summary>
        /// <param name="g">Graphics</param>
        public virtual void DrawRectangle(Graphics g) {
            Rectangle r = this.Rect;
            // Shrinking the rectangle by one pixel on each side keeps the outline inside the item.
            // A 0,0,100,20 rect becomes 1,1,98,18, and a one-pixel pen then draws across pixels 1
            // to 99 and 1 to 19.
            r.Inflate(-1, -1);
            g.DrawRectangle(new Pen(Color.Black), r);
        }

        /// <summary>
        /// アイテムビューのかゲット、セット
        /// </summary>
        public virtual void Show() {
            // This sets the field directly, so it does not call back into the Visible setter.
            this.visible = true;
        }

        /// <summary>
        /// アイテムビューの非表示のゲット、セット
        /// </summary>
        public virtual void Hide() {
            this.visible = false;
        }
    }
}
