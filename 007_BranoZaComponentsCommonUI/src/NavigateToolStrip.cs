/*
 * Gives a ToolStrip a flat look through a private professional renderer assigned in the
 * constructor. The renderer paints a white-to-light-gray vertical gradient background, a
 * single-color border, and custom fills for hovered and pressed buttons. DisableUpperBorder on the
 * strip is forwarded to that renderer and switches the border from a full rectangle to a single
 * bottom line.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI;
/// ================================================================================
/// <summary>
/// Webブラウザコントロールの操作を行うツールストリップのアイテムを格納したパネルです。
/// </summary>
/// ================================================================================
public class NavigateToolStrip : ToolStrip
{
    private class NavigateToolStripRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Gradient end points: white at the top, light gray at the bottom.
        /// </summary>
        private static readonly Color toolStripBkColor1 = Color.FromArgb(255, 255, 255);
        private static readonly Color toolStripBkColor2 = Color.FromArgb(235, 235, 235);
        /// <summary>
        /// These pens and brushes are static, so every renderer instance shares them and none of
        /// them is disposed here.
        /// </summary>
        private static readonly Pen toolStripBorderPen = new(ColorPalette.BorderLine);

        private static readonly Pen buttonSelectedPen = new(Color.FromArgb(214, 214, 214));
        private static readonly Brush buttonSelectedBkBrush = new SolidBrush(Color.FromArgb(254, 254, 254));

        private static readonly Pen buttonPressedPen = new(Color.FromArgb(169, 169, 169));
        private static readonly Brush buttonPressedBkBrush = new SolidBrush(Color.FromArgb(223, 223, 223));

        public bool DisableUpperBorder { get; set; }

        public NavigateToolStripRenderer()
            : base()
        {
            DisableUpperBorder = false;
            // Square corners instead of the professional renderer's rounded edges.
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            Rectangle rect = new(Point.Empty, e.ToolStrip.Size);
            // Shrinks the fill by one pixel at the top and bottom, leaving those rows unfilled.
            rect.Inflate(0, -1);
            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, toolStripBkColor1, toolStripBkColor2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, rect);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (DisableUpperBorder)
            {
                Rectangle rect = new(Point.Empty, e.ToolStrip.Size);
                // Draws only a line two pixels above the bottom edge, so the top and sides have no
                // border.
                e.Graphics.DrawLine(toolStripBorderPen, rect.X, rect.Bottom - 2, rect.Width, rect.Bottom - 2);
            }
            else
            {
                Rectangle rect = new(Point.Empty, e.ToolStrip.Size);
                // The rectangle starts one pixel left and spans two extra pixels, so its side
                // lines fall just outside the strip and only the top and bottom show. Removing 2
                // from the height puts the bottom line on the same row as in the other branch.
                rect.X -= 1;
                rect.Width += 2;
                rect.Height -= 2;
                e.Graphics.DrawRectangle(toolStripBorderPen, rect);
            }
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            ToolStripButton item = e.Item as ToolStripButton;
            if (item is not null)
            {
                Rectangle rect = new(Point.Empty, item.Size);
                // Shrinks by one because DrawRectangle's outline covers Width + 1 pixels; this
                // keeps the outline inside the button.
                rect.Width--;
                rect.Height--;

                // Pressed takes priority over hovered, and a button in neither state gets no
                // background.
                if (item.Pressed)
                {
                    e.Graphics.FillRectangle(buttonPressedBkBrush, rect);
                    e.Graphics.DrawRectangle(buttonPressedPen, rect);
                }
                else if (item.Selected)
                {
                    e.Graphics.FillRectangle(buttonSelectedBkBrush, rect);
                    e.Graphics.DrawRectangle(buttonSelectedPen, rect);
                }
            }
            else
            {
                // Items other than ToolStripButton keep the base professional look.
                base.OnRenderButtonBackground(e);
            }
        }
    }

    /// <summary>
    /// Each strip has its own renderer, so DisableUpperBorder affects only this strip.
    /// </summary>
    private NavigateToolStripRenderer renderer = new();
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool DisableUpperBorder
    {
        get
        {
            return renderer.DisableUpperBorder;
        }
        set
        {
            renderer.DisableUpperBorder = value;
        }
    }

    /// ================================================================================
    /// <summary>
    /// NavigateToolStrip クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// ================================================================================
    public NavigateToolStrip()
    {
        Renderer = renderer;
    }
}
