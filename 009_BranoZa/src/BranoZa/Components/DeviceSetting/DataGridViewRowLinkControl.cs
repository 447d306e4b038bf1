/*
 * Keeps one link label per grid row, drawn over a target column for rows whose device is not
 * managed. Attach subscribes to the grid's row collection and builds labels for rows already
 * present. Later Add, Remove and Refresh notifications create, drop or rebuild labels, which are
 * keyed by row. Text, target column and draw offset are pushed to every existing label when set
 * and copied into each new one. Clicks on a label are re-raised as LinkClicked, carrying the row's
 * device info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
	public class DataGridViewRowLinkControl : BranoZa.Components.Core.IDataGridViewRowLinkControl
	{
		private DataGridView attachedDataGridView;
		private string labelText;
		private int targetColumnIndex;
		private Size drawOffset;
		/// <summary>
		/// A row gets at most one label because the Add path checks ContainsKey before creating
		/// one.
		/// </summary>
		private Dictionary<DataGridViewRow, RowLinkLabel> rowLinkLabelList = new Dictionary<DataGridViewRow, RowLinkLabel>();

		public DataGridViewRowLinkControl()
		{
			// 仕様的なデフォルトを決める。
			this.labelText = "RowLinkLabel";
			TargetColumnIndex = 1;
		}

		public int TargetColumnIndex
		{
			get { return this.targetColumnIndex; }
			// Existing labels are updated too, so this can be set before or after Attach.
			set
			{
				this.targetColumnIndex = value;
				foreach (RowLinkLabel row in this.rowLinkLabelList.Values)
				{
					row.TargetColumnIndex = this.targetColumnIndex;
				}
			}
		}
		
		public Size DrawOffset
		{
			get { return this.drawOffset; }
			set
			{
				this.drawOffset = value;
				foreach (RowLinkLabel row in this.rowLinkLabelList.Values)
				{
					row.DrawOffset = this.drawOffset;
				}
			}
		}

		public void Attach(DataGridView view)
		{
			this.attachedDataGridView = view;
			this.attachedDataGridView.Rows.CollectionChanged += new CollectionChangeEventHandler(Rows_CollectionChanged);
			// Rows already in the grid are handled as one Add, so a grid filled before Attach
			// still gets labels.
			SyncRowCollection(CollectionChangeAction.Add);
			this.LabelText = this.labelText;
		}

		public event DeviceContentPanelEventHandler LinkClicked;

		public string LabelText
		{
			get { return this.labelText; }
			set
			{
				this.labelText = value;
				foreach (RowLinkLabel row in this.rowLinkLabelList.Values)
				{
					row.Text = value;
				}
			}
		}

		void Rows_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			this.SyncRowCollection(e.Action);
		}

		/// <summary>
		/// Remove drops the labels of rows that are no longer in the grid.
		/// </summary>
		void SyncRowCollection(CollectionChangeAction action)
		{
			DataGridView dataGrid = this.attachedDataGridView;

			// 要素が削除された場合は list を削除する。
			if (action == CollectionChangeAction.Refresh)
			{
				// Refresh disposes every label and empties the map, then falls through to the Add
				// branch below, which rebuilds labels for all current rows.
				foreach (KeyValuePair<DataGridViewRow, RowLinkLabel> pair in this.rowLinkLabelList)
				{
					pair.Value.LinkClicked -= new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
					dataGrid.Controls.Remove(pair.Value);
					pair.Value.Dispose();
				}
				this.rowLinkLabelList.Clear();
			}
			else if (action == CollectionChangeAction.Remove)
			{
				// Rows are collected first because removing Dictionary entries while enumerating
				// its keys throws.
				List<DataGridViewRow> removedRows = new List<DataGridViewRow>();
				foreach (DataGridViewRow row in this.rowLinkLabelList.Keys)
				{
					// A removed row no longer reports this grid as its DataGridView, which is how
					// removed rows are found.
					if (row.DataGridView != dataGrid)
					{
						removedRows.Add(row);
					}
				}
				foreach (DataGridViewRow row in removedRows)
				{
					RowLinkLabel label = this.rowLinkLabelList[row];
					label.LinkClicked -= new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
					dataGrid.Controls.Remove(label);
					label.Dispose();
					this.rowLinkLabelList.Remove(row);
				}
				// Return keeps Remove away from the Add branch and the throw below.
				return;
			}

			// 要素が追加された場合は list を追加する。
			if (action == CollectionChangeAction.Refresh || action == CollectionChangeAction.Add)
			{
				foreach(DataGridViewRow row in dataGrid.Rows)
				{
					if (!rowLinkLabelList.ContainsKey(row))
					{
						// New labels copy the current text, column and offset so they match labels
						// made earlier.
						RowLinkLabel label = new RowLinkLabel(row);
						label.Text = this.labelText;
						label.TargetColumnIndex = this.targetColumnIndex;
						label.DrawOffset = this.DrawOffset;
						label.LinkClicked += new LinkLabelLinkClickedEventHandler(linkLabel_LinkClicked);
						dataGrid.Controls.Add(label);
						this.rowLinkLabelList[row] = label;
					}
				}
			}
			else
			{
				// Any action other than Add, Remove or Refresh ends here.
				throw new ArgumentException("未対応：コレクション変更動作", "action");
			}

		}

		void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (this.LinkClicked != null)
			{
				// The sender is a RowLinkLabel, since this handler is attached only to labels
				// created in SyncRowCollection. The device info is the row's Tag, or null when the
				// Tag is not a CombinedDeviceInfo.
				DeviceContentPanelEventArgs arg = new DeviceContentPanelEventArgs(((RowLinkLabel)sender).CombinedDeviceInfo);
				this.LinkClicked(this.attachedDataGridView, arg);
			}
		}

		/// <summary>
		/// Link label for one row; it stays hidden until a grid paint finds that row's device
		/// unmanaged.
		/// </summary>
		class RowLinkLabel : LinkLabel
		{
			private DataGridViewRow attachedRow;
			private DataGridView attachedGrid;

			private TraceSource tracer = new TraceSource("RowLinkLabel", SourceLevels.Off);

			public RowLinkLabel(DataGridViewRow row)
				: base()
			{
				this.Visible = false;
				this.attachedRow = row;
				// The grid is stored separately because a removed row's DataGridView no longer
				// points at it, and Dispose still needs it to unsubscribe.
				this.attachedGrid = row.DataGridView;

				this.Name = "RowLinkLabel";
				this.AutoSize = false;
				this.TabStop = false;

				this.LinkBehavior = LinkBehavior.HoverUnderline;
				Color c = Color.Black;
				this.LinkColor = c;
				this.ActiveLinkColor = c;
				this.TextAlign = ContentAlignment.MiddleLeft;

				this.Text = "RowLinkLabel";
				// These handlers are removed when the label is disposed.
				this.attachedRow.DataGridView.Paint += new PaintEventHandler(DataGridView_Paint);
				this.attachedRow.DataGridView.SelectionChanged += new EventHandler(DataGridView_SelectionChanged);
				this.attachedRow.DataGridView.GotFocus += new EventHandler(DataGridView_FocusChanged);
				this.attachedRow.DataGridView.LostFocus += new EventHandler(DataGridView_FocusChanged);

				TargetColumnIndex = 0;
				DrawOffset = new Size();
			}

			public CombinedDeviceInfo CombinedDeviceInfo
			{
				get { return this.attachedRow.Tag as CombinedDeviceInfo; }
			}

			public int TargetColumnIndex { get; set; }
			

			public Size DrawOffset { get; set; }

			protected override void Dispose(bool disposing)
			{
				// attachedGrid is set to null after unsubscribing, so a second Dispose skips the
				// removal.
				if (disposing && this.attachedGrid != null)
				{
					this.attachedGrid.Paint -= new PaintEventHandler(DataGridView_Paint);
					this.attachedGrid.SelectionChanged -= new EventHandler(DataGridView_SelectionChanged);
					this.attachedGrid.GotFocus -= new EventHandler(DataGridView_FocusChanged);
					this.attachedGrid.LostFocus -= new EventHandler(DataGridView_FocusChanged);
					this.attachedGrid = null;
				}
				base.Dispose(disposing);
			}

			//See Also:DataGridViewNoItemLinkLabel.OnGotFocus()
			protected override void OnGotFocus(EventArgs e)
			{
				this.tracer.TraceInformation("OnGotFocus");
				base.OnGotFocus(e);
				if (this.Parent != null)
				{
					this.Parent.Focus();
				}
			}

			protected override void OnClick(EventArgs e)
			{
				this.tracer.TraceInformation("OnClick");

				base.OnClick(e);
				if (this.Parent != null)
				{// 自身からのイベント呼び出しでは、親にフォーカスを設定する。
					// 設定しなければ、親TabControl選択時に、子TabPageにフォーカスが移動して問題である。
					// PriorityListやFMIListが表示されず、代わりにドキュメント及びヒストリーが表示される。
					attachedRow.DataGridView.Focus();
					attachedRow.Selected = true;
				}
			}

			private void DataGridView_Paint(object sender, PaintEventArgs e)
			{
				this.tracer.TraceInformation("DataGridView_Paint");

				// Shown only when the row is still in a grid and its Tag is a CombinedDeviceInfo
				// that is not managed; otherwise hidden.
				bool isDisplay = false;

				if (this.attachedRow.DataGridView != null)
				{
					CombinedDeviceInfo cdi = this.CombinedDeviceInfo;
					if (cdi != null)
					{
						isDisplay = !cdi.IsManaged;
					}
				}

				if (isDisplay)
				{
					this.UpdateColors();

					Rectangle rectRow = this.attachedRow.DataGridView.GetRowDisplayRectangle(attachedRow.Index, true);
					Rectangle rectTargetCell = this.attachedRow.DataGridView.GetColumnDisplayRectangle(this.TargetColumnIndex, true);
					// Bounds run from the target column's left edge plus DrawOffset.Width to the
					// row width, shrunk by one pixel on each side. For example, column at 120,
					// offset 4 and a row of 500x22 at y 60 give x 125, y 61, width 374, height 20.
					int left = rectTargetCell.Left + this.DrawOffset.Width;
					Rectangle boundsRect = new Rectangle();
					boundsRect.X = left;
					boundsRect.Y = rectRow.Y;
					boundsRect.Width = rectRow.Width - left;
					boundsRect.Height = rectRow.Height;
					boundsRect.Inflate(-1, -1);
					this.Bounds = boundsRect;
					this.Visible = true;
					this.Refresh();
				}
				else
				{
					this.Visible = false;
				}
			}


			private void DataGridView_SelectionChanged(object sender, EventArgs e)
			{
				this.tracer.TraceInformation("DataGridView_SelectionChanged");
				this.UpdateColors();
			}

			private void DataGridView_FocusChanged(object sender, EventArgs e)
			{
				this.tracer.TraceInformation("DataGridView_FocusChanged");
				this.UpdateColors();
			}

			private void UpdateColors()
			{
				this.tracer.TraceInformation("UpdateColors");

				// DataGridView に合わせた色設定を行う。
				Color backColor;
				Color linkColor;
				// Colours follow the grid's selection look: system highlight colours when the row
				// is selected in a focused grid, a fixed back colour with black text when it is
				// selected in an unfocused grid, and the window colour otherwise.
				if (attachedRow.Selected)
				{
					if (attachedRow.DataGridView.Focused)
					{
						// Selected
						backColor = SystemColors.Highlight;
						linkColor = SystemColors.HighlightText;
					}
					else
					{
						// Blurred Selected
						backColor = Color.FromArgb(194, 206, 219);
						linkColor = Color.Black;
					}
				}
				else
				{
					// Not Selected
					backColor = SystemColors.Window;
					linkColor = Color.Black;
				}
				this.BackColor = backColor;
				LinkColor = linkColor;
				ActiveLinkColor = linkColor;

			}
		}
	}
}
