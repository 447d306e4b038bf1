/*
 * A stack tool-strip item exposes its content panel and a checked state.
 */
namespace BranoZa.Components.Core
{
    public interface IStackToolStripItem
    {
        ContentPanel Panel { get; }
        bool Checked { get; set; }
    }
}
