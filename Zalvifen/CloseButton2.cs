using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Zalvifen {
	/// <summary>
	/// Demonstration control for a closebox button.
	/// </summary>
	public class CloseButton2 : ToolTipHelper {

		public CloseButton2(System.Windows.Forms.Control container, System.Windows.Forms.ToolTip toolTip)
			: base(container, toolTip) {
			TipText = "Close";
		}
		public string ToolTipText { get { return Tip; } set { Tip = value; } }

		/// <summary>
		/// Paints the normal or hot background of the pushbutton
		/// </summary>
		/// <param name="graphics">Graphics context in which to paint.</param>
		public override void Paint(Graphics graphics) {
			// Falls back to manual drawing where visual styles are off or the theme lacks a
			// close-button element.
			if(!VisualStyleRenderer.IsSupported || !VisualStyleRenderer.IsElementDefined(VisualStyleElement.Window.CloseButton.Normal)) PaintFallback(graphics);
			else PaintVisualStyle(graphics);
		}
		//-------------------------------------------------------------------------------
		/// <summary>
		/// Paints a close box using the visual style renderer for the system
		/// </summary>
		public void PaintVisualStyle(Graphics graphics) {
			// Any nonzero state draws the hot element.
			VisualStyleRenderer renderer =
				new VisualStyleRenderer(CurrentState == 0 ? VisualStyleElement.Window.CloseButton.Normal : VisualStyleElement.Window.CloseButton.Hot);
			renderer.DrawBackground(graphics, HitRect);
		}
		//-------------------------------------------------------------------------------
		/// <summary>
		/// Paints a close box manually
		/// </summary>
		public void PaintFallback(Graphics graphics) {
			DrawBorder(graphics);
			Pen blackpen = new Pen(Color.Black, 1.0f);
			// The white cross is drawn with a pen as wide as InsetAmount.
			Pen whitepen = new Pen(Color.White, InsetAmount);
			// inner background for close box
			Brush brush;
			if(State == Direction.Backward) {
				brush = new SolidBrush(Color.Wheat);
				graphics.FillRectangle(brush, HitRect);
				// box outline for close box
				graphics.DrawRectangle(blackpen, HitRect);
				brush.Dispose();
			}
			// draw a close box inside the Rectangle
			int adjustement = Priority;
			Point pt1 = new Point(HitRect.Left + adjustement, HitRect.Top + adjustement);
			Point pt2 = new Point(HitRect.Right - adjustement, HitRect.Top + adjustement);
			Point pt3 = new Point(HitRect.Left + adjustement, HitRect.Bottom - adjustement);
			Point pt4 = new Point(HitRect.Right - adjustement, HitRect.Bottom - adjustement);
			// Two diagonals, top-left to bottom-right and bottom-left to top-right, form the X.
			graphics.DrawLine(whitepen, pt1, pt4);
			graphics.DrawLine(whitepen, pt3, pt2);
			blackpen.Dispose();
			whitepen.Dispose();
		}
	}
}
