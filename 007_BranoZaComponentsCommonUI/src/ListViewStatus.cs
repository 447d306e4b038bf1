/*
 * Captures a ListView's selected index, column widths and height in a ListViewStatus, and moves
 * that object to and from XML. GetListViewStatus reads the three values off the control and
 * SetListViewStatus writes them back. Save turns the object into an element with SelectedIndex,
 * ColumnWidths and Height children, and Load reads those children back. The constructor defaults
 * of -1 and an empty array mean nothing was recorded: the setters clear the selection for -1,
 * apply no widths for an empty array and leave a negative height alone.
 */
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;
using BranoZa.Components.Core;

namespace BranoZa.Components.CommonUI
{
    public class ListViewStatus : IXmlIO
    {
        public int SelectedIndex { get; set; }
        public int[] ColumnWidths { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Element name that Save writes through RootNodeString; DataGridViewStatus replaces it in
        /// its constructor so its XML gets its own root name.
        /// </summary>
        protected string rootNodeString = "ListViewStatus";

        public ListViewStatus()
        {
            SelectedIndex = -1;
            ColumnWidths = new int[0];
            Height = -1;
        }

        #region IXmlIO Method
        public virtual void Load(XmlNode node)
        {
            XmlNode findNode;
            // Starts from the current widths, so they stay in place unless XmlIOHelper.TryParse
            // reports success.
            int[] columnWidths = ColumnWidths;

            // A missing child keeps the value already held, so Load can be applied over the
            // defaults; text that is not an integer makes int.Parse throw a FormatException.
            findNode = node.SelectSingleNode("SelectedIndex");
            if (findNode != null)
            {
                SelectedIndex = int.Parse(findNode.InnerText);
            }
            findNode = node.SelectSingleNode("ColumnWidths");
            if (XmlIOHelper.TryParse(findNode, ref columnWidths))
            {
                ColumnWidths = columnWidths;
            }
            findNode = node.SelectSingleNode("Height");
            if (findNode != null)
            {
                Height = int.Parse(findNode.InnerText);
            }
        }

        /// <summary>
        /// Builds an element named by RootNodeString that is not yet attached; the caller must
        /// append the returned node into the document.
        /// </summary>
        public virtual XmlNode Save(XmlDocument document)
        {
            XmlNode node = document.CreateElement(RootNodeString);

            XmlIOHelper.AppendChild(node, "SelectedIndex", SelectedIndex);
            // Null or empty widths are left out, so a later Load keeps whatever widths the
            // receiving status already had.
            if ((ColumnWidths != null) && (ColumnWidths.Length != 0))
            {
                XmlIOHelper.AppendChild(node, "ColumnWidths", ColumnWidths);
            }
            XmlIOHelper.AppendChild(node, "Height", Height);
            return node;
        }

        public virtual string RootNodeString
        {
            get
            {
                return rootNodeString;
            }
            set
            {
                rootNodeString = value;
            }
        }
        #endregion
    }

    public static class ListViewExtensions
    {
        /// <summary>
        /// ListView의 상태를 불러오는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <returns>ListViewStatus 객체</returns>
        public static ListViewStatus GetListViewStatus(this ListView listView)
        {
            ListViewStatus result = new ListViewStatus();

            result.SelectedIndex = GetSelectedIndex(listView);
            result.ColumnWidths = GetColumnWidths(listView);
            result.Height = listView.Height;
            return result;
        }

        /// <summary>
        /// ListView의 상태를 입력하는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <param name="status">ListViewStatus 객체</param>
        public static void SetListViewStatus
            (this ListView listView, ListViewStatus status)
        {
            SetSelectedIndex(listView, status.SelectedIndex);
            SetColumnWidths(listView, status.ColumnWidths);
            // A negative height, such as the -1 default, means none was recorded, so the control
            // keeps its size.
            if (status.Height >= 0)
            {
                listView.Height = status.Height;
            }
        }

        /// <summary>
        /// ListView에서 선택된 행의 인덱스를 반환하는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <returns>선택된 행의 인덱스</returns>
        public static int GetSelectedIndex(this ListView listView)
        {
            // Only the first entry of SelectedItems is kept, so with several items selected the
            // others are not recorded.
            if (listView.SelectedItems.Count > 0)
            {
                return listView.SelectedItems[0].Index;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// ListView에 지정한 인덱스의 행을 선택시키는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <param name="index">선택시킬 행의 인덱스</param>
        public static void SetSelectedIndex(this ListView listView, int index)
        {
            // An index outside 0 to Items.Count - 1, including the -1 default, clears every
            // selection instead; a valid index only sets that one item's Selected flag.
            if ((0 <= index) && (index < listView.Items.Count))
            {
                listView.Items[index].Selected = true;
            }
            else
            {
                foreach (ListViewItem item in listView.Items)
                {
                    item.Selected = false;
                }
            }
        }

        /// <summary>
        /// ListView의 열들의 폭을 습득하는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <returns>열들의 폭 배열</returns>
        public static int[] GetColumnWidths(this ListView listView)
        {
            List<int> list = new List<int>();

            // Widths come out in the order of the Columns collection, which is the order
            // SetColumnWidths uses to put them back.
            foreach (ColumnHeader column in listView.Columns)
            {
                list.Add(column.Width);
            }

            return list.ToArray();
        }

        /// <summary>
        /// ListView의 열들의 폭을 입력하는 메소드
        /// </summary>
        /// <param name="listView">ListView 객체</param>
        /// <param name="columnWidths">열들의 폭이 배열</param>
        public static void SetColumnWidths(this ListView listView, int[] columnWidths)
        {
            // Only the shorter length is applied: three saved widths on a five-column list set
            // columns 0 to 2 and leave 3 and 4 as they are; columnWidths must not be null.
            int maximumCount = System.Math.Min(columnWidths.Length, listView.Columns.Count);

            for (int index = 0; index < maximumCount; index++)
            {
                listView.Columns[index].Width = columnWidths[index];
            }
        }
    }
}
