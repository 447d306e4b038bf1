/*
 * Gray link label placed inside a DataGridView that is visible only while the grid has zero rows.
 * Attach wires it up: row changes toggle its visibility, each layout pass recentres it, and each
 * grid paint invalidates it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
	/// <summary>
	/// DataGridView関連のユーティル
	/// </summary>
	public class DataGridViewNoItemLinkLabel : LinkLabel, ILocalizable
	{
		protected DataGridView attachedDataGridView = null;

		public DataGridViewNoItemLinkLabel() : base()
		{
			Color c = Color.FromArgb(128, 128, 128);
			LinkBehavior = LinkBehavior.HoverUnderline;
			this.LinkColor = c;
			this.ActiveLinkColor = c;
			this.VisitedLinkColor = c;
			AutoSize = true;
			this.Text = "DataGridView is no Item.";
		}

		public DataGridViewNoItemLinkLabel(DataGridView dataGridView) : this()
		{
			Attach(dataGridView);
		}

		public virtual void Localize()
		{
		}

		protected virtual bool IsAvalable()
		{
			return attachedDataGridView.RowCount == 0;
		}

		public virtual void Attach(DataGridView dataGridView)
		{
			attachedDataGridView = dataGridView;
			// Visibility is set here because CollectionChanged fires only on later row changes, so
			// the current state is not reported otherwise.
			this.Visible = IsAvalable();
			dataGridView.Layout += new LayoutEventHandler(dataGridView_Layout);
			dataGridView.Rows.CollectionChanged += new CollectionChangeEventHandler(Rows_CollectionChanged);
			dataGridView.Controls.Add(this);

			dataGridView.Paint += new PaintEventHandler(dataGridView_Paint);
		}

		void dataGridView_Paint(object sender, PaintEventArgs e)
		{
			this.Invalidate();
		}

		protected virtual void Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			this.Visible = IsAvalable();
		}

		protected virtual void dataGridView_Layout(object sender, LayoutEventArgs e)
		{
			DataGridView dataGridView = sender as DataGridView;
			Point p = new Point();
			p.X = (dataGridView.Size.Width - this.Size.Width) / 2;
			// Centred, then moved down by half the header height; e.g. a 400x300 grid, a 100x20
			// label and 40 header give (150, 160).
			p.Y = (dataGridView.Size.Height - this.Size.Height) / 2 + dataGridView.ColumnHeadersHeight / 2;
			this.Location = p;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			// Focus is handed back to the parent so the label does not keep it.
			if (this.Parent != null)
			{
				this.Parent.Focus();
			}
			base.OnGotFocus(e);
		}
	}
}
