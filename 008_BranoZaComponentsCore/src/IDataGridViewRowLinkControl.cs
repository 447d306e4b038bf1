/*
 * Lets a control attach to a DataGridView and draw in one column at an offset.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public interface IDataGridViewRowLinkControl
    {
        int TargetColumnIndex { get; set; }
        Size DrawOffset { get; set; }

        void Attach(DataGridView view);
    }
}
