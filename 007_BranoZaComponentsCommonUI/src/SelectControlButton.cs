/*
 * Implements a hand-drawn toggle button. Pressing and releasing the mouse flips State between Off
 * and On, and painting depends on both State and a separate mouse state: away, hovering, pressed,
 * or pressed with the pointer outside. The mouse overrides update that mouse state and call
 * StateChanged. StateChanged repaints and raises ButtonStateChanged when the mouse state differs
 * from the last one reported.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace BranoZa.Components.CommonUI
{
    public class SelectControlButton : Panel
    {
        public const int V_STRING_MARGIN = 2;
        private Image backgroundImage;
        private bool userDidSetBackgroundImage = false;
        /// <summary>
        /// Hides Control.BackgroundImage rather than overriding it, so code holding a Control
        /// reference sees the base property; OnPaint draws this field.
        /// </summary>
        public Image BackgroundImage
        {
            get
            {
                return backgroundImage;
            }
            set
            {
                userDidSetBackgroundImage = true;
                backgroundImage = value;
            }
        }

        public enum ButtonState
        {
            Off = 0,
            On,
        }

        private Pen pen_outline = new Pen(Color.FromArgb(207, 219, 234));
        private Color color_hoverTop = Color.FromArgb(251);
        private Color color_hoverBottom = Color.FromArgb(240, 243, 247);
        private Color color_pressTop = Color.FromArgb(218, 228, 238);
        private Color color_pressBottom = Color.FromArgb(239, 242, 246);
        private Color color_font = Color.FromArgb(32, 93, 166);
        /// <summary>
        /// Flipped on each mouse release; mouseState tracks pointer and press separately, and both
        /// drive the painting.
        /// </summary>
        private ButtonState buttonState = ButtonState.Off;
        private MouseState mouseState = MouseState.Leave;
        /// <summary>
        /// Last mouse state reported through ButtonStateChanged; StateChanged compares against it.
        /// </summary>
        private MouseState mouseStateBeforeChange = MouseState.Leave;
        private bool isMouseDown = false;

        public ButtonState State
        {
            get
            {
                return buttonState;
            }
            set
            {
                buttonState = value;
            }
        }


        private enum MouseState
        {
            Leave = 0,
            Hover,
            Press,
            PressButLeave,
        }

        /// <summary>
        /// Raised when the mouse state changes, not when State changes. The flip of State on
        /// release is reported through the Press-to-Leave change that comes with it.
        /// </summary>
        public event EventHandler ButtonStateChanged;

        public SelectControlButton()
        {
            // Goes through the BackgroundImage property, so userDidSetBackgroundImage is already
            // true after construction and RefreshBackground returns at its first check.
            BackgroundImage = new Bitmap(this.Width, this.Height);
            Layout += new LayoutEventHandler(OccurGettingBackground);
            SizeChanged += new EventHandler(OccurGettingBackground);
            ParentChanged += new EventHandler(OccurGettingBackground);
        }
        void OccurGettingBackground(object sender, EventArgs e)
        {
            RefreshBackground();
        }

        public void RefreshBackground()
        {
            if (userDidSetBackgroundImage)
            {
                return;
            }
            if (Parent == null)
            {
                return;
            }
            if (Width == 0 || Height == 0)
            {
                return;
            }

            Rectangle r = new Rectangle(this.Location, this.Size);

            Bitmap backgroundBmp = new Bitmap(Size.Width, Size.Height);
            Parent.DrawToBitmap(backgroundBmp, r);
        }

        public int GetTextRequireLength()
        {
            // Measured text width plus the 2-pixel left margin and 4 more; a 60.4-pixel text gives
            // 60 + 2 + 4 = 66.
            return (int)this.CreateGraphics().MeasureString(Text, Font).Width + V_STRING_MARGIN + 4;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Nothing to paint for an empty clip rectangle.
            if (e.ClipRectangle.Width == 0 || e.ClipRectangle.Height == 0)
            {
                return;
            }
            // Off and not hovered shows the stored background image. While On, the pressed look
            // holds whatever the pointer does. The lighter hover gradient appears only while Off.
            switch (mouseState)
            {
                case MouseState.Leave:
                case MouseState.PressButLeave:
                    if (buttonState == ButtonState.Off)
                    {
                        g.DrawImage(backgroundImage, new Rectangle(0, 0, Width, backgroundImage.Height));
                    }
                    else
                    {
                        PaintPressBackground(e);
                    }
                    break;
                case MouseState.Hover:
                    if (buttonState == ButtonState.Off)
                    {
                        PaintHoverBackground(e);
                    }
                    else
                    {
                        PaintPressBackground(e);
                    }
                    break;
                case MouseState.Press:
                    PaintPressBackground(e);
                    break;
            }

            /* Draw text on the button */
            
            SizeF stringSize = e.Graphics.MeasureString(Text, Font);
            // Centres the text vertically: Height 17 and a 13-pixel string give y = 2.
            int y = (int)((Height - stringSize.Height) / 2);
            g.DrawString(Text, Font, new SolidBrush(ForeColor), V_STRING_MARGIN, y);
        }
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // Fixes the height to the font on each layout pass, overriding anchoring or a size set
            // from outside; Font.Height 13 gives 17.
            Height = Font.Height + 4;
        }

        private void PaintHoverBackground(PaintEventArgs e)
        {
            // Gradient and outline use the client rectangle, so a partial repaint draws the
            // border around the whole button.
            Rectangle rect = ClientRectangle;
            using (LinearGradientBrush b = new LinearGradientBrush(rect, color_hoverTop, color_hoverBottom, 90F))
            {
                e.Graphics.FillRectangle(b, rect);
            }
            e.Graphics.DrawRectangle(pen_outline, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }
        private void PaintPressBackground(PaintEventArgs e)
        {

            Rectangle rect = ClientRectangle;
            using (LinearGradientBrush b = new LinearGradientBrush(rect, color_pressTop, color_pressBottom, 90F))
            {
                e.Graphics.FillRectangle(b, rect);
            }
            e.Graphics.DrawRectangle(pen_outline, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
        }

        private void StateChanged()
        {
            // Raises the event only on a real change of mouse state, but repaints on every call.
            if (mouseState != mouseStateBeforeChange && ButtonStateChanged != null)
            {
                ButtonStateChanged(this, new EventArgs());
            }
            mouseStateBeforeChange = mouseState;
            Refresh();
        }
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            // Hovering while the button is held keeps the pressed state.
            if (isMouseDown)
            {
                mouseState = MouseState.Press;
            }
            else
            {
                mouseState = MouseState.Hover;
            }
            StateChanged();
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Moving outside while held gives PressButLeave, which paints like Leave unless State
            // is On.
            if (ClientRectangle.Contains(e.Location))
            {
                if (isMouseDown)
                {
                    mouseState = MouseState.Press;
                }
                else
                {
                    mouseState = MouseState.Hover;
                }
            }
            else
            {
                if (isMouseDown)
                {
                    mouseState = MouseState.PressButLeave;
                }
                else
                {
                    mouseState = MouseState.Leave;
                }
            }
            StateChanged();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (isMouseDown)
            {
                mouseState = MouseState.PressButLeave;
            }
            else
            {
                mouseState = MouseState.Leave;
            }
            StateChanged();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            isMouseDown = true;
            // From here until release the state is always Press or PressButLeave.
            mouseState = MouseState.Press;
            StateChanged();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            isMouseDown = false;
            // Release sets Leave even if the pointer is still over the button. Because the state
            // before was Press or PressButLeave, every release raises ButtonStateChanged after
            // State has flipped.
            mouseState = MouseState.Leave;

            // Toggles on release of any mouse button, even when the pointer has left the button.
            if (buttonState == ButtonState.Off)
            {
                buttonState = ButtonState.On;
            }
            else
            {
                buttonState = ButtonState.Off;
            }

            StateChanged();
        }
    }
}
