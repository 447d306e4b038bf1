/*
 * Base user control for view option panels, with padding 6 and a default size of 388 by 204;
 * RequiredSize equals that default, and Localize only repaints.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public class ViewOptionPanel : UserControl, ILocalizable
    {
        public virtual void Localize()
        {
            this.Invalidate();
        }

        public int Order { get { return order; } }
        /// <summary>
        /// Stays int.MaxValue unless a subclass assigns it.
        /// </summary>
        protected int order = int.MaxValue;

        protected override Padding DefaultPadding
        {
            get { return defaultPadding; }
        }
        static readonly Padding defaultPadding = new Padding(6);

        protected override Size DefaultSize
        {
            get { return defaultSize; }
        }
        static readonly Size defaultSize = new Size(388, 204);

        public virtual Size RequiredSize { get { return this.DefaultSize; } }
    }
}
