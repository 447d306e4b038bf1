/*
 * Owner-draws a list view's column headers with a vertical gradient, a two-tone separator and
 * black text. It fills the header strip to the right of the last column with the same gradient.
 * Each of the three draw handlers turns off default drawing and repaints that filler strip; the
 * column header handler first draws the header itself. All three return without drawing while
 * avoidDuplicateOwnerDraw is set.
 */
namespace BranoZa.Components.CommonUI
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    public class DesignedHeaderListView : ListView
    {
        public DesignedHeaderListView()
        {
            this.setHeaderHeight = true;
            // headerHeight is the font height plus 2 px and sets the height of the filler strip in
            // DrawRemainedSpaceOfHeader.
            this.headerHeight = this.Font.Height + 2;
            this.OwnerDraw = true;

            //ヘッダの描画イベント追加
            this.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(ListView_DrawColumnHeader);
            this.DrawItem += new DrawListViewItemEventHandler(this.DesignedHeaderListView_DrawItem);
            this.DrawSubItem += new DrawListViewSubItemEventHandler(this.DesignedHeaderListView_DrawSubItem);
		}

        /// <summary>
        /// リストビューの上に表示するヘッダ要素を描画する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            if (avoidDuplicateOwnerDraw)
                return;

            e.DrawDefault = false;

            // DrawListViewColumnHeaderで指定されたGraphics, Bounds, Headerを描画する
            this.HeaderDraw(sender, e);

            // ヘッダ領域残余部を描画する
            this.DrawRemainedSpaceOfHeader(sender, e.Graphics);
        }

        /// <summary>
        /// DesignedHeaderListViewの子要素のうちownerdraw要素の描画方法(Background)を上書きする
        /// (本要素ではWindowsコントロールで本Listviewの子要素の描画を抑制している)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesignedHeaderListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (avoidDuplicateOwnerDraw)
                return;

            // The item and subitem handlers paint no item content; they only repaint the header
            // filler strip.
            e.DrawDefault = false;

            // ヘッダ領域残余部を描画する
            this.DrawRemainedSpaceOfHeader(sender, e.Graphics);
        }

        /// <summary>
        /// DesignedHeaderListViewの子要素のうちownerdraw要素の描画方法を上書きする
        /// (本要素ではWindowsコントロールで本Listviewの子要素の描画を抑制している)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesignedHeaderListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            if (avoidDuplicateOwnerDraw)
                return;

            e.DrawDefault = false;

            // ヘッダ領域残余部を描画する
            this.DrawRemainedSpaceOfHeader(sender, e.Graphics);
        }

        private void DrawRemainedSpaceOfHeader(object sender, Graphics gr)
        {
            // The strip starts where the columns end: with columns 100 and 80 px wide it starts at
            // x = 180 and reaches the right edge of the client area.
            int criploc = 0;
            foreach (ColumnHeader col in this.Columns)
                criploc += col.Width;

            //描画に使用する色でBrushを作成
            Color borderStart = Color.FromArgb(244, 247, 251);
            Color borderEnd = Color.FromArgb(224, 232, 243);
            Color lineColor = Color.FromArgb(200, 215, 234);

            Point p = new Point(criploc, 0);
            Rectangle baseRect = new Rectangle(p, new Size(this.ClientRectangle.Width - criploc, this.headerHeight));
            // A LinearGradientBrush cannot be built on a zero-width rectangle, so the strip is
            // widened to 1 px when the columns exactly fill the client width.
            if (baseRect.Width == 0)
                baseRect.Width = 1;

            int lineY = 0;
            int lineHeight = 0;

            Brush gb = new System.Drawing.Drawing2D.LinearGradientBrush(
                baseRect, borderStart, borderEnd,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            //背景を描く
            using (gb)
            {
                gr.FillRectangle(gb, baseRect);
            }

            //区切り線を描く(左側が暗い色、右側が明るい色)
            using (Pen p2 = new Pen(lineColor))
            {
                gr.DrawLine(p2, baseRect.Right - 1, baseRect.Top + lineY, baseRect.Right - 1, baseRect.Top + lineY + lineHeight);
            }
            using (Pen p2 = new Pen(lineColor))
            {
                gr.DrawLine(Pens.White, baseRect.Right, baseRect.Top + lineY, baseRect.Right, baseRect.Top + lineY + lineHeight);
            }
        }

        private void HeaderDraw(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            //Grphicsの取得
            Graphics gr = e.Graphics;
            
            //描画に使用する色でBrushを作成
            Color borderStart = Color.FromArgb(244, 247, 251);
            Color borderEnd = Color.FromArgb(224, 232, 243);
            Color lineColor = Color.FromArgb(200, 215, 234);

            // The text sits 4 px right of and 6 px below the header's corner and uses the system
            // default font, not the control's Font.
            Point loc = e.Bounds.Location;
            Rectangle baseRect = e.Bounds;
            loc.X += 4;
            loc.Y += 6;

            // As in the grid's header, the separator covers the middle 70% of the header height,
            // starting 15% down.
            int lineY = (int)(baseRect.Height * 0.15);
            int lineHeight = (int)(baseRect.Height * 0.7);

            Brush gb = new System.Drawing.Drawing2D.LinearGradientBrush(
                baseRect, borderStart, borderEnd,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            //背景を描く
            using (gb)
            {
                gr.FillRectangle(gb, baseRect);
            }

            //区切り線を描く(左側が暗い色、右側が明るい色)
            using (Pen p2 = new Pen(lineColor))
            {
                gr.DrawLine(p2, baseRect.Right - 1, baseRect.Top + lineY, baseRect.Right - 1, baseRect.Top + lineY + lineHeight);
            }
            using (Pen p2 = new Pen(lineColor))
            {
                gr.DrawLine(Pens.White, baseRect.Right, baseRect.Top + lineY, baseRect.Right, baseRect.Top + lineY + lineHeight);
            }

            //文字列を描く
            gr.DrawString(e.Header.Text, SystemFonts.DefaultFont, new SolidBrush(Color.Black), loc);
        }
    }
}
