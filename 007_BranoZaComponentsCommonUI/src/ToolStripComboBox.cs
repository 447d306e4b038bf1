/*
 * Wraps a second ComboBox inside the tool strip host's own ComboBox, docked to fill it, and routes
 * dropdown, style, selection, sorting and item members to that inner control. The constructor
 * creates the inner control once, and every forwarding member relies on that field already being
 * set. Events from the inner control are raised again with this item as sender. AutoSize stays
 * false because its setter throws values away.
 */
namespace BranoZa.Components.CommonUI
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ToolStripComboBox : System.Windows.Forms.ToolStripComboBox
	{
		/// <summary>
		/// Inner control that all forwarding members read and write. It is a child added to the
		/// base ComboBox, not the base ComboBox itself.
		/// </summary>
		private ComboBox comboBox;

		public ToolStripComboBox() : base()
		{
			SetupMyComboBox();
		}

		[Localizable(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		public new bool AutoSize
		{
			get { return base.AutoSize; }
			// Assigned values are discarded, so AutoSize keeps the false set in SetupMyComboBox
			// even when the designer writes true.
			set { }
		}

		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[DefaultValue(106)]
		public int DropDownHeight
		{
			get
			{
				return comboBox.DropDownHeight;
			}
			set
			{
				comboBox.DropDownHeight = value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		public new ComboBoxStyle DropDownStyle
		{
			get
			{
				return comboBox.DropDownStyle;
			}
			set
			{
				comboBox.DropDownStyle = value;
			}
		}

		public int DropDownWidth
		{
			get
			{
				return comboBox.DropDownWidth;
			}
			set
			{
				comboBox.DropDownWidth = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool DroppedDown
		{
			get
			{
				return comboBox.DroppedDown;
			}
			set
			{
				comboBox.DroppedDown = value;
			}
		}

		[Localizable(true)]
		public new FlatStyle FlatStyle
		{
			get
			{
				return comboBox.FlatStyle;
			}
			set
			{
				comboBox.FlatStyle = value;
			}
		}

		[Localizable(true)]
		[DefaultValue(true)]
		public bool IntegralHeight
		{
			get
			{
				return comboBox.IntegralHeight;
			}
			set
			{
				comboBox.IntegralHeight = value;
			}
		}

		[Browsable(false)]
		public new ComboBox.ObjectCollection Items
		{
			get
			{
				return comboBox.Items;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get
			{
				return comboBox.SelectedIndex;
			}
			set
			{
				comboBox.SelectedIndex = value;
			}
		}

		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItem
		{
			get
			{
				return comboBox.SelectedItem;
			}
			set
			{
				comboBox.SelectedItem = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedText
		{
			get
			{
				return comboBox.SelectedText;
			}
			set
			{
				comboBox.SelectedText = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionLength
		{
			get
			{
				return comboBox.SelectionLength;
			}
			set
			{
				comboBox.SelectionLength = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectionStart
		{
			get
			{
				return comboBox.SelectionStart;
			}
			set
			{
				comboBox.SelectionStart = value;
			}
		}

		[DefaultValue(false)]
		public bool Sorted
		{
			get
			{
				return comboBox.Sorted;
			}
			set
			{
				comboBox.Sorted = value;
			}
		}

		/// <summary>
		/// These hide the base item's events of the same names. Subscribers through a base-typed
		/// reference get the host's events, not the inner control's.
		/// </summary>
		public event EventHandler DropDown;
		public event EventHandler DropDownClosed;
		public event EventHandler SelectedIndexChanged;
		public event EventHandler TextUpdate;

		private void SetupMyComboBox()
		{
			//Failsafe
			if (comboBox != null) return;

			comboBox = new ComboBox();
			base.AutoSize = false;
			this.ComboBox.DrawMode = DrawMode.OwnerDrawFixed;
			// Copies the inner control's item height so the host's fixed-height rows match it.
			this.ComboBox.ItemHeight = comboBox.ItemHeight;
			comboBox.Dock = DockStyle.Fill;
			this.ComboBox.Controls.Add(comboBox);
			// The host stays a non-editable list. The inner control's style is set separately
			// through DropDownStyle.
			this.ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

			// Each handler raises this item's event only if it has subscribers, passing this item
			// as the sender.
			comboBox.DropDown += (sender, e) =>
			{
				if (this.DropDown != null)
				{
					DropDown(this, e);
				}
			};

			comboBox.DropDownClosed += (sender, e) =>
			{
				if (this.DropDownClosed != null)
				{
					DropDownClosed(this, e);
				}
			};

			comboBox.SelectedIndexChanged += (sender, e) =>
			{
				if (this.SelectedIndexChanged != null)
				{
					SelectedIndexChanged(this, e);
				}
			};

			comboBox.TextUpdate += (sender, e) =>
			{
				if (this.TextUpdate != null)
				{
					TextUpdate(this, e);
				}
			};
		}
	}
}
