/*
 * Stacks one button per ContentPanel vertically in a ToolStrip and tracks the selected panel
 * through the buttons' Checked state; there is no separate selection field. Clicking a button
 * routes through the shared click handler into the CurrentPanel setter, which keeps each panel's
 * Active flag in step with the checked button and then raises CurrentPanelChanged. AdjustSize runs
 * after each AddPanel and on every resize: it stretches items to the control's width and shares
 * leftover height among Fill-docked items. The nested StackRenderer draws the buttons, and the
 * bottom toggle button only raises ExpandButtonClicked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Linq;
using BranoZa.Components.Core.Properties;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// VS2013에서 추가되고 VS2015에서 그 기능이 보강된 Start Page에 나오는 TabBox와 비슷한
    /// 기능을 제공하는 UserControl이다.
    /// </summary>
    public partial class StackPanel : UserControl, ILocalizable
    {
        /// <summary>
        /// Installed as the strip's renderer in the constructor, which also gives it the
        /// new-features badge image.
        /// </summary>
        private StackPanel.StackRenderer renderer = new StackRenderer();
        /// <summary>
        /// One delegate instance is attached to every added item, so all buttons share the same
        /// selection logic; it must exist before any AddPanel call.
        /// </summary>
        private EventHandler buttonClicked;
        private IContainer components;
        /// <summary>
        /// Font given to every button created by AddPanel(panel); the height overload switches to
        /// buttonSTextFont for short buttons. Both are static and shared by all StackPanel
        /// instances.
        /// </summary>
        private static Font buttonBTextFont = new Font(SystemFonts.DefaultFont.FontFamily, 10.5f);
        private static Font buttonSTextFont = new Font(SystemFonts.DefaultFont.FontFamily, 10.5f);

        #region Public Events
        /// <summary>
        /// 해당 객체의 CurrentPanel이 바뀔 때 발생하는 이벤트이다.
        /// </summary>
        public event EventHandler CurrentPanelChanged;

        /// <summary>
        /// Raised on each click of the bottom toggle; the control does not flip IsExpand itself, so
        /// a handler has to set IsExpand to change the arrow image.
        /// </summary>
        public event EventHandler ExpandButtonClicked;
        #endregion

        #region Constructor
        /// <summary>
        /// 생성자
        /// </summary>
        public StackPanel()
        {
            // Must run first, because the lines below use button and stackStrip, which are created
            // here.
            InitializeComponent();
            DoubleBuffered = true;
            
            // Drawn on buttons whose panel reports HasNewFeatures but has no notify icon.
            renderer.NewFeatures = Resources.ico_new_xS;
            this.Renderer = renderer;

            // Created here so that AddPanel can attach this same instance to each item.
            buttonClicked = new EventHandler(OnButtonClicked);

            button.ExpandNormalImage = Resources.pane_resize_opened_rest;
            button.ExpandMouseOverImage = Resources.pane_resize_opened_hover;
            button.CollapsedNormalImage = Resources.pane_resize_closed_rest;
            button.COllapsedMouseOverImage = Resources.pane_resize_closed_hover;

            // The lambda ignores the click arguments and always raises ExpandButtonClicked with
            // EventArgs.Empty.
            button.Click += (sender, e) => { OnExpandButtonClicked(); };
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Button에 설정되는 ContextPanel 개체의 컬렉션을 가져온다.
        /// </summary>
        public IEnumerable<ToolStripItem> Items
        {
            get
            {
                // Cast and Select are lazy, so the sequence reads the strip's items when it is
                // enumerated, not when the property is read.
                return stackStrip.Items.Cast<ToolStripItem>().Select(p => p);
            }
        }

        /// <summary>
        /// Forwards to the toggle button, whose setter invalidates it so the expanded or collapsed
        /// image is redrawn.
        /// </summary>
        public bool IsExpand
        {
            set
            {
                button.IsExpand = value;
            }
            get
            {
                return button.IsExpand;
            }
        }

        /// <summary>
        /// Write-only; it affects only items already in the strip, and items added later get
        /// AutoToolTip false from AddPanel.
        /// </summary>
        public bool AutoToolTip
        {
            set
            {
                foreach (ToolStripItem toolStrip in stackStrip.Items)
                {
                    toolStrip.AutoToolTip = value;
                }
            }
        }

        /// <summary>
        /// The getter returns the panel of the first checked item. The setter does nothing when the
        /// value is unchanged, so the event is never raised for a repeated selection; null clears
        /// Active on every panel.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentPanel CurrentPanel
        {
            get
            {
                return stackStrip.CurrentPanel;
            }
            set
            {
                if (stackStrip.CurrentPanel != value)
                {
                    // Sets Active on the chosen panel and clears it only on panels that currently
                    // have it, so unaffected panels are left untouched.
                    foreach (ContentPanel panel in Panels)
                    {
                        if (panel == value)
                            panel.Active = true;
                        else if (panel.Active)
                            panel.Active = false;
                    }
                    // Active flags and check marks are both updated before the event fires, so
                    // CurrentPanelChanged handlers see a consistent state.
                    stackStrip.CurrentPanel = value;
                    OnCurrentPanelChanged(EventArgs.Empty);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolStripRenderer Renderer
        {
            get { return stackStrip.Renderer; }
            set { stackStrip.Renderer = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContentPanel[] Panels
        {
            // Builds a new array on each read, in strip order, skipping items that are not
            // IStackToolStripItem or have no panel.
            get
            {
                List<ContentPanel> panels = new List<ContentPanel>();
                foreach (ToolStripItem item in stackStrip.Items)
                {
                    IStackToolStripItem stackItem = item as IStackToolStripItem;
                    if (stackItem != null && stackItem.Panel != null)
                        panels.Add(stackItem.Panel);
                }
                return panels.ToArray();
            }
        }

        /// <summary>
        /// This is the strip's own Padding, which the designer sets to 8 pixels at the top;
        /// AdjustSize counts its vertical part as used height.
        /// </summary>
        [Category("Appearance")]
        public Padding InnerPadding
        {
            get { return stackStrip.Padding; }
            set { stackStrip.Padding = value; }
        }
        
        protected virtual void OnExpandButtonClicked()
        {
            if (ExpandButtonClicked != null)
            {
                ExpandButtonClicked.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            
        }
        #region Public Methods

        /// <summary>
        /// Wraps the panel in a fixed 148x40 StackToolStripButton and copies its text and image.
        /// Because the item is added before CurrentPanel is set, an Active panel becomes the
        /// selection and deactivates any previously selected one.
        /// </summary>
        public ToolStripItem AddPanel(ContentPanel panel)
        {

            var item = new StackToolStripButton(panel);
            item.Text = panel.Text;
            item.Margin = new Padding(0, 0, 0, 0);
            item.Image = panel.Image;
            item.Font = buttonBTextFont;
            item.ImageScaling = ToolStripItemImageScaling.None;
            item.AutoToolTip = false;
            item.Click += buttonClicked;
            // The item must be in the strip before the CurrentPanel assignment, because both
            // setters find buttons by walking the strip's items.
            this.stackStrip.Items.Add(item);

            if (panel.Active)
            {
                CurrentPanel = panel;
            }

            AdjustSize();
            // Keeps the button text in sync when the panel's Text changes later.
            panel.TextChanged += panel_TextChanged;

            return item;
        }



        /// <summary>
        /// Builds the button through AddPanel(panel), so AdjustSize has already run with the
        /// default 40-pixel height. For example, a height of 30 is below DEFAULT_HEIGHT and gets
        /// buttonSTextFont.
        /// </summary>
        public ToolStripItem AddPanel(ContentPanel panel, int height)
        {
            ToolStripItem button = AddPanel(panel);
            button.Height = height;
            button.AutoToolTip = false;

            if (height < StackToolStripButton.DEFAULT_HEIGHT)
            {
                button.Font = buttonSTextFont;
            }

            panel.TextChanged += panel_TextChanged;
            return button;
        }

        /// <summary>
        /// Localize이 가능한 ToolStripItem Interface
        /// </summary>
        /// <param name="panel">Panel 변수</param>
        /// <param name="button">Button 객체</param>
        public void AddPanel(ContentPanel panel, ToolStripItem button)
        {
            // Items that do not implement IStackToolStripItem are ignored without any error.
            // Unlike the other overloads, this one leaves text, font and TextChanged tracking to
            // the caller.
            if (!(button is IStackToolStripItem))
                return;


            button.Click += buttonClicked;
            button.AutoToolTip = false;

            this.stackStrip.Items.Add(button);

            if (panel.Active)
            {
                CurrentPanel = panel;
            }

            AdjustSize();
        }

        /// <summary>
        /// Looks the button up through Find(panel), which matches only StackToolStripButton, so
        /// items added through the ToolStripItem overload are not renamed.
        /// </summary>
        void panel_TextChanged(object sender, EventArgs e)
        {
            ContentPanel panel = sender as ContentPanel;
            if (panel != null)
            {
                ToolStripItem toolStripItem = Find(panel);
                if (toolStripItem != null)
                    toolStripItem.Text = panel.Text;
            }
        }

        /// <summary>
        /// Compares panels by reference and returns the first matching button, or null.
        /// </summary>
        private ToolStripItem Find(ContentPanel panel)
        {
            foreach (ToolStripItem item in stackStrip.Items)
            {
                StackToolStripButton stackToolStripButton = item as StackToolStripButton;
                if (stackToolStripButton != null)
                {
                    if (stackToolStripButton.Panel == panel)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Passes the call to each item that implements ILocalizable; a StackToolStripButton
        /// localizes its panel and then copies the new text.
        /// </summary>
        public void Localize()
        {
            foreach (ToolStripItem item in stackStrip.Items)
            {
                ILocalizable localizable = item as ILocalizable;
                if (localizable != null)
                    localizable.Localize();
            }
        }

        /// <summary>
        /// Requires the exact runtime type, so a panel of a derived type does not match; returns
        /// the first match in strip order.
        /// </summary>
        public ContentPanel Find(Type type)
        {
            foreach (ToolStripItem item in stackStrip.Items)
            {
                IStackToolStripItem stackItem = item as IStackToolStripItem;
                if (stackItem != null && stackItem.Panel != null && stackItem.Panel.GetType() == type)
                    return stackItem.Panel;
            }
            return null;
        }

        /// <summary>
        /// Uses string ==, which compares by ordinal value, and returns the first panel whose
        /// PanelName matches.
        /// </summary>
        public ContentPanel FindByPanelName(string panelName)
        {
            foreach (ToolStripItem item in stackStrip.Items)
            {
                IStackToolStripItem stackItem = item as IStackToolStripItem;
                if (stackItem != null && stackItem.Panel != null && stackItem.Panel.PanelName == panelName)
                    return stackItem.Panel;
            }
            return null;
        }

        #endregion

        #region Private Implementation

        protected virtual void OnCurrentPanelChanged(EventArgs e)
        {
            if (CurrentPanelChanged != null)
            {
                CurrentPanelChanged.Invoke(this, e);
            }
        }

        /// <summary>
        /// The sender is the clicked item; its panel goes through the CurrentPanel setter, so
        /// clicking the selected button again does nothing.
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs e)
        {
            IStackToolStripItem item = sender as IStackToolStripItem;
            if (item != null)
            {
                CurrentPanel = item.Panel;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Recomputes item sizes on every resize so Fill-docked items follow the control's
            // height.
            AdjustSize();
        }

        /// <summary>
        /// Example: padding 0,8,0,0 gives 8; two fixed items of 40 with no margin bring the total
        /// to 88. With a client height of 300 and a control Margin.Vertical of 6, remain is 300 -
        /// 94 = 206, so a single Fill item becomes 206 high.
        /// </summary>
        private void AdjustSize()
        {
            int buttonHeights, filldockCount, remain;

            buttonHeights = stackStrip.Padding.Vertical;

            filldockCount = 0;
            foreach (ToolStripItem item in stackStrip.Items)
            {
                // Every item is stretched to the control's width, overriding the 148-pixel default
                // width.
                item.Width = this.Width;
                if (item.Dock != DockStyle.Fill)
                    buttonHeights += item.Height + item.Margin.Vertical;
                else
                    filldockCount++;
            }

            remain = this.ClientRectangle.Height - (buttonHeights + this.Margin.Vertical);

            // If the remaining space is not larger than the number of Fill items, or each share
            // would be at most 1 pixel, Fill items keep their previous heights.
            if (filldockCount != 0 && remain > filldockCount)
            {
                int eachFillSize = remain / filldockCount;
                if (eachFillSize > 1)
                {
                    foreach (ToolStripItem item in stackStrip.Items)
                    {
                        if (item.Dock == DockStyle.Fill)
                            item.Height = eachFillSize;
                    }
                }
            }
        }

        /// <summary>
        /// Inside StackPanel this nested class hides System.Windows.Forms.Button, so the designer's
        /// new Button() creates this toggle. It paints a gradient background and one of four images
        /// chosen by expand state and hover.
        /// </summary>
        private class Button : System.Windows.Forms.Button
        {
            private static readonly Color background_normal_begin = Color.FromArgb(252, 252, 252);
            private static readonly Color background_normal_end = Color.FromArgb(221, 221, 221);
            private static readonly Color background_mouseover_begin = Color.FromArgb(227, 227, 227);
            private static readonly Color background_mouseover_end = Color.FromArgb(195, 195, 195);
            private static readonly Color background_line = Color.FromArgb(204, 204, 204);

            internal bool IsExpand
            {
                get { return isExpand; }
                set
                {
                    isExpand = value;
                    Invalidate();
                }
            }
            /// <summary>
            /// Starts expanded, so the expanded images are drawn until IsExpand is set to false.
            /// </summary>
            private bool isExpand = true;
            internal Button()
            {
                DoubleBuffered = true;
            }
            internal Image ExpandNormalImage { get; set; }
            internal Image ExpandMouseOverImage { get; set; }
            internal Image CollapsedNormalImage { get; set; }
            internal Image COllapsedMouseOverImage { get; set; }
            /// <summary>
            /// Base painting is not called, so the whole appearance comes from this method: a
            /// gradient background, top and bottom border lines, and an image at the top-left
            /// corner.
            /// </summary>
            protected override void OnPaint(PaintEventArgs pevent)
            {
                Graphics g = pevent.Graphics;
                // Hover is read from the cursor position at paint time rather than tracked through
                // mouse events.
                bool isMouseOver = MouseIsOver;

                if (isMouseOver)
                {
                    using (LinearGradientBrush normalBgBrush = new LinearGradientBrush(pevent.ClipRectangle,
                        background_mouseover_begin, background_mouseover_end, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(normalBgBrush, pevent.ClipRectangle);
                    }
                }
                else
                {
                    using (LinearGradientBrush normalBgBrush = new LinearGradientBrush(pevent.ClipRectangle,
                        background_normal_begin, background_normal_end, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(normalBgBrush, pevent.ClipRectangle);
                    }
                }

                // 왼쪽 상단에서 오른쪽 상단까지 점
                Point left_top = new Point(pevent.ClipRectangle.Left, pevent.ClipRectangle.Top);
                Point right_top = new Point(pevent.ClipRectangle.Right, pevent.ClipRectangle.Top);

                // 왼쪽 하단에서 오른쪽 하단까지 점
                Point left_bottom = new Point(pevent.ClipRectangle.Left, pevent.ClipRectangle.Bottom - 1);
                // Bottom is one past the last row, so subtracting 1 puts the line on the last
                // visible row.
                Point right_bottom = new Point(pevent.ClipRectangle.Right, pevent.ClipRectangle.Bottom - 1);

                using (Pen line_pen = new Pen(background_line))
                {
                    g.DrawLine(line_pen, left_top, right_top);
                    g.DrawLine(line_pen, left_bottom, right_bottom);
                }

                if (isExpand)
                {
                    if (isMouseOver)
                    {
                        g.DrawImage(ExpandMouseOverImage, Point.Empty);
                    }
                    else
                    {
                        g.DrawImage(ExpandNormalImage, Point.Empty);
                    }
                }
                else
                {
                    if (isMouseOver)
                    {
                        g.DrawImage(COllapsedMouseOverImage, Point.Empty);
                    }
                    else
                    {
                        g.DrawImage(CollapsedNormalImage, Point.Empty);
                    }
                }
            }

            /// <summary>
            /// Bounds are in the parent's coordinates, so the parent converts them to screen
            /// coordinates to compare with the screen-based MousePosition; without a parent the
            /// result is false.
            /// </summary>
            private bool MouseIsOver
            {
                get
                {
                    if (this.Parent == null)
                        return false;

                    return this.Parent.RectangleToScreen(this.Bounds).Contains(MousePosition);
                }
            }
        }

        /// <summary>
        /// Holds no selection of its own; CurrentPanel is derived from and written to the items'
        /// Checked flags.
        /// </summary>
        private class StackToolStrip : ToolStrip
        {
            public StackToolStrip()
            {
                DoubleBuffered = true;
            }

            /// <summary>
            /// StackToolStripButton의 개체인 Panel에서 Checked된 Panel을 얻어온다.
            /// </summary>
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            [Browsable(false)]
            public ContentPanel CurrentPanel
            {
                get
                {
                    foreach (ToolStripItem item in Items)
                    {
                        IStackToolStripItem button = item as IStackToolStripItem;
                        if (button != null)
                        {
                            if (button.Checked)
                                return button.Panel;
                        }
                    }
                    return null;
                }
                // Checks every item whose panel reference equals the value and unchecks all other
                // items, keeping at most one selected panel.
                set
                {
                    foreach (ToolStripItem item in Items)
                    {
                        IStackToolStripItem button = item as IStackToolStripItem;
                        if (button != null)
                        {
                            if (button.Panel == value)
                                button.Checked = true;
                            else
                                button.Checked = false;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// AutoSize is turned off so the fixed Size set here, and any height set by AddPanel or
        /// AdjustSize, is kept.
        /// </summary>
        private class StackToolStripButton : ToolStripButton, ILocalizable, IStackToolStripItem
        {
            private ContentPanel panel;
            public const int DEFAULT_WIDTH = 148;
            /// <summary>
            /// AddPanel(panel, height) uses this as the height below which the smaller text font is
            /// used.
            /// </summary>
            public const int DEFAULT_HEIGHT = 40;
            public StackToolStripButton(ContentPanel panel)
            {
                this.panel = panel;

                AutoSize = false;
                Size = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);
            }

            public ContentPanel Panel
            {
                get { return panel; }
            }

            /// <summary>
            /// The panel localizes first, so the text copied afterwards is the updated one.
            /// </summary>
            public void Localize()
            {
                panel.Localize();
                this.Text = panel.Text;
            }

            /// <summary>
            /// Explicitly maps the interface flag onto ToolStripButton.Checked, which the renderer
            /// reads to pick the checked background and white text.
            /// </summary>
            bool IStackToolStripItem.Checked
            {
                get
                {
                    return this.Checked;
                }
                set
                {
                    this.Checked = value;
                }
            }
        }

        /// <summary>
        /// Draws StackToolStripButton items itself and passes every other item type to the
        /// professional renderer's base behavior.
        /// </summary>
        private class StackRenderer : ToolStripProfessionalRenderer
        {
            private static readonly Color buttonCheckedColor_Begin = Color.FromArgb(61, 132, 203);
            private static readonly Color buttonCheckedColor_End = Color.FromArgb(38, 113, 191);
            private static readonly Color buttonSelectedColor_Begin = Color.FromArgb(223, 226, 229);
            private static readonly Color buttonSelectedColor_End = Color.FromArgb(185, 200, 217);
            private static readonly Color buttonInvalidColor = Color.FromArgb(128, 128, 128, 128);
            /// <summary>
            /// Used as the text's left offset when the button has no image.
            /// </summary>
            const int imageAndTextMargin = 8;
            const int gradientWidth = 59;
            const int separatorStart = gradientWidth + 1;

            public StackRenderer()
            {
                RoundedEdges = false;
            }

            /// <summary>
            /// The item image is drawn at the left margin and centred vertically; for example,
            /// height 40 and image height 32 give y = 20 - 16 = 4. A badge is then drawn over the
            /// bottom-left corner.
            /// </summary>
            protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
            {
                StackToolStripButton item = e.Item as StackToolStripButton;
                if (item != null)
                {
                    // Draw the image.
                    if (item.Image != null)
                    {
                        int x_pos = item.Margin.Left;
                        int y_pos = (item.Height / 2) - (item.Image.Height / 2);
                        e.Graphics.DrawImage(item.Image, x_pos, y_pos, item.Image.Width, item.Image.Height);
                    }

                    if (item.Panel != null)
                    {
                        Image notifyImage = null;
                        // NotifyIcon과 NewFeatures를 그림.
                        if (item.Panel.HasNotifyIcon)
                        {
                            notifyImage = item.Panel.NotifyIcon;
                        }
                        else if (item.Panel.HasNewFeatures)
                        {
                            notifyImage = NewFeatures;
                        }

                        // NotifyIcon을 그림
                        if (notifyImage != null)
                        {
                            int x_pos = 0;
                            // Aligns the badge with the bottom edge; for example, 40 - 16 = 24 for
                            // a 16-pixel badge.
                            int y_pos = (e.Item.Height - notifyImage.Height);

                            e.Graphics.DrawImage(notifyImage, new Point(x_pos, y_pos));
                        }
                    }
                }
                else
                {
                    base.OnRenderItemImage(e);
                }
            }

            /// <summary>
            /// The text is white on the checked blue background, black otherwise, and gray when
            /// disabled. Antialiasing applies only to fonts under 9 points, so the 10.5-point
            /// defaults keep the current hint.
            /// </summary>
            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                StackToolStripButton item = e.Item as StackToolStripButton;
                if (item != null)
                {
                    // 텍스트 표기색
                    Color textColor = Color.Black;
                    if (item.Enabled)
                    {
                        if (item.Checked)
                            textColor = Color.White;
                    }
                    else
                    {
                        textColor = Color.FromArgb(85, 85, 85);
                    }
                    float fontSize = e.Item.Font.Size;
                    if (fontSize < 9.0)
                        e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    // With an image, the text starts 6 pixels after it; for example, left margin 0
                    // and a 32-pixel image give x = 38.
                    int x = (item.Image == null ? item.Margin.Left + imageAndTextMargin : item.Margin.Left + item.Image.Width + 6);
                    SizeF stringPt = e.Graphics.MeasureString(item.Text, item.Font);
                    // Centres the measured text height within the button height.
                    var y = item.Height / 2 - (int)(stringPt.Height / 2);
                    using (Brush textBrush = new SolidBrush(textColor))
                    {
                        e.Graphics.DrawString(item.Text, item.Font, textBrush, x, y);
                    }
                }
                else
                {
                    base.OnRenderItemText(e);
                }
            }

            /// <summary>
            /// Chooses the background in priority order: disabled, then checked, then hovered
            /// (Selected), and plain white otherwise.
            /// </summary>
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                StackToolStripButton item = e.Item as StackToolStripButton;
                if (item != null)
                {
                    Rectangle rect = new Rectangle(Point.Empty, item.Size);

                    if (!e.Item.Enabled)
                    {
                        using (SolidBrush solid = new SolidBrush(Color.FromArgb(245, 244, 234)))
                        {
                            e.Graphics.FillRectangle(solid, rect);
                        }
                    }
                    else if (item.Checked)
                    {
                        using (LinearGradientBrush normalBgBrush = new LinearGradientBrush(rect,
                        buttonCheckedColor_Begin, buttonCheckedColor_End, LinearGradientMode.Vertical))
                        {
                            e.Graphics.FillRectangle(normalBgBrush, rect);
                        }
                    }
                    else if (item.Selected)
                    {
                        using (LinearGradientBrush normalBgBrush = new LinearGradientBrush(rect,
                        buttonSelectedColor_Begin, buttonSelectedColor_End, LinearGradientMode.Vertical))
                        {
                            e.Graphics.FillRectangle(normalBgBrush, rect);
                        }
                    } 
                    else
                    {
                        using (SolidBrush solid = new SolidBrush(Color.White))
                        {
                            e.Graphics.FillRectangle(solid, rect);
                        }
                    }
                }
                else
                {
                    base.OnRenderButtonBackground(e);
                }
            }

            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                // Fills the strip white behind the items.
                e.Graphics.FillRectangle(Brushes.White, e.AffectedBounds);
            }

            /// <summary>
            /// Left empty, so no border is drawn around the strip.
            /// </summary>
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {

            }

            protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
            {
                base.OnRenderOverflowButtonBackground(e);
            }

            /// <summary>
            /// Builds an octagon whose corners are cut diagonally by cut pixels; for a 100x40
            /// rectangle at the origin with cut 4, the path runs from (4,0) to (96,0) and then to
            /// (100,4). The caller owns the returned GraphicsPath, which is IDisposable.
            /// </summary>
            public static GraphicsPath CreateSmoothRectangle(Rectangle rect, int cut)
            {
                GraphicsPath path = new GraphicsPath();
                path.StartFigure();
                path.AddLine(rect.Left + cut, rect.Top, rect.Right - cut, rect.Top);
                path.AddLine(rect.Right - cut, rect.Top, rect.Right, rect.Top + cut);
                path.AddLine(rect.Right, rect.Top + cut, rect.Right, rect.Bottom - cut);
                path.AddLine(rect.Right, rect.Bottom - cut, rect.Right - cut, rect.Bottom);
                path.AddLine(rect.Right - cut, rect.Bottom, rect.Left + cut, rect.Bottom);
                path.AddLine(rect.Left + cut, rect.Bottom, rect.Left, rect.Bottom - cut);
                path.AddLine(rect.Left, rect.Bottom - cut, rect.Left, rect.Top + cut);
                path.AddLine(rect.Left, rect.Top + cut, rect.Left + cut, rect.Top);

                path.CloseFigure();
                return path;
            }

            /// <summary>
            /// Badge image for panels with new features, assigned by the StackPanel constructor.
            /// </summary>
            public Image NewFeatures { get; set; }
        }
    }
}
