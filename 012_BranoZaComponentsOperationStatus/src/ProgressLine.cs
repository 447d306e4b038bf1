/*
 * Draws a horizontal progress bar from a base strip image and a fill strip image, each tiled once
 * across the bar into cached full-width bitmaps. Progress is clamped to 0 to 100 and turned into a
 * fill width in pixels. Draw paints the whole base bitmap and then scales the full fill bitmap
 * into that width. Changing Width or Height rebuilds both cached bitmaps.
 */
using System;
using System.Linq;
using System.Drawing;
using BranoZa.Components.OperationStatus.Properties;


namespace BranoZa.Components.OperationStatus
{
    internal class ProgressLine : FixedSizeImageItem
    {
        /// <summary>
        /// The cached bitmaps are built right away from the current Width and Height.
        /// </summary>
        public ProgressLine(int x, int y, int width, int height) : base("プログレスバー")
        {
            this.rect = new Rectangle(x, y, width, height);
            this.Create100PercentProgressImage();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the source strips are loaded
        /// before Create100PercentProgressImage uses them.
        /// </summary>
        private Image progressBase = Resources.ProgressBar_Base;
        private Image progressBase100;
        private Image progressProgress = Resources.ProgressBar_Progress;
        private Image progressProgress100;

        private int progress;
        private int progressWidth;

        #region メンバプロパティ
        public int Progress
        {
            get
            {
                return this.progress;
            }
            // Example: 150 clamps to 100 and -5 to 0; with Width 200 and progress 37 the fill is
            // 200 * 37 / 100 = 74 pixels, integer division truncating.
            set
            {
                int newValue = value;
                newValue = Math.Max(0, newValue);
                newValue = Math.Min(newValue, 100);

                if (this.progress != newValue)
                {
                    this.progress = newValue;
                    this.progressWidth = this.Width * this.progress / 100;
                }
            }
        }
        #endregion

        public override void Draw(Graphics g)
        {
            if (this.Visible == false)
            {
                return;
            }

            // The fill is drawn from the bar's origin with the stored pixel width, so progress 0
            // draws it zero pixels wide.
            g.DrawImage(this.progressBase100, this.rect);
            g.DrawImage(this.progressProgress100, this.X, this.Y, this.progressWidth, this.Height);
        }

        #region メンバプロパティ
        public override Image Image
        {
            get
            {
                return base.Image;
            }
            set
            {
                image = value;
            }
        }

        public override Rectangle Rect
        {
            get
            {
                return base.Rect;
            }
            set
            {
                // Position goes to the base directly, while the size goes through the overridden
                // setters, so only an actual size change rebuilds the bitmaps.
                base.X = value.X;
                base.Y = value.Y;
                this.Width = value.Width;
                this.Height = value.Height;
            }
        }

        public override int Width
        {
            get
            {
                return base.Width;
            }
            set
            {
                if (base.Width == value)
                {
                    return;
                }

                base.Width = value;
                this.Create100PercentProgressImage();
            }
        }

        public override int Height
        {
            get
            {
                return base.Height;
            }
            set
            {
                if (base.Height == value)
                {
                    return;
                }

                base.Height = value;
                this.Create100PercentProgressImage();
            }
        }
        #endregion

        #region メンバメソッド
        /// <summary>
        /// Draws the source strip at every x offset from 0 to Width - 1, each copy overlapping the
        /// previous one, so the bitmap is filled across its whole width whatever the strip's own
        /// width.
        /// </summary>
        public void Create100PercentProgressImage()
        {
            // 見栄えを良くする為に、100%の大きさの画像を生成しておく
            this.progressBase100 = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(this.progressBase100);
            for (int i = 0; i < this.Width; i++)
            {
                g.DrawImage(this.progressBase, i, 0);
            }

            this.progressProgress100 = new Bitmap(this.Width, this.Height);
            g = Graphics.FromImage(this.progressProgress100);
            for (int i = 0; i < this.Width; i++)
            {
                g.DrawImage(this.progressProgress, i, 0);
            }
        }
        #endregion
    }
}
