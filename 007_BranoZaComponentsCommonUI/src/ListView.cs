/*
 * Extends the WinForms list view into an owner-drawn, details-mode list whose vertical scrolling
 * is handed to a VScrollController through IVScrollControl. The controller owns a separate scroll
 * bar that sits in the same parent. The list reports its scroll position as the top item's index
 * and its range as the item count. It raises VScrollValueChange on selection or wheel changes and
 * VScrollLayoutChange on layout, so the controller can resync. A nested NativeWindow rewrites or
 * reads the header font on WM_SETFONT, the list's own WndProc forces a fixed item font size, and
 * after each layout the last column is stretched beside the scroll bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI;

public class ListView : System.Windows.Forms.ListView, IVScrollControl
{
    /// <summary>
    /// Serves both as the point size of the header font in HeaderControl and as a pixel offset in
    /// GetVScrollPageStep. The setter only stores the field and does not resend WM_SETFONT.
    /// </summary>
    public int HeaderHeight
    {
        get => headerHeight;
        set => headerHeight = value;
    }

    private const int WM_DESTROY = 0x0002;
    private const int WM_SETFONT = 0x0030;
    private const int LVM_GETHEADER = 0x101F;

    /// <summary>
    /// Subclasses the list's native header, whose handle comes from LVM_GETHEADER, so font messages
    /// sent to it pass through the WndProc below. It needs the list's handle to exist, which is why
    /// it is built in OnHandleCreated.
    /// </summary>
    protected internal class HeaderControl : NativeWindow
    {
        public HeaderControl(ListView m)
        {
            parent = m;
            IntPtr header = Win32API.SendMessage(parent.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
            AssignHandle(header);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_SETFONT)
            {
                // When setHeaderHeight is true, the incoming font is swapped for one with the
                // list's font name and headerHeight as its point size. Otherwise the size of the
                // font being set is read back into headerHeight, truncated to an int, so 9.75 pt
                // becomes 9.
                Font f = new(parent.Font.Name, parent.headerHeight);
                if (parent.setHeaderHeight)
                {
                    m.WParam = f.ToHfont();
                }
                else
                {
                    Font fnt = Font.FromHfont(m.WParam);
                    parent.headerHeight = (int)fnt.Size;
                }
            }
            base.WndProc(ref m);
        }

        private readonly ListView parent;
    }

    /// <summary>
    /// Null until the handle exists; created in OnHandleCreated and released on WM_DESTROY.
    /// </summary>
    protected HeaderControl header = null;

    protected int headerHeight = 10;
    /// <summary>
    /// Chooses the HeaderControl branch: true pushes headerHeight into the header font, false lets
    /// the header font update headerHeight.
    /// </summary>
    protected bool setHeaderHeight = false;
    /// <summary>
    /// When true, the item and sub-item draw handlers return at once and draw nothing themselves.
    /// </summary>
    protected bool avoidDuplicateOwnerDraw = false;

    /// <summary>
    /// Point size given to every font the list receives through WM_SETFONT in WndProc.
    /// </summary>
    private int itemFontHeight = 13;

    /// <summary>
    /// Shared by every sub-item draw. The constructor sets it to center text vertically, align it
    /// left and never wrap.
    /// </summary>
    private readonly StringFormat strFormat = new();

    /// <summary>
    /// When false, unselected text uses fixed colors; when true, it uses each sub-item's own
    /// ForeColor. Selected text is white either way.
    /// </summary>
    private bool useSubItemForeColor = false;
    public bool UseSubItemForeColor
    {
        get => useSubItemForeColor;
        set => useSubItemForeColor = value;
    }

    /// <summary>
    /// Set by OnLayout and cleared by OnColumnWidthChanged, so column auto-sizing runs once per
    /// layout and the width change it makes does not repeat the pass.
    /// </summary>
    private bool layoutedOnce = false;

    private bool autoSizeColumns = true;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [DefaultValue(true)]
    public bool AutoSizeColumns
    {
        get => autoSizeColumns;
        set => autoSizeColumns = value;
    }

    public event EventHandler ItemCountChanged;

    /// <summary>
    /// Item count seen at the last invalidation; OnInvalidated compares against it to detect
    /// additions and removals.
    /// </summary>
    private int itemCount = 0;

    /// <summary>
    /// VScrollControllerクラスのインスタンスを保持します。
    /// </summary>
    protected VScrollController controller;
    /// <summary>
    /// Width kept free for the external scroll bar when stretching the last column: the bar's WIDTH
    /// plus a 4-pixel gap.
    /// </summary>
    private int scrollBarWidth;
    private int valueInPassedSetValue;

    /// <summary>イベント VScrollUpdate のデリゲート インスタンスを取得または設定します。</summary>
    /// <value>このプロパティを使用すると、VScrollUpdate イベントを発生させる対象のデリゲート インスタンスを明示的に設定できます。</value>
    /// <seealso cref="IVScrollControl.VScrollUpdate"/>
    public event EventHandler VScrollUpdate;

    /// <summary>イベント VScrollValueChange のデリゲート インスタンスを取得または設定します。</summary>
    /// <value>このプロパティを使用すると、VScrollValueChange イベントを発生させる対象のデリゲート インスタンスを明示的に設定できます。</value>
    /// <seealso cref="IVScrollControl.VScrollValueChange"/>
    public event EventHandler VScrollValueChange;

    /// <summary>イベント VScrollLayoutChange のデリゲート インスタンスを取得または設定します。</summary>
    /// <value>このプロパティを使用すると、VScrollLayoutChange イベントを発生させる対象のデリゲート インスタンスを明示的に設定できます。</value>
    /// <seealso cref="IVScrollControl.VScrollLayoutChange"/>
    public event EventHandler VScrollLayoutChange;

    /// <summary>イベント VScrollVisibleChange のデリゲート インスタンスを取得または設定します。</summary>
    /// <value>このプロパティを使用すると、VScrollVisibleChange イベントを発生させる対象のデリゲート インスタンスを明示的に設定できます。</value>
    /// <seealso cref="IVScrollControl.VScrollVisibleChange"/>
    public event EventHandler VScrollVisibleChange;

    #region コンストラクタ

    public ListView()
    {
        // The controller is created first because scrollBarWidth below reads its scroll bar.
        controller = new VScrollController(this);
        scrollBarWidth = controller.ScrollBar.WIDTH + 4;

        Scrollable = true;
        View = System.Windows.Forms.View.Details;

        // Placeholder column so Details view has something to show; RemoveColumnHeaderITEM takes
        // it out when real columns are added.
        Columns.Add("ITEM");

        strFormat.LineAlignment = StringAlignment.Center;
        strFormat.Alignment = StringAlignment.Near;
        strFormat.FormatFlags = StringFormatFlags.NoWrap;

        SelectedIndexChanged += ListView_SelectedIndexChanged;
        // Owner drawing sends every item and sub-item through the handlers below, while
        // DrawColumnHeader keeps the default header look.
        OwnerDraw = true;
        DoubleBuffered = true;
        DrawColumnHeader += ListView_DrawColumnHeader;
        DrawItem += ListView_DrawItem;
        DrawSubItem += ListView_DrawSubItem;
    }
    #endregion

    public void RemoveColumnHeaderITEM()
    {
        // Removes the first column only while it is still titled ITEM, so a list with no columns
        // or a renamed first column is left unchanged.
        ColumnHeader column = Columns.Count > 0 ? Columns[0] : null;
        if (column != null)
        {
            if (column.Text == "ITEM")
            {
                Columns.Remove(column);
            }
        }
    }

    private void ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
    {
        e.DrawDefault = true;
    }

    private void ListView_DrawItem(object sender, DrawListViewItemEventArgs e)
    {
        if (avoidDuplicateOwnerDraw == true) return;
        // Only the selection background and the focus rectangle are drawn here; text and images
        // come from ListView_DrawSubItem.
        e.DrawDefault = false;

        if (e.Item.Selected == true)
        {
            using (SolidBrush brush = new(ColorPalette.ThemeBlue))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }
        if (e.Item.Focused == true)
        {
            e.DrawFocusRectangle();
        }
    }
    private void ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
    {
        if (avoidDuplicateOwnerDraw == true) return;
        e.DrawDefault = false;

        // Text rectangle; for column 0 it is moved right past the item's image.
        Rectangle r = new(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);

        if (e.ColumnIndex == 0)
        {
            Image img = null;
            // ImageKey takes precedence over ImageIndex. With neither set, no image is drawn and
            // the text starts at the cell's left edge.
            if (e.Item.ImageKey != "")
            {
                img = e.Item.ImageList.Images[e.Item.ImageKey];
            }
            else if (e.Item.ImageIndex >= 0)
            {
                img = e.Item.ImageList.Images[e.Item.ImageIndex];
            }

            if (img != null)
            {
                e.Graphics.DrawImage(img, r.X, r.Y);
                // Only X moves, so the text rectangle now extends past the cell by the image
                // width; the clip set below keeps the text inside the cell.
                r.X = r.X + img.Size.Width;
            }
        }

        // Selected rows get white text over the ThemeBlue fill from ListView_DrawItem. Unselected
        // text is black in column 0 and MachineListFont elsewhere, unless UseSubItemForeColor is
        // set.
        Color color;
        if (e.Item.Selected == false)
        {
            if (e.ColumnIndex == 0)
            {
                color = useSubItemForeColor ? e.SubItem.ForeColor : Color.Black;
            }
            else
            {
                color = useSubItemForeColor ? e.SubItem.ForeColor : ColorPalette.MachineListFont;
            }
        }
        else
        {
            color = Color.White;
        }
        e.Graphics.SetClip(e.Bounds);
        using (SolidBrush brush = new(color))
        {
            e.Graphics.DrawString(e.SubItem.Text, Font, brush, new RectangleF(r.X, r.Y, r.Width, r.Height), strFormat);
        }
        // The clip is reset so later drawing on the same Graphics is not confined to this cell.
        e.Graphics.ResetClip();
    }

    private void ListView_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A selection change can move the visible range, so the controller is told to reread the
        // scroll value.
        if (VScrollValueChange != null)
            VScrollValueChange.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// 垂直方向のスクロール値を返します。
    /// </summary>
    /// <returns>垂直方向のスクロール値。</returns>
    /// <seealso cref="IVScrollControl.GetVScrollValue"/>
    public int GetVScrollValue()
    {
        // The scroll value is the index of the top visible item, e.g. 5 after scrolling five rows
        // down. It falls back to the minimum 0 for an empty list or when no top item is known.
        int value = GetVScrollMinimum();

        if (Items.Count == 0)
            return value;

        if (TopItem != null && TopItem.Index != -1)
        {
            value = TopItem.Index;
        }
        return value;
    }

    /// <summary>
    /// 垂直方向のスクロール最小値を返します。
    /// </summary>
    /// <returns>垂直方向のスクロール値。</returns>
    /// <seealso cref="IVScrollControl.GetVScrollMinimum"/>
    public int GetVScrollMinimum()
    {
        return 0;
    }

    /// <summary>
    /// 垂直方向のスクロール最大値を返します。
    /// </summary>
    /// <returns>垂直方向のスクロール最大値。</returns>
    /// <returns>このメソッドは、スクロール可能な最大行数というより、スクロール長を返します。</returns>
    /// <seealso cref="IVScrollControl.GetVScrollMaximum"/>
    public int GetVScrollMaximum()
    {
        // The range length equals the item count but never drops below 1, so an empty list still
        // gives a non-empty range.
        if (Items.Count > 0)
            return Items.Count;
        else
            return 1;
    }

    /// <summary>
    /// 垂直方向において1回のページングとみなせるスクロール値を返します。
    /// </summary>
    /// <returns>垂直方向において1回のページングとみなせるスクロール値。</returns>
    /// <seealso cref="IVScrollControl.GetVScrollPageStep"/>
    public uint GetVScrollPageStep()
    {
        uint height;
        int h, listHeight;

        int result = 10;

        // リストが1度も表示されていない時にPageStepを取得しようとすると、
        // Win32 APIを実行した場合に無効な値が返ってくるケース（具体的な原因不明）があるので、ハンドルしておく。
        if (TopItem == null)
            return 10;

        // Any exception thrown in this block leaves result at its initial 10.
        try
        {
            if (TopItem.Index >= 0)
                h = TopItem.Bounds.Height;
            else
                h = 0;

            // Room taken by the header is headerHeight plus 10 pixels, subtracted only while the
            // header is shown. For example, with headerHeight 10, a client height of 220 and
            // 20-pixel rows, the page is (220 - 20) / 20 = 10 rows.
            listHeight = headerHeight + 10;

            if (HeaderStyle != ColumnHeaderStyle.None)
                height = (uint)(ClientRectangle.Height - listHeight);
            else
                height = (uint)ClientRectangle.Height;
            // Integer division drops a partial row; a zero row height gives a page step of 0.
            if (h > 0)
                result = (int)height / h;
            else
                result = 0;
        }
        catch (Exception )
        {
           
        }
        return (uint)result;
    }

    /// <summary>
    /// 垂直方向において1回の移動とみなせるスクロール値を返します。
    /// </summary>
    /// <returns>垂直方向において1回の移動とみなせるスクロール値。</returns>
    /// <seealso cref="IVScrollControl.GetVScrollLineStep"/>
    public uint GetVScrollLineStep()
    {
        return 1;
    }

    /// <summary>
    /// 指定された値を垂直方向のスクロール値に設定します。
    /// </summary>
    /// <param name="value">垂直方向のスクロール値。</param>
    /// <seealso cref="IVScrollControl.SetVScrollValue(int)"/>
    public void SetVScrollValue(int value)
    {
        // Out-of-range values do not scroll, but they are still recorded in valueInPassedSetValue
        // below.
        if (0 <= value && value < Items.Count)
        {
            // An item with empty text gets a single space before it is made the top item.
            if (Items[value].Text == "")
            {
                Items[value].Text = " ";
            }

            // TopItem is assigned only when the list already reports a top item; otherwise the
            // call just records the value.
            if (TopItem != null)
            {
                TopItem = Items[value];
            }
        }
        valueInPassedSetValue = value;
    }

    /// <summary>
    /// 垂直方向において表示されている行数を指定する数値に更新します。
    /// </summary>
    /// <param name="count">垂直方向のスクロールの表示行数。</param>
    /// <seealso cref="IVScrollControl.SetVScrollDisplayLineCount"/>
    public void SetVScrollDisplayLineCount(uint count)
    {
    }

    /// <summary>
    /// イベント ScrollValue の登録ハンドラ If を使用している場合に、処理内容を記述するためのメソッド。
    /// </summary>
    /// <seealso cref="IVScrollControl.SetVScrollValueByScrollEvent"/>
    public bool SetVScrollValueByScrollEvent()
    {
        return false;
    }

    /// <summary>
    /// マウスホイールの回転によりスクロールする時の操作の制御を実装するメソッド。
    /// </summary>
    /// <param name="e">マウスホイール操作の情報を保持するクラス。</param>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
        // After the base control scrolls on the wheel, the controller is told to resync its scroll
        // bar.
        base.OnMouseWheel(e);
        if (VScrollValueChange != null)
            VScrollValueChange.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// VScroll Controllerの子ScrollBarを追加された窓に追加する。
    /// </summary>
    /// <param name="e"></param>
    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);
        // The scroll bar is taken out of its old parent first, so it belongs to at most one
        // container and follows the list when it moves to a new parent.
        if (controller.ScrollBar.Parent != null)
        {
            controller.ScrollBar.Parent.Controls.Remove(controller.ScrollBar);
        }
        if (Parent != null)
        {
            Parent.Controls.Add(controller.ScrollBar);
        }
    }

    protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
    {
        base.OnItemSelectionChanged(e);
        if (VScrollValueChange != null)
            VScrollValueChange.Invoke(this, new EventArgs());
    }

    protected override void OnInvalidated(InvalidateEventArgs e)
    {
        base.OnInvalidated(e);
        // Item count changes are noticed only when the list is invalidated, not when Items is
        // edited.
        if (itemCount != Items.Count)
        {
            if (ItemCountChanged is not null)
                ItemCountChanged(this, new EventArgs());
            // The cached count is updated inside the argument, so the hook receives the new count
            // and the next invalidation compares against it.
            ItemCountChange(itemCount = Items.Count);
        }
    }

    /// <summary>
    /// Hook for subclasses, called after ItemCountChanged with the new item count.
    /// </summary>
    protected virtual void ItemCountChange(int itemCount)
    {
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);
        if (VScrollLayoutChange != null)
        {
            VScrollLayoutChange.Invoke(this, new EventArgs());
        }
        // Arms the single column auto-size pass in OnColumnWidthChanged.
        layoutedOnce = true;
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        // The header is subclassed before base.OnHandleCreated, so it is in place before
        // HandleCreated handlers run.
        header = new HeaderControl(this);

        base.OnHandleCreated(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Renders the external scroll bar into a bitmap of its own size and copies it onto the
        // list's surface.
        Size size = controller.ScrollBar.Size;
        using Bitmap bitmap = new(size.Width, size.Height);

        controller.ScrollBar.DrawToBitmap(bitmap, controller.ScrollBar.ClientRectangle);
        // The scrollbar sits in the parent over the list's right edge; its image goes there.
        e.Graphics.DrawImage(bitmap, controller.ScrollBar.Left - Left, controller.ScrollBar.Top - Top);

        e.Graphics.DrawLine(Pens.Red, 0, 0, Width, Height);
    }

    protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
    {
        base.OnColumnWidthChanged(e);

        int count = Columns.Count; // カラムの数
        int width = 0; // あるカラムまでの幅

        // Runs once after each layout. Clearing the flag first means the last-column resize below
        // raises this event again but returns here.
        if (layoutedOnce == false)
            return;
        layoutedOnce = false;

        if (AutoSizeColumns)
        {
            // Sums the widths of all columns before the last, then gives the last column what is
            // left of the list width after the scroll bar gap. For example, with a 300-pixel list,
            // columns of 100 and 80 and a scrollBarWidth of 20, the last column becomes 100.
            foreach (ColumnHeader column in Columns)
            {
                if (column.Index == count - 1)
                {
                    if (column.Width != Width - width - scrollBarWidth)
                    {
                        int result = this.Width - width - scrollBarWidth;
                        // A result of zero or less leaves the last column untouched.
                        if (result > 0)
                        {
                            column.Width = result;
                        }
                    }
                }
                else
                {
                    width += column.Width;
                }
            }
        }
    }

    /// <summary>アプリケーションに渡す前に、Windows メッセージを処理するためにコント ロールでサポートされているメソッドを実装します。</summary>
    /// <param name="m">処理する、オペレーティング システム メッセージ。</param>
    /// <seealso cref="Control.WndProc(ref Message)"/>
    protected override void WndProc(ref Message m)
    {
        switch (m.Msg)
        {
            case WM_DESTROY:
                // Detaches the header subclass before the native windows are destroyed.
                header.ReleaseHandle();
                break;
            case WM_SETFONT:
                // Every font sent to the list is replaced with one of the same name at
                // itemFontHeight points, so the native list lays out rows at that size whatever
                // size Font has.
                Font f = new(Font.Name, itemFontHeight);
                m.WParam = f.ToHfont();
                break;
        }
        base.WndProc(ref m);
    }
}
