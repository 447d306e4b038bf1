/*
 * Extends the WinForms rich text box so it can drive a separate vertical scroll bar through a
 * VScrollController. It reports its line count, page size and top visible line through the
 * IVScrollControl getters. It raises update, value and layout events when its text, selection,
 * layout or location changes, or after certain input messages, and the controller then refreshes
 * the bar.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BranoZa.Components.CommonUI
{
  public class RichTextBox : System.Windows.Forms.RichTextBox,IVScrollControl
  {

    //获得带滚动条控制柄
    VScrollController controller ;
    readonly int lineHeight;

    public RichTextBox()
        :base()
    {
      // Passing this lets the controller subscribe to the four VScroll events and read the getters
      // each time one of them fires.
      controller = new VScrollController(this, new VTextBoxScrollBar());

      this.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;

      lineHeight = this.ClientRectangle.Height;
    }

    /// <summary>
    /// Index of the first visible line, read again in WndProc after input messages; GetVScrollValue
    /// reports this value.
    /// </summary>
    int topLineIndex = 0;

    [DllImport("user32.dll", EntryPoint = "SendMessageA")]
    internal static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);

    /// <summary>
    /// Number of lines that fit in the client area. OnLayout recomputes it and it is reported as
    /// the page step; it starts at 1 until the first layout.
    /// </summary>
    uint displayLineCount = 1;
    List<int> intList = new List<int>();

    #region 滚动条支持
    #region IVScrollControl 成员

    public event EventHandler VScrollUpdate;
    public event EventHandler VScrollValueChange;
    public event EventHandler VScrollLayoutChange;
    public event EventHandler VScrollVisibleChange;

    public int GetVScrollValue()
    {
      return topLineIndex;
    }


    public int GetVScrollMinimum()
    {
      return 0;
    }

    public int GetVScrollMaximum()
    {
      // An empty box still reports a maximum of 1, so the bar's range is never 0 to 0.
      if (Lines.Length == 0)
        return 1;

      return Lines.Length;
    }

    public uint GetVScrollPageStep()
    {
      return displayLineCount;
    }

    public uint GetVScrollLineStep()
    {
      return 1;
    }

    public void SetVScrollValue(int value)
    {
    }


    public void SetVScrollDisplayLineCount(uint count)
    {
      displayLineCount = count;
    }


    public bool SetVScrollValueByScrollEvent()
    {

      // Returning false makes the controller's value and update handlers always pull fresh values
      // from the getters.
      return false;
    }
    #endregion


    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      // The scroll bar sits in the parent's control collection, not inside this box. When the
      // parent changes it is detached from the old parent and added to the new one; with no parent
      // it is only removed.
      if (controller.ScrollBar.Parent != null)
        controller.ScrollBar.Parent.Controls.Remove(controller.ScrollBar);

      if (this.Parent != null)
        this.Parent.Controls.Add(controller.ScrollBar);
    }


    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      if (VScrollUpdate != null)
        VScrollUpdate(this, new EventArgs());
    }

    protected override void OnSelectionChanged(EventArgs e)
    {
      base.OnSelectionChanged(e);

      if (VScrollValueChange != null)
        VScrollValueChange(this, new EventArgs());
    }

    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);

      if (VScrollLayoutChange != null)
        VScrollLayoutChange(this, new EventArgs());
    }

    protected override void  OnLayout(LayoutEventArgs e)
    {
	  base.OnLayout(e);

      uint pageStep = (uint)ClientRectangle.Height;
      // A 200-pixel client height with a 16-pixel font gives 200 / (16 + 4) = 10 lines, since 4
      // pixels are added to each line's height.
      SetVScrollDisplayLineCount((uint)(pageStep/(this.FontHeight+4)));

      if (VScrollLayoutChange != null)
        VScrollLayoutChange(this, new EventArgs());
    }

    protected override void WndProc(ref Message m)
    {

      // The base call runs first, so the control has already handled the key, timer, click or
      // wheel message before the top line is read.
      base.WndProc(ref m);

      switch (m.Msg)
      {

        case 0x100:                  // 触发按键按下事件
        case 0x101:
        case 0x113:
        case 0x201:            // 单击鼠标左键
        case 0x20A:            // mouse wheel
          // The value the control returns for message 0xce becomes the new top line index. The
          // value-change event then makes the controller copy it onto the bar.
          topLineIndex = SendMessage(this.Handle.ToInt32(), 0xce, 0, 0);

          if (VScrollValueChange != null)
            VScrollValueChange(this, new EventArgs());
          break;
      }
    }
    #endregion

  }
}
