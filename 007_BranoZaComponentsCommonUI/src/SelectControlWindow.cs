/*
 * Builds a borderless white panel of checkboxes, one per value of the enum TWEnum, laid out in a
 * two-column table. Each box shows the ImageList image and the text for its value's name.
 * SelectList reads and writes the checked set, and CheckChanged is raised on every checkbox
 * change. Each box is custom-painted and gets a minimum size from its measured text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public partial class SelectControlWindow<TWEnum> : UserControl
    {

        public Dictionary<TWEnum, CheckBox> CheckBoxList
        {
            get
            {
                return checkBoxList;
            }
        }

        public event EventHandler CheckChanged;
        /// <summary>
        /// One checkbox per enum value, filled in the constructor.
        /// </summary>
        protected Dictionary<TWEnum, CheckBox> checkBoxList = new Dictionary<TWEnum, CheckBox>();
        
        public SelectControlWindow(ImageList imageList)
		{
			InitializeComponent();
			BackColor = Color.White;
            BorderStyle = BorderStyle.None;
            
            checkBoxList.Clear();
            // TWEnum must be an enum type or Enum.GetValues throws; two names sharing a value
            // yield equal keys, and Add throws.
            foreach (TWEnum examplar in Enum.GetValues(typeof(TWEnum)))
            {
                CheckBox chkbox = CreateCheckBox(imageList, examplar);
                checkBoxList.Add(examplar, chkbox);
            }

            tableLayoutPanel.RowStyles.Clear();
            // Two columns, so rows are rounded up: 5 values need 3 rows, each auto-sized.
            tableLayoutPanel.RowCount = (checkBoxList.Count + 1) / 2;
            for (int i = 0; i < tableLayoutPanel.RowCount; i++)
            {
                RowStyle style = new RowStyle(SizeType.AutoSize);
                tableLayoutPanel.RowStyles.Add(style);
            }
            tableLayoutPanel.Controls.AddRange(checkBoxList.Values.ToArray<CheckBox>());
            /* Then update the window size */
            Padding padding = container.Padding;
            // Trims the designer's 8-pixel top and bottom padding to 6.
            padding.Top -= 2;
            padding.Bottom -= 2;
            container.Padding = padding;
        }

	    protected override void OnPaint(PaintEventArgs e)
		{
            base.OnPaint(e);
            // Width and height minus one keep the 1-pixel gray border inside the client area.
            Rectangle rect = new Rectangle(0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
            e.Graphics.DrawRectangle(Pens.Gray, rect);
		}

        private void chkbox_TextChanged(object sender, EventArgs e)
        {
            ChangeCheckBoxMinimumSize((CheckBox)sender);
        }

        /// <summary>
        /// Paints over the checkbox's own drawing. The image goes at x = 16, centred vertically. A
        /// BackColor fill from the image's right edge then erases the default image and text, and
        /// the text is drawn 1 pixel after the image.
        /// </summary>
        private void chkbox_Paint(object sender, PaintEventArgs e)
        {
            CheckBox chkbox = (CheckBox)sender;
            // Draw image and on left
			Rectangle imageRect = new Rectangle();
            // chkbox.Image comes from the ImageList by the enum name and is used without a null
            // check, so the list needs an image for every value.
            Image image = chkbox.Image;
			imageRect.X = chkbox.ClientRectangle.X + 13 + 3;
			imageRect.Y = (chkbox.ClientRectangle.Height - chkbox.Image.Height) / 2;
			imageRect.Width = image.Width;
			imageRect.Height = image.Height;
            e.Graphics.DrawImage(image, imageRect);
            
            e.Graphics.FillRectangle(new SolidBrush(chkbox.BackColor), imageRect.Right, chkbox.ClientRectangle.Y, chkbox.ClientRectangle.Width, chkbox.ClientRectangle.Height);
            // Draw text on right of the image
			Point textLocation = new Point();
			textLocation.X = imageRect.Right + 1;
            textLocation.Y = (chkbox.ClientRectangle.Height - chkbox.Font.Height) / 2;
            e.Graphics.DrawString(chkbox.Text, chkbox.Font, new SolidBrush(chkbox.ForeColor), textLocation);
        }
        private void chkbox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CheckChanged != null)
            {
                this.CheckChanged(this, new EventArgs());
            }
        }

		public List<TWEnum> SelectList
        {
            get
            {
                List<TWEnum> list = new List<TWEnum>();
                foreach (KeyValuePair<TWEnum, CheckBox> pair in checkBoxList)
                {
                    if (pair.Value.Checked)
                    {
                        list.Add(pair.Key);
                    }
                }
                return list;
            }
            set
            {
                // Clears every box, then checks the given ones, and each change raises
                // CheckChanged. A value missing from the dictionary throws KeyNotFoundException
                // after the clear has already happened.
                foreach (TWEnum key in checkBoxList.Keys)
                {
                    checkBoxList[key].Checked = false;
                }
                foreach (TWEnum userChatState in value)
                {
                    checkBoxList[userChatState].Checked = true;
                }
            }
        }

        private CheckBox CreateCheckBox(ImageList imageList, TWEnum enumType)
        {
            CheckBox chkBox = new CheckBox();
            string imageKey = enumType.ToString();
        			
			chkBox.Margin = new Padding();
			chkBox.Padding = new Padding();
			chkBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            chkBox.ImageList = imageList;
            chkBox.ImageKey = imageKey;
            chkBox.TextImageRelation = TextImageRelation.ImageBeforeText;
            chkBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            chkBox.AutoSize = true;
            // Subscribed before Text is set, so the minimum size is computed for the initial text
            // too.
            chkBox.TextChanged += new EventHandler(chkbox_TextChanged);
            chkBox.Text = enumType.ToString();
            chkBox.Paint += new PaintEventHandler(chkbox_Paint);
            chkBox.CheckedChanged += new EventHandler(chkbox_CheckedChanged);
            
            return chkBox;
        }
        private void ChangeCheckBoxMinimumSize(CheckBox chkbox)
        {
            Size size = new Size();
            using(Graphics graphics = chkbox.CreateGraphics())
			{
				// Minimum width is the measured text plus 10, with a fixed height of 20; a
				// 42.7-pixel text gives 52.
				size.Width = (int)graphics.MeasureString(chkbox.Text, chkbox.Font).Width + 10;
			}
            size.Height = 20;
            chkbox.MinimumSize = size;
        }
    }
}
