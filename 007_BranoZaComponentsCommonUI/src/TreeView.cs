/*
 * A TreeView that drives an external scroll bar through a VScrollController. It tracks its own
 * scroll position as topNodeLineNumberInVisibleNodes, the line of TopNode among the visible rows.
 * The scroll bar is placed in the tree's parent and laid over the tree's right edge. Expand,
 * collapse, the mouse wheel, navigation keys and resizing each compute a target line and call
 * SetVScrollValue, which walks TopNode through visible nodes until it reaches that line. After
 * that, VScrollValueChange is raised; layout and size changes raise VScrollUpdate.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class TreeView : System.Windows.Forms.TreeView, IVScrollControl
    {
        private VScrollController scrollController;
        /// <summary>
        /// Zero-based position of TopNode in visible order: with A expanded over B and C, followed
        /// by D, the lines are A 0, B 1, C 2 and D 3. SetVScrollValue measures moves from this
        /// value, so it has to match the real TopNode.
        /// </summary>
        private int topNodeLineNumberInVisibleNodes;

        public TreeView()
        {
            Initialize();
        }

        public TreeView(IContainer container)
        {
            container.Add(this);
            Initialize();
        }

        private void Initialize()
        {
            this.Scrollable = true;
            scrollController = new VScrollController(this);
            this.topNodeLineNumberInVisibleNodes = 0;
            if (this.VScrollUpdate == null && this.VScrollValueChange == null && this.VScrollLayoutChange == null && this.VScrollVisibleChange == null)
            { }
        }

        /// <summary>
        /// The scroll bar is a sibling of the tree, not a child, so on a parent change it is
        /// removed from the old parent's controls and added to the new parent's.
        /// </summary>
        protected override void OnParentChanged(System.EventArgs e)
        {
            base.OnParentChanged(e);

            if (this.scrollController.ScrollBar.Parent != null)
            {
                this.scrollController.ScrollBar.Parent.Controls.Remove(this.scrollController.ScrollBar);
            }

            if (this.Parent != null)
            {
                this.Parent.Controls.Add(this.scrollController.ScrollBar);
            }
        }

        #region Event processing
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            SetScrollBarLayouy();

            //Panel Resize VScrollBar Update
            //VScollController Update
            if (this.VScrollUpdate != null)
            {
                this.VScrollUpdate(this, new System.EventArgs());
            }
        }

        protected override void OnAfterExpand(TreeViewEventArgs e)
        {
            base.OnAfterExpand(e);

            // collapse 시 Top 노드를 기억하고 있다가 다시 collpase 해제시에 응용프로그램 종료전에 끝에까지 내려간 Scroll이 Refresh 되는 문제점
            // 이를 해결하기 위해서는 topNodeLineNumberInVisibleNodes 을 관리하고 있어야함.
            this.topNodeLineNumberInVisibleNodes = this.GetTopNodeLineNumberInVisibleNodes();

            // With the line just read from TopNode, the walk takes zero steps, but the clamp in
            // SetVScrollValue can still pull TopNode back when less than a page of rows remains
            // from the top line.
            this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes);
            if (this.VScrollValueChange != null)
            {
                this.VScrollValueChange(this, new System.EventArgs());
            }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            base.OnAfterCollapse(e);
            this.topNodeLineNumberInVisibleNodes = this.GetTopNodeLineNumberInVisibleNodes(); // Collapse 입장시에만 Scroll의 값을 갱신한다.
            this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes);
            if (this.VScrollValueChange != null)
            {
                this.VScrollValueChange(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Each whole 120 units of Delta count as one notch, which moves MouseWheelScrollLines
        /// lines and raises VScrollValueChange; a Delta below 120 gives no notch and no change
        /// here.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (this.Nodes.Count == 0)
                return;

            TreeNode node = this.TopNode;
            int count = System.Math.Abs(e.Delta) / 120;
            for (int i = 0; i < count; i++)
            {
                if (System.Math.Sign(e.Delta) == 1)
                {
                    if (this.topNodeLineNumberInVisibleNodes < SystemInformation.MouseWheelScrollLines)
                        this.SetVScrollValue(0);
                    else
                        this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes - SystemInformation.MouseWheelScrollLines);

                }
                else
                {
                    if (this.topNodeLineNumberInVisibleNodes + SystemInformation.MouseWheelScrollLines >= (this.GetVisibleNodeCount() - this.VisibleCount))
                    {
                        this.SetVScrollValue(this.GetVisibleNodeCount() - this.VisibleCount);
                    }
                    else
                    {
                        this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes + SystemInformation.MouseWheelScrollLines);
                    }
                }

                if (this.VScrollValueChange != null)
                {
                    this.VScrollValueChange(this, new System.EventArgs());
                }
            }
            this.TopNode = node;

            return;
        }

        /// <summary>
        /// Compares the selected node's line with the window that runs from the top line to the top
        /// line plus the page step, and scrolls only when the selection is at or past an edge; the
        /// early returns leave the line alone and raise no event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (this.Nodes.Count == 0)
                return;

            TreeNode node = this.TopNode;
            int selectedIndex = GetSelectedNodeLineNumberInVisibleNode();

            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (this.SelectedNode == null || selectedIndex == 0 ||
                        (topNodeLineNumberInVisibleNodes + 1 <= selectedIndex && selectedIndex <= topNodeLineNumberInVisibleNodes + (int)this.GetVScrollPageStep()))
                        return;

                    if (selectedIndex <= this.topNodeLineNumberInVisibleNodes)
                    {
                        this.SetVScrollValue(selectedIndex - 1);
                    }
                    else if (this.topNodeLineNumberInVisibleNodes + this.GetVScrollPageStep() + 1 <= selectedIndex)
                    {
                        this.SetVScrollValue(selectedIndex - (int)this.GetVScrollPageStep());
                    }
                    break;

                case Keys.Down:
                    if (this.SelectedNode == null || (selectedIndex == (this.GetVisibleNodeCount() - 1)) ||
                        (this.topNodeLineNumberInVisibleNodes <= selectedIndex && selectedIndex <= (this.topNodeLineNumberInVisibleNodes + (int)this.GetVScrollPageStep() - 1)))
                        return;

                    if (selectedIndex < (this.topNodeLineNumberInVisibleNodes - 1))
                    {
                        this.SetVScrollValue(selectedIndex + 1);
                    }
                    else if ((this.topNodeLineNumberInVisibleNodes + this.GetVScrollPageStep() - 1) <= selectedIndex)
                    {
                        this.SetVScrollValue(selectedIndex - (int)this.GetVScrollPageStep() + 1);
                    }

                    break;

                case Keys.PageUp:
                    //이벤트 무시
                    if (this.SelectedNode == null || (selectedIndex == 0)
                        || (selectedIndex != this.topNodeLineNumberInVisibleNodes && selectedIndex < this.GetVScrollPageStep()) ||
                        selectedIndex == (this.topNodeLineNumberInVisibleNodes + this.GetVScrollPageStep()))
                        return;

                    // A negative target still works: SetVScrollValue walks back, stops at the
                    // first node and sets the line to 0.
                    this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes - (int)this.GetVScrollPageStep());
                    break;

                case Keys.PageDown:
                    if (this.SelectedNode == null || (selectedIndex == (this.GetVisibleNodeCount() - 1)) || (selectedIndex == this.topNodeLineNumberInVisibleNodes) ||
                        this.topNodeLineNumberInVisibleNodes >= (this.GetVisibleNodeCount() - this.GetVScrollPageStep()))
                        return;

                    this.SetVScrollValue(this.topNodeLineNumberInVisibleNodes + (int)this.GetVScrollPageStep());
                    break;

                case Keys.Home:
                    if (this.GetSelectedNodeLineNumberInVisibleNode() == 0)
                        return;

                    this.SetVScrollValue(0);
                    break;

                case Keys.End:
                    if (this.GetSelectedNodeLineNumberInVisibleNode() == (this.GetVisibleNodeCount() - 1))
                        return;

                    // Aims at the count minus the page step, for example 20 - 7 = 13, which
                    // SetVScrollValue then clamps to 20 - 8 = 12.
                    this.SetVScrollValue(this.GetVisibleNodeCount() - (int)this.GetVScrollPageStep());
                    break;

                default:
                    break; //무시
            }

            // Raised after every key that passed its early return, including keys that no case
            // handles.
            if (this.VScrollValueChange != null)
            {
                this.VScrollValueChange(this, new System.EventArgs());
            }
            this.TopNode = node;

        }

        /// <summary>
        /// A resize changes how many rows fit, so after the bar is re-placed, the tracked line is
        /// re-read from TopNode and run through the clamp in SetVScrollValue.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);

            this.SetScrollBarLayouy();

            //Panel Resize VScrollBar Update
            if (this.VScrollUpdate != null)
            {
                this.VScrollUpdate(this, new System.EventArgs());
            }

            //VScollController Update
            if (this.Nodes.Count == 0)
                return;

            this.SetVScrollValue(this.GetTopNodeLineNumberInVisibleNodes());
            if (this.VScrollValueChange != null)
            {
                this.VScrollValueChange(this, new System.EventArgs());
            }

        }
        #endregion

        #region Private Method
        /// <summary>
        /// Uses the tree's own Top and Right because the scroll bar shares the same parent; it sits
        /// inside a 1-pixel border on the right, and BringToFront draws it above the tree.
        /// </summary>
        private void SetScrollBarLayouy()
        {
            this.scrollController.ScrollBar.Top = this.Top + 1;
            this.scrollController.ScrollBar.Left = this.Right - this.scrollController.ScrollBar.Width - 2;
            this.scrollController.ScrollBar.Height = this.Size.Height - 2;
            this.scrollController.ScrollBar.BringToFront();
        }

        /// <summary>
        /// Counts rows by following NextVisibleNode from Nodes[0], so children of collapsed nodes
        /// are not counted; Nodes must not be empty.
        /// </summary>
        private int GetVisibleNodeCount()
        {
            int count = 1;
            TreeNode node = this.Nodes[0];
            while ((node.NextVisibleNode) != null)
            {
                count++;
                node = node.NextVisibleNode;
            }
            return count;
        }

        /// <summary>
        /// With no selection, or with a selected node that cannot be reached through visible nodes,
        /// the walk runs off the end and returns the visible row count.
        /// </summary>
        private int GetSelectedNodeLineNumberInVisibleNode()
        {
            int lineNum = 0;
            TreeNode node = this.Nodes[0];
            while (node != null && node != this.SelectedNode)
            {
                node = node.NextVisibleNode;
                lineNum++;
            }
            return lineNum;
        }

        /// <summary>
        /// Counts steps from Nodes[0] to TopNode; TopNode has to be one of the visible nodes.
        /// </summary>
        private int GetTopNodeLineNumberInVisibleNodes()
        {
            int lineNum = 0;
            for (TreeNode node = this.Nodes[0]; this.TopNode != node; node = node.NextVisibleNode)
            {
                lineNum++;
            }
            return lineNum;
        }
        #endregion

        #region IScroolControl Members
        /// <summary>
        /// VScrollUpdate is raised after layout and size changes, and VScrollValueChange after the
        /// tracked line changes.
        /// </summary>
        public event System.EventHandler VScrollUpdate;
        public event System.EventHandler VScrollValueChange;
        public event System.EventHandler VScrollLayoutChange;
        public event System.EventHandler VScrollVisibleChange;

        public int GetVScrollValue()
        {
            return this.topNodeLineNumberInVisibleNodes;
        }

        public int GetVScrollMinimum()
        {
            return 0;
        }

        /// <summary>
        /// An empty tree reports 1 rather than 0.
        /// </summary>
        public int GetVScrollMaximum()
        {
            if (this.Nodes.Count == 0)
                return 1;
            else
                return GetVisibleNodeCount();
        }

        public uint GetVScrollPageStep()
        {
            return (uint)(this.VisibleCount - 1);
        }

        public uint GetVScrollLineStep()
        {
            return 1;
        }

        /// <summary>
        /// Clamps first: with 10 rows, VisibleCount 5 and page step 4, a target of 7 gives 7 + 4
        /// &gt;= 10, so the target becomes 5. The difference from the tracked line, here 5 - 7 =
        /// -2, is then walked one visible node at a time, updating the line at each step, and the
        /// node reached becomes TopNode.
        /// </summary>
        public void SetVScrollValue(int value)
        {
            if (value + GetVScrollPageStep() >= GetVisibleNodeCount())
            {
                value = GetVisibleNodeCount() - VisibleCount;
            }

            int movement = value - this.topNodeLineNumberInVisibleNodes;
            TreeNode node = this.TopNode;
            if (System.Math.Sign(movement) == 1)
            {//다음 노드 방향으로 이동
                for (int i = 0; i < movement; i++)
                {
                    if (node.NextVisibleNode == null)
                    {
                        // Running out of nodes going forward sets the line to the start of the
                        // last page instead of the target.
                        topNodeLineNumberInVisibleNodes = this.GetVisibleNodeCount() - this.VisibleCount; //NextVisibleNode가 더 이상 없는 경우 남은 Count를 모두 보이게 한다.
                        break;
                    }
                    else
                    {
                        node = node.NextVisibleNode;
                        topNodeLineNumberInVisibleNodes++;
                    }
                }
            }
            else
            {//전 노드 방향으로 이동
                movement = System.Math.Abs(movement);
                for (int i = 0; i < movement; i++)
                {
                    if (node.PrevVisibleNode == null)
                    {
                        topNodeLineNumberInVisibleNodes = 0;// PrevVisibleNode가 더 이상 없는 경우
                        break;
                    }
                    else
                    {
                        node = node.PrevVisibleNode;
                        topNodeLineNumberInVisibleNodes--;
                    }
                }

            }

            this.TopNode = node;
        }

        public void SetVScrollDisplayLineCount(uint count)
        {
        }

        public bool SetVScrollValueByScrollEvent()
        { //Do not use this method
            return false;
        }
        #endregion

    }
}
