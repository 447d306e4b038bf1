/*
 * Splits its area into an upper and a bottom panel, with a 12-pixel horizontal splitter bar
 * between them that OnPaint draws as a thin grip. The bar's position is kept as splitRate, the
 * share of the height left after the bar, so a resize keeps the proportion. A press on the bar
 * starts a drag: OnMouseMove shifts splitterRectangle by the distance from the press point,
 * clamped by the minimum panel heights, and LayoutSplitByRate places the panels around it.
 * OnMouseUp turns the final bar position back into splitRate. UpperOnly and BottomOnly dock one
 * panel to fill the control and hide the other.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// 위아래로 구분할 수 있는 컨테이너
    /// </summary>
    public class SplitContainer : Control
    {
        /// <summary>
        /// Changing Status through the property relays out the panels immediately. Fixed keeps
        /// them split by the rate.
        /// </summary>
        private SplitterStatus status = SplitterStatus.Normal;
        /// <summary>
        /// Fixed also makes OnMouseDown ignore presses on the bar, so the split cannot be dragged.
        /// </summary>
        public SplitterStatus Status
        {
            get => status;
            set
            {
                status = value;
                Relayout();
            }
        }
        protected Control upperPanel = new Control();
        protected Control bottomPanel = new Control();

        public Control UpperPanel => upperPanel;
        public Control BottomPanel => bottomPanel;

        /// <summary>
        /// Replacing a panel removes the old control from Controls and adds the new one; UpperPanel
        /// and BottomPanel read the same fields, so they return the replacement.
        /// </summary>
        public Control Panel1
        {
            get => upperPanel;
            set
            {
                Controls.Remove(upperPanel);
                upperPanel = value;
                Controls.Add(upperPanel);
            }
        }
        public Control Panel2
        {
            get => bottomPanel;
            set
            {
                Controls.Remove(bottomPanel);
                bottomPanel = value;
                Controls.Add(bottomPanel);
            }
        }
        /// <summary>
        /// The bar runs horizontally, so its thickness is the rectangle's Height.
        /// </summary>
        public int SplitterWidth => splitterRectangle.Height;

        /// <summary>
        /// Fraction of Height minus the bar that goes to the upper panel: with Height 412 and the
        /// 12-pixel bar, 0.5 puts the bar at Y 200.
        /// </summary>
        protected double splitRate = 0.5;
        protected int minimumPanelHeight = 100;

        protected int panel1MinHeight = 100;
        public int Panel1MinSize
        {
            get => panel1MinHeight;
            set
            {
                panel1MinHeight = value;
                minimumPanelHeight = value;
            }
        }

        protected int panel2MinHeight = 100;
        public int Panel2MinSize
        {
            get => panel2MinHeight;
            set => panel2MinHeight = value;
        }

        /// <summary>
        /// Stored as a rate rather than pixels: on a 412-high control, setting 100 gives a rate of
        /// 0.25, and after the control grows to 812 the getter returns 200.
        /// </summary>
        public int SplitterDistance
        {
            get => (int)((Height - SplitterWidth) * splitRate);
            set => splitRate = value / (double)(Height - SplitterWidth);
        }

        public enum SplitterStatus
        {
            Normal,
            Fixed,
            UpperOnly,
            BottomOnly
        }

        /// <summary>
        /// Bounds of the bar in client coordinates; its Y is the upper panel's height, and its
        /// Height stays at the 12 set in the constructor.
        /// </summary>
        protected Rectangle splitterRectangle;
        private bool isMouseOnSplitter = false;
        private bool isMovingSplitter = false;
        /// <summary>
        /// Bar Y and mouse Y are captured at the press; each move is measured from these anchors,
        /// not from the previous move.
        /// </summary>
        private int ySplitterPointWhenBeginMove = 0;
        private bool isMouseDown = false;
        private int yMousePointWhenMouseDown = 0;

        private Color topGradColor = ColorPalette.Spliter.TopGrad;
        private Color bottomGradColor = ColorPalette.Spliter.BottomGrad;
        private Color pushedColor = ColorPalette.Spliter.Pushed;

        /// <summary>
        /// vResizeButton is the 4-pixel grip outline centred in the bar; vResizeButtonContent is
        /// the area inside its border that gets filled.
        /// </summary>
        private Rectangle vResizeButton;
        private Rectangle vResizeButtonContent;

        public SplitContainer()
        {
            DoubleBuffered = true;
            int spliterHeight = 12;
            // Provisional position and width only; LayoutSplitByRate recomputes both from
            // splitRate and the control width on the first layout.
            splitterRectangle.Location = new Point(0, 400);
            splitterRectangle.Size = new Size(Width, spliterHeight);
            Controls.Add(upperPanel);
            Controls.Add(bottomPanel);
        }

        protected void MouseMoveOnSplitter(Point mouseLocation)
        {
            if (splitterRectangle.Contains(mouseLocation.X, mouseLocation.Y))
            {//splitter 상의 마우스 위치
                isMouseOnSplitter = true;
                Invalidate();
            }
            else
            {
                isMouseOnSplitter = false;
                Invalidate();
            }
        }

        private void BeginSplitterMove()
        {
            ySplitterPointWhenBeginMove = splitterRectangle.Y;
            isMovingSplitter = true;
            Invalidate();
        }

        /// <summary>
        /// distance is the mouse's vertical offset since the press. With Height 500, the 12-pixel
        /// bar and a drag starting at Y 200, a distance of -150 would leave the upper panel 50
        /// high, so Y becomes 100; a distance of +250 would leave the bottom panel 38 high, so Y
        /// becomes 500 - 12 - 100 = 388.
        /// </summary>
        private void MoveSplitter(int distance)
        {
            if (!isMovingSplitter)
                return;

            int panel1Height = ySplitterPointWhenBeginMove + distance;
            int panel2Height = Height - ySplitterPointWhenBeginMove - splitterRectangle.Height - distance;

            if (panel1Height >= panel1MinHeight && panel2Height >= panel2MinHeight)
            {
                splitterRectangle.Y = ySplitterPointWhenBeginMove + distance;
            }
            else if (panel1Height < panel1MinHeight)
            {
                splitterRectangle.Y = panel1MinHeight;
            }
            else if (panel2Height < Panel2MinSize)
            {
                splitterRectangle.Y = Height - splitterRectangle.Height - Panel2MinSize;
            }
            else
                splitterRectangle.Y = minimumPanelHeight;
        }


        /// <summary>
        /// Turns the dropped pixel position back into a rate so later resizes keep the proportion:
        /// Y 388 on a 500-high control gives 388 / 488.
        /// </summary>
        private void EndSplitterMove()
        {
            int panelHeight = Height - splitterRectangle.Height;
            splitRate = (double)(splitterRectangle.Y) / (double)(panelHeight);
            isMovingSplitter = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (splitterRectangle.Contains(e.X, e.Y) && Status != SplitterStatus.Fixed)
            { //splitter 상에 마우스를 눌렀고 분할 모드가 고정이 아닌경우
                Cursor = Cursors.HSplit;
                isMouseDown = true;
                yMousePointWhenMouseDown = e.Y;
                BeginSplitterMove();
            }
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = Cursors.HSplit;
            if (isMouseDown)
            {
                // MoveSplitter sets the bar's Y directly; LayoutSplitByRate keeps that Y while
                // isMouseDown is true and only places the panels and the grip around it.
                MoveSplitter(e.Y - yMousePointWhenMouseDown);
                LayoutSplitByRate();
            }
            else
                MouseMoveOnSplitter(e.Location);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (isMouseDown)
            {
                // The rate is saved before isMouseDown is cleared below, so the next layout
                // recomputes the same position from it; the hover check then repaints for the
                // mouse's final spot.
                EndSplitterMove();
                MouseMoveOnSplitter(e.Location);
            }
            isMouseDown = false;
        }
        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            Cursor = Cursors.Default;
            isMouseOnSplitter = false;
            Invalidate();
        }

        /// <summary>
        /// Every layout pass, including those caused by resizes, re-applies the current Status.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Relayout();
        }


        protected void Relayout()
        {
            switch (Status)
            {
                // Dock is reset to None because a docked control ignores the Location and Size
                // that LayoutSplitByRate assigns.
                case SplitterStatus.Normal:
                    upperPanel.Dock = DockStyle.None;
                    bottomPanel.Dock = DockStyle.None;
                    upperPanel.Show();
                    bottomPanel.Show();
                    LayoutSplitByRate();
                    break;
                case SplitterStatus.UpperOnly:
                    upperPanel.Dock = DockStyle.Fill;
                    bottomPanel.Dock = DockStyle.None;
                    upperPanel.Show();
                    bottomPanel.Hide();
                    break;
                case SplitterStatus.BottomOnly:
                    upperPanel.Dock = DockStyle.None;
                    bottomPanel.Dock = DockStyle.Fill;
                    upperPanel.Hide();
                    bottomPanel.Show();
                    break;
                case SplitterStatus.Fixed:
                    LayoutSplitByRate();
                    break;
                default:
                    break;
            }
        }

        protected void LayoutSplitByRate()
        {
            int panelHeight = Height - splitterRectangle.Height;
            //Panel이 핸들이 생기지 않은 경우 Panel Size 0
            if (!isMouseDown)
            {
                // Outside a drag, the bar's Y comes from the rate, so 0.25 of 488 gives 122; a
                // control no taller than the bar falls back to Y 100.
                if (panelHeight > 0)
                {
                    splitterRectangle.Y = (int)(panelHeight * splitRate);
                }
                else
                {
                    splitterRectangle.Y = 100;
                }
            }

            splitterRectangle.Width = this.Width;

            vResizeButton.X = splitterRectangle.X - 1;
            // The 4-pixel grip is centred in the bar: (12 - 4) / 2 puts it 4 pixels below the
            // bar's top.
            vResizeButton.Y = splitterRectangle.Y + (splitterRectangle.Height - 4) / 2;
            vResizeButton.Width = splitterRectangle.Width + 1; // +1 for border
            vResizeButton.Height = 4;

            vResizeButtonContent.X = vResizeButton.X + 1;
            vResizeButtonContent.Y = vResizeButton.Y + 1;
            vResizeButtonContent.Width = vResizeButton.Width - 1;
            vResizeButtonContent.Height = vResizeButton.Height - 1;

            // The upper panel runs from 0 to the bar's Y and the bottom panel from the bar's lower
            // edge to the control's bottom, so the bar gap is the only area this control itself
            // paints.
            upperPanel.Location = new Point(0, 0);
            upperPanel.Size = new Size(Width, splitterRectangle.Y);
            bottomPanel.Location = new Point(0, splitterRectangle.Y + splitterRectangle.Height);
            bottomPanel.Size = new Size(Width, Height - bottomPanel.Location.Y);

            Refresh();
        }

        /// <summary>
        /// Clears the client area to white and draws the grip border. It then fills the grip with
        /// the pushed colour while hovering or dragging, and with a top-to-bottom gradient
        /// otherwise. The panels are child controls and paint themselves.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(Color.White);

            using (Pen borderPen
                = new Pen(ColorPalette.DeviceListViewBorder))
            {
                g.DrawRectangle(borderPen, vResizeButton);
            }

            if (isMovingSplitter || isMouseOnSplitter)
            {
                using (SolidBrush solidBrush = new SolidBrush(pushedColor))
                {
                    g.FillRectangle(solidBrush, vResizeButtonContent);
                }
            }
            else
            {
                using (LinearGradientBrush gradientBrush
                    = new LinearGradientBrush(vResizeButtonContent, topGradColor, bottomGradColor, 90f))
                {
                    g.FillRectangle(gradientBrush, vResizeButtonContent);
                }
            }
        }
    }
}
