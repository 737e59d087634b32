using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Zalvifen
{
	/// <summary>
	/// decorated control with a border consistent with the visual style of the system
	/// </summary>
	public class VisualStylePanel : Panel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VisualStylePanel"/> class.
		/// </summary>
		public VisualStylePanel()
		{
			BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// draws the control border
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle outer = Bounds;

			outer.Location = new Point(0, 0);

			if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TextBox.TextEdit.Normal))
			{
				VisualStyleRenderer renderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);

				renderer.DrawBackground(e.Graphics, outer);
				outer.Inflate(-1, -1);

				SolidBrush brush = new SolidBrush(BackColor);

				e.Graphics.FillRectangle(brush, outer);
				brush.Dispose();
			}
			else
				ControlPaint.DrawVisualStyleBorder(e.Graphics, outer);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Size"/> changed event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Invalidate();
		}
	}
}
