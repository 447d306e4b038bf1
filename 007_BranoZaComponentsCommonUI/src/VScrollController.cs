/*
 * Binds an IVScrollControl to a separate VScrollBar2 in both directions. It listens to the
 * control's update, value, layout and visibility events to copy the range, value and steps onto
 * the bar and to position it. It also listens to the bar's Scroll and Scrolling events to push the
 * bar's value back through SetVScrollValue. Both constructors store the pair and then call
 * Initialize, which does all the event wiring.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace BranoZa.Components.CommonUI
{
  public class VScrollController
  {
    private VScrollBar2 vScrollBar = null;
    private IVScrollControl control = null;


    public VScrollController(IVScrollControl scrollControl, VTextBoxScrollBar textBoxScrollBar)
    {

      vScrollBar = textBoxScrollBar;
      control = scrollControl;
      // The bar receives the target as a Control; a scroll control that is not a Control leaves it
      // null.
      textBoxScrollBar.TargetControl = control as Control;

      Initialize();
    }

    public VScrollController(IVScrollControl scrollControl)
    {

      vScrollBar = new VScrollBar2();
      control = scrollControl;
      Initialize();
    }

    protected void Initialize()
    {

      vScrollBar.Visible = true;
      control.VScrollUpdate += new EventHandler(control_Update);
      control.VScrollValueChange += new EventHandler(control_ValueChange);
      control.VScrollLayoutChange += new EventHandler(control_LayoutChange);
      control.VScrollVisibleChange += new EventHandler(control_VisibleChange);
      vScrollBar.Scrolling += new EventHandler(scrollBar_Scrolling);
      vScrollBar.Scroll += new ScrollEventHandler(scrollBar_Scroll);
    }


    /// <summary>
    /// Unlike Scrolling, a finished Scroll also re-lays out the bar and repaints it at once with
    /// Refresh rather than only invalidating it.
    /// </summary>
    private void scrollBar_Scroll(object sender, ScrollEventArgs e)
    {
      control.SetVScrollValue(vScrollBar.Value);
      vScrollBar.ReLayout();
      vScrollBar.Refresh();
    }

    private void control_Update(object sender, EventArgs e)
    {
      Update(sender);
    }

    private void control_ValueChange(object sender, EventArgs e)
    {
      // If the control says it sets its value from the scroll event, the bar is left alone;
      // otherwise the bar is refreshed from the control's getters.
      if (!((IVScrollControl)sender).SetVScrollValueByScrollEvent())
        Update(sender);
    }

    private void control_LayoutChange(object sender, EventArgs e)
    {

      // Inset in pixels, applied only to ListBox senders: 0 with no border, 2 for Fixed3D and 1
      // otherwise. Other controls get 0.
      int borderStyle = 0;
      if (sender is ListBox)
      {
        ListBox lb = sender as ListBox;
        if (lb.BorderStyle == BorderStyle.None)
          borderStyle = 0;
        else if (lb.BorderStyle == BorderStyle.Fixed3D)
          borderStyle = 2;
        else
          borderStyle = 1;
      }

      // The bar is placed just inside the control's right edge, in the coordinates of the
      // control's parent. A Fixed3D ListBox at Top 10, Right 200 and Height 100 with a 17-pixel
      // bar gives Top 12, Left 181 and Height 96.
      vScrollBar.Top = ((Control)sender).Top + borderStyle;
      vScrollBar.Left = ((Control)sender).Right - vScrollBar.Width - borderStyle;
      vScrollBar.Height = ((Control)sender).Size.Height - borderStyle * 2;
      // Bringing the bar to the front keeps it drawn above the control it overlays.
      vScrollBar.BringToFront();

      Update(sender);
    }

    private void control_VisibleChange(object sender, EventArgs e)
    {
      vScrollBar.Visible = ((Control)sender).Visible;

      vScrollBar.ReLayout();
      vScrollBar.Invalidate();
    }



    private void scrollBar_Scrolling(object sender, EventArgs e)
    {
      control.SetVScrollValue(vScrollBar.Value);
      vScrollBar.Invalidate();
    }

    public VScrollBar2 ScrollBar
    {
      get
      {

        return vScrollBar;
      }
    }

    public IVScrollControl Control
    {
      get
      {

        return control;
      }
    }

    public void Update(object sender)
    {
      // Every getter is read again here, so the bar mirrors the control's current value, range and
      // steps. The bar is then re-laid out and invalidated so that it redraws.
      if (!((IVScrollControl)sender).SetVScrollValueByScrollEvent())
      {
        vScrollBar.Value = ((IVScrollControl)sender).GetVScrollValue();
        vScrollBar.Maximum = ((IVScrollControl)sender).GetVScrollMaximum();
        vScrollBar.Minimum = ((IVScrollControl)sender).GetVScrollMinimum();
        vScrollBar.PageStep = ((IVScrollControl)sender).GetVScrollPageStep();
        vScrollBar.LineStep = ((IVScrollControl)sender).GetVScrollLineStep();


        vScrollBar.ReLayout();
        vScrollBar.Invalidate();
      }
    }
  }
}
