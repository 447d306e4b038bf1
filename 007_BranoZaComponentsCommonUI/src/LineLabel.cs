/*
 * Standard label that, after its normal painting, draws two one-pixel horizontal lines across its
 * bottom edge: a mid grey on the second-to-last row and a lighter grey on the last row.
 */
using System.Drawing;
using System.Windows.Forms;


namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// 薄い線付きのLabelコンポーネント
	/// </summary>
	public class LineLabel : System.Windows.Forms.Label
	{
		private static readonly Color c1 = Color.FromArgb(204, 204, 205);
		private static readonly Color c2 = Color.FromArgb(242, 242, 242);

		public LineLabel()
		{
		}

		/// <summary>
		/// 線の描画
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The base paint runs first, so both lines are drawn over the label's background and
			// text.
			base.OnPaint(e);
			
			using (Pen pen = new Pen(LineLabel.c1))
			{
				e.Graphics.DrawLine(pen, new Point(this.ClientRectangle.Left, this.ClientRectangle.Bottom - 2), new Point(this.ClientRectangle.Right, this.ClientRectangle.Bottom - 2));
			}
			
			using (Pen pen = new Pen(LineLabel.c2))
			{
				e.Graphics.DrawLine(pen, new Point(this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1), new Point(this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1));
			}
		}
	}
}
