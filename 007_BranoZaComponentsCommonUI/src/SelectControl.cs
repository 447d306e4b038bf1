/*
 * Builds a drop-down multi-select: a toggle button that, when turned on, shows a
 * SelectControlWindow of checkboxes over a cover panel holding a faded copy of the parent, and a
 * click on the cover closes it. Window and cover are moved into this control's parent, and the
 * window is positioned below the button in that parent's coordinates. The checked set is copied
 * when the window opens and compared when it closes. SelectionChanged fires only if the set
 * differs, ignoring order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// Selector button to choose the data type to be searched
    /// </summary>
    public abstract class SelectControl<TEnum> : UserControl
    {
        protected SelectControlButton button = null;
        public Panel MainContainer = null;
        public Panel ButtonContainer = null;
        public Panel RightContainer = null;
        protected SelectControlWindow<TEnum> window = null;
        protected Panel coverPanel = null;
        
        public event EventHandler SelectionChanged;

        private ListComparator<TEnum> selectListComparator = new ListComparator<TEnum>();
        /// <summary>
        /// Compares lists as multisets, ignoring order but not counts. [A, B] equals [B, A], while
        /// [A] against [A, A] fails because one A is left over.
        /// </summary>
        private class ListComparator<T>
        {
            private List<T> previousList = new List<T>();

            public List<T> PreviousList
            {
                get
                {
                    return previousList;
                }
                set
                {
                    // Stores a copy, so later changes to the passed list do not affect the
                    // snapshot.
                    previousList = new List<T>(value);
                }
            }

            public bool Equals(List<T> list)
            {
                // Works on a copy so each match can be removed once; a null list throws from the
                // List constructor.
                List<T> otherList = new List<T>(list);

                foreach (T key in previousList)
                {
                    if (otherList.Contains(key))
                    {
                        otherList.Remove(key);
                    }
                    else
                    {
                        return false;
                    }
                }

                if (otherList.Count != 0)
                {
                    return false;
                }

                return true;
            }
        }


        public SelectControl(ImageList imageList)
        {
            // InitializeComponent must run first, because it creates the button and containers
            // that InitializeUserComponent reads to place the window. The handlers are attached
            // only after the window has been added to this control, so that first parenting does
            // not run window_ParentChanged.
            InitializeComponent();
            InitializeUserComponent(imageList);

            button.ButtonStateChanged += new EventHandler(button_ButtonStateChanged);
            window.ParentChanged += new EventHandler(window_ParentChanged);
            window.VisibleChanged += new EventHandler(window_VisibleChanged);
        }

        private void InitializeComponent()
        {
            button = new SelectControlButton();
            MainContainer = new Panel();
            ButtonContainer = new Panel();
            RightContainer = new Panel();
            this.SuspendLayout();

            button.Dock = System.Windows.Forms.DockStyle.None;
            button.Location = new System.Drawing.Point(0, 0);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            button.Width = 100;
            button.Font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Bold);
            button.ForeColor = ColorPalette.ThemeBlue;

            ButtonContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            ButtonContainer.AutoSize = true;
            ButtonContainer.Location = new System.Drawing.Point(0, 0);
            ButtonContainer.Name = "ButtonContainer";
            ButtonContainer.Size = new System.Drawing.Size(100, 20);
            ButtonContainer.Controls.Add(button);


            RightContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            RightContainer.AutoSize = true;
            RightContainer.Location = new System.Drawing.Point(100, 0);
            RightContainer.Size = new System.Drawing.Size(200, 20);

            MainContainer.AutoSize = true;
            MainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            MainContainer.BackColor = Color.Transparent;
            MainContainer.Controls.Add(this.RightContainer);
            MainContainer.Controls.Add(this.ButtonContainer);
            
            this.Size = new System.Drawing.Size(300, 20);
            this.BorderStyle = BorderStyle.None;
            this.MinimumSize = new Size(100, 15);
            this.Controls.Add(this.MainContainer);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeUserComponent(ImageList imageList)
        {
            coverPanel = new Panel();
            window = new SelectControlWindow<TEnum>(imageList);
            window.Top = (Top + MainContainer.Top + ButtonContainer.Top + button.Bottom);
            window.Left = (Left + MainContainer.Left + ButtonContainer.Left + button.Left);
            coverPanel.Click += new EventHandler(coverPanel_Click);
            Controls.Add(window);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            ChangeLayout();
        }

        protected virtual void ChangeLayout()
        {
            // Puts RightContainer beside the button container across the remaining width. The
            // window goes below the button, at offsets summed in the parent's coordinates, since
            // OnParentChanged moves it there.
            RightContainer.Left = ButtonContainer.Width;
            RightContainer.Width = MainContainer.Width - ButtonContainer.Width;

            if (window != null)
            {
                window.Top = (Top + MainContainer.Top + ButtonContainer.Top + button.Bottom);
                window.Left = (Left + MainContainer.Left + ButtonContainer.Left + button.Left);
            }
        }

        private void coverPanel_Click(object sender, EventArgs e)
        {
            coverPanel.Visible = false;
            window.Visible = false;
            // Setting State raises no event, so the window is hidden here directly.
            button.State = SelectControlButton.ButtonState.Off;
        }

        /// <summary>
        /// Moves the cover along with the window. When OnParentChanged first removes the window,
        /// the cover is only detached. When the window joins the new parent, the cover joins it
        /// too, sized to the whole parent and kept hidden until the button turns on.
        /// </summary>
        private void window_ParentChanged(object sender, EventArgs e)
        {
            if (coverPanel.Parent != null)
            {
                coverPanel.Parent = null;
            }
            if (window.Parent != null)
            {
                window.Parent.Controls.Add(coverPanel);
                coverPanel.Size = window.Parent.Size;
            }
            coverPanel.BringToFront();
            coverPanel.Visible = false;
        }

        private void window_VisibleChanged(object sender, EventArgs e)
        {
            // The snapshot and the comparison both run only while SelectionChanged has a
            // subscriber.
            if (SelectionChanged != null)
            {
                if (window.Visible)
                {
                    selectListComparator.PreviousList = SelectList;
                }
                else
                {
                    if (!selectListComparator.Equals(SelectList))
                    {
                        SelectionChanged.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public string HeaderText
        {
            get
            {
                return button.Text;
            }
            set
            {
                button.Text = value;
                button.Refresh();
            }
        }
        public int GetTextRequireLength()
        {
            return button.GetTextRequireLength();
        }

        public int ButtonWidth
        {
            get
            {
                return ButtonContainer.Width;
            }
            set
            {
                ButtonContainer.Width = value;
                ChangeLayout();
            }
        }

        public virtual List<TEnum> SelectList
        {
            get
            {
                return window.SelectList;
            }
            set
            {
                window.SelectList = value;
            }
        }

        public virtual void Localize()
        {
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            // Uses only the button offsets, which match ChangeLayout only while MainContainer and
            // ButtonContainer sit at the origin.
            window.Top = (Top + button.Bottom);
            window.Left = (Left + button.Left);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Moves the window out of its current parent into this control's parent and hides it.
            // window.BringToFront keeps it above the cover panel that the parent change added.
            if (window.Parent != null)
            {
                window.Parent.Controls.Remove(window);
            }
            if (this.Parent != null)
            {
                this.Parent.Controls.Add(window);
                this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
            }
            window.BringToFront();
            window.Visible = false;
        }

        void Parent_SizeChanged(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                coverPanel.Size = this.Parent.Size;
            }
        }

        #region Handlers for button clicked, moved into, moved out and more.
        /// <summary>
        /// Runs on each mouse-state change of the button, not only on toggles, so hover and press
        /// also repeat this branch; the window opens only while State is On.
        /// </summary>
        private void button_ButtonStateChanged(object sender, EventArgs e)
        {
            ChangeLayout();
            if (button.State == SelectControlButton.ButtonState.On)
            {
                double transparency = 0.35;
                // The parent's bitmap is washed with white at alpha (int)(256 * 0.35) = 89 and
                // shown on the cover, so the window appears over a faded copy of the parent.
                Bitmap back = Functions.CaptureControl(coverPanel.Parent);
                using (Graphics g = Graphics.FromImage(back))
                {
                    g.FillRectangle(new SolidBrush(Color.FromArgb((int)(256 * transparency), Color.White)), coverPanel.ClientRectangle);
                }
                coverPanel.BackgroundImage = back;
                coverPanel.SendToBack();
                coverPanel.Visible = true;
                coverPanel.BringToFront();

                window.SendToBack();
                window.Visible = true;
                window.BringToFront();
            }
            else
            {
                // Hiding the window first raises VisibleChanged, which compares the selection and
                // may fire SelectionChanged.
                window.Visible = false;
                coverPanel.Visible = false;
            }
        }
        #endregion
    }
}
