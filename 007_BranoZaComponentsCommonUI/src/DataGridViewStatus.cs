using System.Windows.Forms;
using System.Collections.Generic;
using BranoZa.Components.Core;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// This type stores the same fields and XML as ListViewStatus. Only the root element name
    /// differs.
    /// </summary>
    public class DataGridViewStatus : ListViewStatus
    {
        public DataGridViewStatus()
            : base()
        {
            rootNodeString = "DataGridViewStatus";
        }
    }

    public static class DataGridViewExtensions
    {
        /// <summary>
        /// DataGridView의 상태 정보를 불러오는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <returns>DataGridViewStatus 객체</returns>
        public static DataGridViewStatus GetDataGridViewStatus
            (this DataGridView gridView)
        {
            DataGridViewStatus result = new DataGridViewStatus();

            result.SelectedIndex = GetSelectedRowIndex(gridView);
            result.ColumnWidths = GetColumnWidths(gridView);
            result.Height = gridView.Height;
            return result;
        }

        /// <summary>
        /// DataGridView의 상태를 입력하는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <param name="status">DataGridViewStatus 객체</param>
        public static void SetDataGridViewStatus
            (this DataGridView gridView, DataGridViewStatus status)
        {
            SetSelectedRowIndex(gridView, status.SelectedIndex);
            SetColumnWidths(gridView, status.ColumnWidths);
            if (status.Height >= 0)
            {
                gridView.Height = status.Height;
            }
        }

        /// <summary>
        /// DataGridView에서 선택된 행의 인덱스를 반환하는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <returns>선택된 행의 인덱스</returns>
        public static int GetSelectedRowIndex(this DataGridView gridView)
        {
            // Only the first entry of SelectedRows is recorded. -1 means nothing is selected.
            if (gridView.SelectedRows.Count > 0)
            {
                return gridView.SelectedRows[0].Index;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// DataGridView에 지정한 인덱스의 행을 선택시키는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <param name="index">선택시킬 행의 인덱스</param>
        public static void SetSelectedRowIndex(this DataGridView gridView, int index)
        {
            // Any index outside the rows, including -1, clears the selection of every row.
            if ((0 <= index) && (index < gridView.Rows.Count))
            {
                gridView.Rows[index].Selected = true;
            }
            else
            {
                foreach (DataGridViewRow item in gridView.Rows)
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// DataGridView의 열들의 폭을 습득하는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <returns>열들의 폭 배열</returns>
        public static int[] GetColumnWidths(this DataGridView gridView)
        {
            List<int> list = new List<int>();

            foreach (DataGridViewColumn column in gridView.Columns)
            {
                list.Add(column.Width);
            }

            return list.ToArray();
        }

        /// <summary>
        /// DataGridView의 열들의 폭을 입력하는 메소드
        /// </summary>
        /// <param name="gridView">DataGridView 객체</param>
        /// <param name="columnWidths">열들의 폭이 배열</param>
        public static void SetColumnWidths(this DataGridView gridView, int[] columnWidths)
        {
            // When the stored count and the column count differ, only the common leading columns
            // are set, and the rest are left unchanged.
            int maximumCount = System.Math.Min(columnWidths.Length, gridView.Columns.Count);

            for (int index = 0; index < maximumCount; index++)
            {
                gridView.Columns[index].Width = columnWidths[index];
            }
        }
    }
}
