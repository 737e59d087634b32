/*
 * Borderless LinkLabel that paints a text-box background behind itself, using visual styles when
 * they are available and otherwise a plain control-colored fill with a border.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalvifen
{
	public class ThemedLinkLabel : System.Windows.Forms.LinkLabel
	{
		public ThemedLinkLabel()
		{
			BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle bounds = Bounds;
			// Bounds is in parent coordinates, but painting uses the control's own coordinates, so
			// the origin is moved to 0,0.
			bounds.Location = new System.Drawing.Point(0, 0);
			if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal))
			{
				VisualStyleRenderer renderer = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(
																	  System.Windows.Forms.VisualStyles.VisualStyleElement.TextBox.TextEdit.Normal);
				// The parent background is drawn first so that transparent parts of the text-box
				// image show the parent behind them.
				renderer.DrawParentBackground(e.Graphics, bounds, this);
				renderer.DrawBackground(e.Graphics, bounds);
			}
			else
			{
				e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control, bounds);
				ControlPaint.DrawVisualStyleBorder(e.Graphics, bounds);
			}
		}
	}

}
