/*
 * Pairs a content control implementing IScrollPanelControl, docked to fill, with a VScrollBar2
 * docked at the right, and keeps the bar's value, range and steps matched to the content.
 * Assigning ScrollControl copies the content's scroll state into the bar, subscribes to its
 * ScrollValueChanged and ScrollUpdated events and rebuilds the child controls. From then on the
 * content drives the bar through those events, each ending in ReLayout and Refresh of the bar.
 */
using System;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class ScrollPanel : UserControl
    {
        private IScrollPanelControl scrollControl = null;

        private VScrollBar2 scrollBar;

        public ScrollPanel()
        {
            scrollBar = new VScrollBar2();
            scrollBar.Dock = DockStyle.Right;
            InitializeControl();
        }

        protected void InitializeControl()
        {
            // Rebuilds the child list from scratch. The filled control is added before the scroll
            // bar, so docking gives the bar its right-hand strip and the content takes the rest.
            Controls.Clear();
            if (scrollControl != null)
            {
                ((Control)scrollControl).Dock = DockStyle.Fill;
                if (scrollControl.UseWIN32API())
                {
                    Controls.Add((Control)scrollControl);
                    Controls.Add(scrollBar);
                }
                else
                {
                    Controls.Add((Control)scrollControl);
                    Controls.Add(scrollBar);
                }
            }
            else
            {
                Controls.Add(scrollBar);
            }
        }

        public VScrollBar2 ScrollBar
        {
            get { return scrollBar; }
        }

        public IScrollPanelControl ScrollControl
        {
            get { return scrollControl; }
            set
            {
                // A null assignment is ignored and keeps the current control.
                if (value == null)
                {
                    return;
                }
                scrollControl = value;
                // The bar's Scroll handler is empty, so dragging the bar does not scroll the
                // content; updates flow only from content to bar.
                scrollBar.Scroll += new ScrollEventHandler(scrollBar_Scroll);
                scrollBar.Value = scrollControl.GetScrollValue();
                scrollBar.Maximum = scrollControl.GetScrollMaximum();
                scrollBar.Minimum = scrollControl.GetScrollMinimum();
                scrollBar.PageStep = scrollControl.GetPageStep();
                scrollBar.LineStep = scrollControl.GetLineStep();
                scrollControl.ScrollValueChanged += new EventHandler(scrollControl_ScrollValueChanged);
                scrollControl.ScrollUpdated += new EventHandler(scrollControl_ScrollUpdated);
                InitializeControl();
            }
        }

        private void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {

        }

        private void scrollControl_ScrollValueChanged(object sender, EventArgs e)
        {
            // When UseWIN32API is false, only the value follows the content, and a negative value
            // is skipped so the bar keeps its last position. Otherwise range and page step are
            // copied too, read from the stored scrollControl rather than from sender.
            if (!((IScrollPanelControl)sender).UseWIN32API())
            {
                if (((IScrollPanelControl)sender).GetScrollValue() >= 0)
                {
                    scrollBar.Value = ((IScrollPanelControl)sender).GetScrollValue();
                }
                scrollBar.ReLayout();
                scrollBar.Refresh();
            }
            else
            {
                scrollBar.Value = scrollControl.GetScrollValue();
                scrollBar.Minimum = scrollControl.GetScrollMinimum();
                scrollBar.Maximum = scrollControl.GetScrollMaximum();
                scrollBar.PageStep = scrollControl.GetPageStep();
                scrollBar.ReLayout();
                scrollBar.Refresh();
            }
        }

        private void scrollControl_ScrollUpdated(object sender, EventArgs e)
        {
            // Full resync from the sender, including LineStep, followed by a relayout and repaint
            // of the bar.
            scrollBar.Value = ((IScrollPanelControl)sender).GetScrollValue();
            scrollBar.Minimum = ((IScrollPanelControl)sender).GetScrollMinimum();
            scrollBar.Maximum = ((IScrollPanelControl)sender).GetScrollMaximum();
            scrollBar.PageStep = ((IScrollPanelControl)sender).GetPageStep();
            scrollBar.LineStep = ((IScrollPanelControl)sender).GetLineStep();
            scrollBar.ReLayout();
            scrollBar.Refresh();
        }
    }
}
