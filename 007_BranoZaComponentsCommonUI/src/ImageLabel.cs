/*
 * Draws a label with its image at the top left and its text beside it, in place of the standard
 * label painting; a missing image gets a silver placeholder square. Relayout fits the width to the
 * preferred text width plus the image, and InlineLayoutPanel calls it when the label is added.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class ImageLabel : System.Windows.Forms.Label
    {
        private PointF labelPosition = new PointF();
        private int imageSize;
        private const int PADDING = 2;
        private const int IMAGE_WIDTH = 15;
        public ImageLabel(Image labelImage)
        {
            this.AutoEllipsis = true;
            if (labelImage == null)
            {
                labelImage = new Bitmap(IMAGE_WIDTH, IMAGE_WIDTH);
                Graphics temp = Graphics.FromImage(labelImage);
                // Placeholder: an 11x11 silver square inset 2 pixels inside the 15x15 bitmap.
                temp.FillRectangle(Brushes.Silver, new Rectangle(PADDING, PADDING, IMAGE_WIDTH - (PADDING * 2), IMAGE_WIDTH - (PADDING * 2)));
                temp.Dispose();
            }
            this.Image = labelImage;
            this.imageSize = this.Image.Width;
            this.labelPosition.X = imageSize + PADDING;
            // The text position is fixed once here, so a later Font or Image change does not move
            // the text. With a 15-pixel image and FontHeight 13, X = 17 and Y = (15 - 13) / 2 + 2
            // = 3.
            this.labelPosition.Y = (float)(this.Image.Height - this.FontHeight) / 2 + PADDING;
            this.Width += imageSize+4;
        }

        public void Relayout()
        {
            this.Width = this.PreferredWidth + imageSize;
            this.Height = imageSize + 4;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.White);
            if (this.Image != null)
            {
                e.Graphics.DrawImage(Image, PADDING, PADDING);
            }

            SolidBrush drawBrush = new SolidBrush(this.ForeColor);
            e.Graphics.DrawString(this.Text, this.Font, drawBrush, labelPosition);
        }
    }
}
