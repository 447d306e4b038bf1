/*
 * Renders tool strips with the silver color table and square rather than rounded edges.
 */
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class SilverToolStripRenderer : ToolStripProfessionalRenderer
	{
		public SilverToolStripRenderer()
            : base(new SilverToolStripColorTable())
		{
			this.RoundedEdges = false;
		}
	}
}
