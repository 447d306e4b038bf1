/*
 * A tab page that serves as one wizard step. It carries a title, a description, an order and links
 * to the previous and next pages, plus navigation flags that each come with a change event.
 * Setting CanCancel, CanGoNext, CanGoPrev or IsSelected raises the matching event, so subscribers
 * can react. When painted, the page draws its title in bold at the top left and two grey rules
 * that mark the header and the footer.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace BranoZa.Components.DeviceSetting
{
    public class WizardPage : TabPage
    {
        /// <summary>
        /// A bold version of the default control font at the same size, created once and shared by
        /// every page.
        /// </summary>
        private static Font titleFont = new Font(Control.DefaultFont.FontFamily, Control.DefaultFont.Size, FontStyle.Bold);

        public static Font TitleFont
        {
            get { return titleFont; }
        }

        /// <summary>
        /// Order, Next and Prev are hidden from the property grid and are not written out by the
        /// designer, so they can only be set from code at run time.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Order { get; set; }

        [DefaultValue("")]
        // タイトル
        public string Title { get; set; }

        [DefaultValue("")]
        // 説明
        public string Description { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        // キャンセル可能か
        public bool CanCancel
        {
            get { return this.canCancel; }
            set
            {
                // Unlike CanGoPrev and IsSelected, this setter raises CanCancelChanged on every
                // assignment, even when the value does not change.
                this.canCancel = value;
                this.OnCanCancelChanged();
            }
        }
        bool canCancel = false;
        public event EventHandler CanCancelChanged;
        protected virtual void OnCanCancelChanged()
        {
            if (this.CanCancelChanged != null)
            {
                this.CanCancelChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WizardPage Next { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WizardPage Prev { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        // next可能か
        public bool CanGoNext
        {
            get { return this.canGoNext; }
            set
            {
                // This setter also raises its event on every assignment, so setting true twice
                // fires CanGoNextChanged twice.
                this.canGoNext = value;
                this.OnCanGoNextChanged();
            }
        }
        bool canGoNext = false;
        public event EventHandler CanGoNextChanged;
        protected virtual void OnCanGoNextChanged()
        {
            if (this.CanGoNextChanged != null)
            {
                this.CanGoNextChanged(this, EventArgs.Empty);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        // prev可能か
        public bool CanGoPrev
        {
            get { return this.canGoPrev; }
            set
            {
                // Only a real change raises CanGoPrevChanged; assigning the current value does
                // nothing.
                if (this.canGoPrev != value)
                {
                    this.canGoPrev = value;
                    this.OnCanGoPrevChanged();
                }
            }
        }
        bool canGoPrev = false;
        public event EventHandler CanGoPrevChanged;
        protected virtual void OnCanGoPrevChanged()
        {
            if (this.CanGoPrevChanged != null)
            {
                this.CanGoPrevChanged(this, EventArgs.Empty);
            }
        }

        // ページが表示されているか
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                // IsSelected uses the same change check, and it starts as false, so setting it to
                // false first raises no SelectionChanged.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnSelectionChanged();
                }
            }
        }
        bool isSelected = false;
        public event EventHandler SelectionChanged;
        protected virtual void OnSelectionChanged()
        {
            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // A null or empty title is not drawn. Otherwise the title is drawn at (23, 15), above
            // the header rule at y = 53.
            if (!string.IsNullOrEmpty(this.Title))
            {
                e.Graphics.DrawString(this.Title, TitleFont, SystemBrushes.ControlText, 23f, 15f);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base background is painted first so that the rules drawn next sit on top of it.
            // Each rule is 2 pixels wide, grey (160, 160, 160), and runs from x = 12 to width −
            // 13; for example, a page 500 pixels wide gets rules from 12 to 487.
            base.OnPaintBackground(e);

            // header/footer
            using (Pen pen = new Pen(Color.FromArgb(160, 160, 160), 2f))
            {
                // Positions come from ClientRectangle, so when only part of the page is repainted
                // the rules still follow the page bounds rather than the dirty area.
                e.Graphics.DrawLine(pen, new Point(12, 53), new Point(this.ClientRectangle.Width - 13, 53));
                // The footer rule is drawn on the last pixel row of the client area; for example, a
                // height of 400 puts it at y = 399.
                e.Graphics.DrawLine(pen, new Point(12, this.ClientRectangle.Height - 1), new Point(this.ClientRectangle.Width - 13, this.ClientRectangle.Height - 1));
            }
        }
    }
}
