/*
 * Shows devices as rows of a one-column grid, draws each row's nickname as a bitmap made from the
 * row's Tag, and sizes the control's height to the number of rows. Rows added or removed through
 * the Rows collection go to Rows_CollectionChanged, which calls SetSizeByItemCount and then raises
 * ItemCountChanged. ChangeLayout stores headerHeight and itemHeight and sets the size bounds, and
 * SetSizeByItemCount reads those stored values, so ChangeLayout must run before any resize.
 * Nickname bitmaps use white text only when the row is selected and the grid has focus, so
 * selection and focus changes rebuild every row's bitmap. OnCellPainting paints body cells itself,
 * with its own colors for focused and unfocused selection.
 */
using BranoZa.Components.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class DeviceDataGridView : DataGridView
    {
        // In this project, if you use DeviceDataGridView, you must also provide
        // ResizableButton as well.

        // NickNameColumn
        public const int NickNameColumnWidth = 100;

        /// <summary>
        /// Last row count seen, so ItemCountChanged fires only when the count really changes and
        /// not on every collection event.
        /// </summary>
        private int itemCount = 0;
        /// <summary>
        /// Index of the nickname column, read after Columns.Add in InitializeComponent and passed
        /// to Update_NickName.
        /// </summary>
        private int nickNameColumnIndex;
        private DataGridViewImageColumn nickNameColumn;

        /// <summary>
        /// Column header height plus 2, stored by ChangeLayout and used by SetSizeByItemCount; it
        /// keeps its value until ChangeLayout runs again.
        /// </summary>
        private int headerHeight;
        private int itemHeight;

        /// <summary>
        /// Upper bound, in rows, for the control's height; the constructor sets it directly because
        /// DefaultValue only affects designer serialization.
        /// </summary>
        [DefaultValue(6)]
        public int RowMaximum { get; set; }

        /// <summary>
        /// Lower bound, in rows, which may be fractional: 1.5 allows the header plus one and a half
        /// rows even when the grid is empty.
        /// </summary>
        [DefaultValue(1.5f)]
        public float RowMinimum { get; set; }

        /// <summary>
        /// Raised after the control has been resized for a new row count, so handlers see the new
        /// Size.
        /// </summary>
        public event EventHandler ItemCountChanged;

        protected ResizableButton resizableButton = new ResizableButton();

        /// <summary>
        /// Read when nickname bitmaps are built and when column 0 reserves its icon strip.
        /// </summary>
        private bool showImage = true;

        public DeviceDataGridView()
            : base()
        {
            this.InitializeComponent();
            // Both bounds must be set before ChangeLayout, which computes MaximumSize and
            // MinimumSize from them.
            this.RowMaximum = 6;
            this.RowMinimum = 1.5f;
            // Here BorderStyle is still the DataGridView default (FixedSingle), so borderWidth is
            // 0; with a header height of 23 and rows of 22, the height ranges from
            // 25+(int)(22*1.5)=58 to 25+132=157.
            this.ChangeLayout();

            this.BorderStyle = BorderStyle.None;
            // Setting Size triggers OnSizeChanged, which reruns ChangeLayout now that BorderStyle
            // is None, so the maximum loses 2 pixels.
            this.Size = new Size(this.Width, this.MinimumSize.Height);
            resizableButton.ContentControl = this;

            // Row additions and removals drive the automatic height through this handler.
            this.Rows.CollectionChanged += Rows_CollectionChanged;
        }

        private void ChangeLayout()
        {
            // A borderless grid gets 1, which takes 2 pixels off the maximum height; a grid with a
            // border subtracts nothing.
            int borderWidth = this.BorderStyle == BorderStyle.None ? 1 : 0;
            this.headerHeight = this.ColumnHeadersHeight + 2;
            this.itemHeight = this.RowTemplate.Height;

            // 32767 leaves the width effectively unbounded; only the height is limited, to the
            // header plus RowMaximum rows.
            this.MaximumSize = new Size(32767, this.headerHeight + (this.itemHeight * this.RowMaximum) - borderWidth * 2);
            this.MinimumSize = new Size(NickNameColumnWidth, this.headerHeight + (int)(this.itemHeight * this.RowMinimum));
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            //  
            // In this project, we want the nick name column always have a face
            // icon as a prefix, even when a row is selected. 
            //
            // Thus, we need to override the following method, which is automatically
            // called by the system when the row selection has been changed.
            //
            if (this.SelectedRows.Count == 0)
            {
                // Every row, not only the selected one, is rebuilt, because rows that were just
                // deselected need black text again.
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
            else if (this.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
        }

        /// <summary>
        /// Builds the single read-only image column and the header and body styles; with scroll
        /// bars off, visibility of rows depends on SetSizeByItemCount.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();

            this.nickNameColumn = new System.Windows.Forms.DataGridViewImageColumn();

            this.Location = new System.Drawing.Point(17, 33);
            this.Margin = new System.Windows.Forms.Padding(17, 3, 3, 3);
                        
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Control;
            cellStyle.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            cellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            //
            cellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle2.BackColor = System.Drawing.SystemColors.Window;
            cellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            cellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            
            // NickNameColumn
            //
            this.nickNameColumn.HeaderText = "Nick Name";
            this.nickNameColumn.Name = "NickNameColumn";
            this.nickNameColumn.ReadOnly = true;
            this.nickNameColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.nickNameColumn.Resizable = DataGridViewTriState.True;
            this.nickNameColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.nickNameColumn.MinimumWidth = 25;
            this.nickNameColumn.Width = 130;
            //
            this.Columns.Add(this.nickNameColumn);
            this.nickNameColumnIndex = this.nickNameColumn.Index;
            //

            this.DefaultCellStyle = cellStyle2;
            this.ColumnHeadersDefaultCellStyle = cellStyle;
            this.ReadOnly = true;
            this.MultiSelect = false;
            this.RowHeadersVisible = false;
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.AllowUserToResizeColumns = true;
            this.AllowUserToResizeRows = false;
            this.AllowUserToOrderColumns = false;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.BackgroundColor = Color.White;
            this.ScrollBars = ScrollBars.None;
            this.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            this.GridColor = SystemColors.InactiveCaptionText;

            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }
        //
        public void Update_NickName(DataGridViewRow row)
        {
            // Public entry point for callers that changed a row's Tag and need its nickname cell
            // redrawn.
            Update_NickName(row, this.nickNameColumnIndex);
        }
        //
        // It calculates and updates image size.
        private void Update_NickName(DataGridViewRow row, int cellIndex)
        {
            // It calculates and updates image size.
            if (row.Tag is IDeviceInfo)
            {
                // IDeviceInfo is tested first, so an object that implements both interfaces is
                // shown through Name and Image.
                var deviceInfo = (IDeviceInfo)row.Tag;
                Image image = null;
                if (this.showImage)
                    image = deviceInfo.Image;

                // The cell's Value holds the rendered bitmap while its Tag keeps the plain name
                // text.
                row.Cells[cellIndex].Value =
                    GetCell_NickName(
                        deviceInfo.Name,
                        image,
                        row.Selected && this.Focused ? true : false);
                row.Cells[cellIndex].Tag = deviceInfo.Name;                
            }
            else if (row.Tag is ICombinedDeviceInfo)
            {
                // Combined devices supply their name through NickName and their icon through the
                // current status image.
                var deviceInfo = (ICombinedDeviceInfo)row.Tag;
                Image image = null;
                if (this.showImage)
                    image = deviceInfo.CurrentDeviceStatusIconImage;

                row.Cells[cellIndex].Value =
                    GetCell_NickName(
                        deviceInfo.NickName,
                        image,
                        row.Selected && this.Focused ? true : false);
                row.Cells[cellIndex].Tag = deviceInfo.NickName;
            }
            else if (row.Tag != null)
            {
                // Any other non-null Tag is shown as its ToString text without an icon; a null Tag
                // leaves the cell as it was.
                row.Cells[cellIndex].Value =
                    GetCell_NickName(
                        row.Tag.ToString(),
                        null,
                        row.Selected && this.Focused ? true : false);
                row.Cells[cellIndex].Tag = row.Tag.ToString();
            }
        }

        public Bitmap GetCell_NickName(string nickName, Image image, bool selected)
        {
            // The width is estimated from the character count and the grid's font size, not
            // measured; for example, with an icon, the name "Dev01" and a 9-point font it is 16 +
            // 2 + 5*9 = 63 pixels, and the height is fixed at 16.
            int imageWidth = 0;
            if (image != null)
                imageWidth = 16;
            //                
            int width = imageWidth + 2 + nickName.Length * (int)Font.Size;
            int height = 16;

            //
            var bitmap = new Bitmap(width, height);
            var graphics = Graphics.FromImage(bitmap);
            //
            graphics.Clear(Color.Transparent);
            // The icon is drawn at the top-left corner at its own size, and the text starts one
            // pixel past the 16-pixel icon slot, 3 pixels down.
            if (image != null)
                graphics.DrawImage(image, 0, 0);
            //
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            // White text matches the highlight fill that OnCellPainting uses for the selected row
            // while the grid has focus.
            var fontBrush = selected ? Brushes.White : Brushes.Black;
            graphics.DrawString(nickName, SystemFonts.DefaultFont, fontBrush, new Point(imageWidth + 1, 3));
            //
            return bitmap;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Stretches the last column to fill the width that the earlier columns leave; with one
        /// column of a 200-pixel grid and a scroll bar width of 17, that column becomes 183 wide.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            int width = 0;

            for (int i = 0; i < this.Columns.Count; i++)
            {
                var column = this.Columns[i];
                if (i != this.Columns.Count - 1)
                {
                    width += column.Width;
                }
                else
                {
                    var w = this.Width - width - this.VerticalScrollBar.Width;
                    // A zero or negative remainder leaves the last column's width unchanged.
                    if (w > 0) column.Width = w;
                }
            }

            // Refreshes the stored heights and size bounds, picking up any change to header height
            // or BorderStyle.
            this.ChangeLayout();
        }

        //
        private void SetSizeByItemCount(int count)
        {
            // Height in row units: with RowMinimum 1.5 and RowMaximum 6, 0 rows give 1.5, 3 rows
            // give 3.5 (half a row spare) and 8 rows give 6; Size is then held within MinimumSize
            // and MaximumSize.
            double tmp;
            if (count < this.RowMinimum)
            {
                tmp = this.RowMinimum;
            }
            else if (count < this.RowMaximum)
            {
                tmp = count + 0.5;
            }
            else
            {
                tmp = this.RowMaximum;
            }

            this.Size = new Size(
                this.Width,
                this.headerHeight + (int)(this.itemHeight * tmp)
            );
        }
        private void ItemCountChange(int itemCount)
        {
            // Resizing happens before the event so subscribers observe the final size.
            this.SetSizeByItemCount(itemCount);

            //
            if (this.ItemCountChanged != null)
            {
                this.ItemCountChanged(this, new EventArgs());
            }
        }
        //
        private void Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            //
            if (this.itemCount != this.Rows.Count)
            {
                // Updates the stored count and passes the new value in a single expression.
                this.ItemCountChange(this.itemCount = this.Rows.Count);
            }

            // Refresh this control,
            this.Invalidate();
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            // The nickname column is an image column, so a value of another type, such as a
            // string, is cleared to null before base formatting tries to convert it.
            if (e.ColumnIndex == this.nickNameColumn.Index)
            {
                if (e.Value != null && !e.DesiredType.IsAssignableFrom(e.Value.GetType()))
                {
                    e.Value = null;
                }
            }

            base.OnCellFormatting(e);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // Only body cells are painted here; the header row (index -1) falls through to default
            // painting.
            if (e.RowIndex >= 0)
            {
                var row = this.Rows[e.RowIndex];
                if (row == null) return;
                var cell = row.Cells[e.ColumnIndex];
                if (cell == null) return;

                var rect = e.CellBounds;

                // (Selected) 
                bool selected = row.Selected;

                // Column 0 keeps a 16-pixel strip in the window color for the icon (none when
                // ShowImage is false) and fills the remaining area with the selection color.
                if (e.ColumnIndex == 0)
                {
                    int width = 0;
                    if (this.showImage)
                        width = 16;

                    e.Graphics.FillRectangle(SystemBrushes.Window, e.CellBounds.X, e.CellBounds.Y, width, e.CellBounds.Height);
                    rect.X += width;
                    var color = SystemColors.Window;
                    if (this.Focused)
                    {
                        if (selected)
                        {
                            color = SystemColors.Highlight;
                        }
                        else
                        {
                            color = SystemColors.Window;
                        }
                    }
                    else
                    {
                        if (selected)
                        {
                            // Unfocused selected rows use a fixed light blue-grey instead of the
                            // system highlight.
                            color = Color.FromArgb(194, 206, 219);
                        }
                        else
                        {
                            color = SystemColors.Window;
                        }
                    }

                    using (var labelBrush = new SolidBrush(color))
                    {
                        e.Graphics.FillRectangle(labelBrush, rect);
                    }
                }
                else
                {
                    // Other columns use the default selected background when the grid is focused,
                    // the same fixed blue-grey when it is unfocused but selected, and the plain
                    // background otherwise.
                    if (this.Focused)
                    {
                        e.PaintBackground(e.CellBounds, true);
                    }
                    else if (selected)
                    {
                        using (var color = new SolidBrush(Color.FromArgb(194, 206, 219)))
                        {
                            e.Graphics.FillRectangle(color, rect);
                        }
                    }
                    else
                    {
                        e.PaintBackground(rect, false);
                    }
                }

                // Only int and string values produce text; a bitmap in the nickname column gives a
                // null string and is drawn by PaintContent in the else branch below.
                string s = string.Empty;
                if (cell.Value != null)
                {
                    if (cell.Value.GetType() == typeof(int))
                    {
                        s = cell.Value.ToString();
                    }
                    else
                    {
                        s = cell.Value as string;
                    }

                    if (!string.IsNullOrEmpty(s))
                    {
                        if (this.Focused)
                        {
                            e.PaintContent(rect);
                        }
                        else
                        {
                            // Unfocused selected text is drawn with ControlText so it stays
                            // readable on the light fill rather than using highlight text colors.
                            if (selected)
                            {
                                var font = SystemFonts.DefaultFont;
                                if (cell.HasStyle && cell.Style.Font != null)
                                {
                                    font = cell.Style.Font;
                                }

                                using (StringFormat stringFormat = new StringFormat())
                                {
                                    Rectangle rectangle = e.CellBounds;
                                    rectangle.X = rectangle.X + e.CellStyle.Padding.Left;
                                    rectangle.Y = rectangle.Y + e.CellStyle.Padding.Top;
                                    rectangle.Inflate(-e.CellStyle.Padding.Right, -e.CellStyle.Padding.Bottom);
                                    if (e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight)
                                    {
                                        stringFormat.Alignment = StringAlignment.Far;
                                        rectangle.Width = rectangle.Width - 1;
                                    }

                                    stringFormat.LineAlignment = StringAlignment.Center;
                                    stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip;
                                    e.Graphics.DrawString(s, font, SystemBrushes.ControlText, rectangle, stringFormat);
                                }
                            }
                            else
                            {
                                e.PaintContent(rect);
                            }
                        }
                    }
                    else
                    {
                        e.PaintContent(rect);
                    }
                }

                // The dotted outline is split across cells: the first cell draws left, top and
                // bottom, the last cell top, right and bottom, and middle cells top and bottom, so
                // together they outline the row.
                if (this.Focused && selected)
                {
                    // Shrinking by one pixel keeps the right and bottom lines inside the cell
                    // bounds.
                    rect.Width--;
                    rect.Height--;
                    var color = Color.FromArgb(206, 149, 58);
                    using (var pen = new Pen(color))
                    {
                        pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                        if (e.ColumnIndex == 0)
                        {
                            e.Graphics.DrawLine(pen, rect.Location, new Point(rect.Left, rect.Bottom));
                            e.Graphics.DrawLine(pen, rect.Location, new Point(rect.Right, rect.Top));
                            e.Graphics.DrawLine(pen, new Point(rect.Left, rect.Bottom), new Point(rect.Right, rect.Bottom));
                        }
                        else if (this.Columns.Count - 1 == e.ColumnIndex)
                        {
                            e.Graphics.DrawLine(pen, rect.Location, new Point(rect.Right, rect.Top));
                            e.Graphics.DrawLine(pen, new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom));
                            e.Graphics.DrawLine(pen, new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom));
                        }
                        else
                        {
                            e.Graphics.DrawLine(pen, rect.Location, new Point(rect.Right, rect.Top));
                            e.Graphics.DrawLine(pen, new Point(rect.Left, rect.Bottom), new Point(rect.Right, rect.Bottom));
                        }
                    }
                }
                // Handled stops the grid's default painting of this cell, since everything has
                // been drawn above.
                e.Handled = true;
            }
            //
            base.OnCellPainting(e);
        }

        /// <summary>
        /// Base is not called, so no row-level painting or RowPrePaint handlers run; cell painting
        /// does all the drawing.
        /// </summary>
        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
        }

        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
        }

        /// <summary>
        /// The text color depends on Focused, so every bitmap is rebuilt and the grid repainted
        /// with focused colors.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            if (this.SelectedRows.Count == 0)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
            else if (this.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
            this.Invalidate();
        }

        /// <summary>
        /// Same rebuild as on focus gain, switching selected text back to black and the selection
        /// fill to the unfocused color.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            if (this.SelectedRows.Count == 0)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
            else if (this.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    this.Update_NickName(row, this.nickNameColumnIndex);
                }
            }
            this.Invalidate();
        }
        //
        [DefaultValue(true)]
        public bool ShowImage
        {
            get { return this.showImage; }
            // Only the field changes; existing bitmaps keep their icons until the next selection
            // or focus change, or an Update_NickName call, rebuilds them.
            set { this.showImage = value; }
        }
    }
}
