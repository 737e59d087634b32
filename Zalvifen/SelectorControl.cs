/*
 * A header bar that draws a themed, selectable box with its text centered to the right of its
 * button. The button is a square at the left edge sized from HeaderSize. OnPaint draws the
 * selector across the remaining width, so both pieces of layout depend on the same HeaderSize
 * value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace Zalvifen
{
	public class SelectorControl : HeaderBar
	{
		public IContainer Components = null;

		public SelectorControl()
		{
			InitializeComponent();
			Direction = ToggleMode.On;
			Closer.ToolTipText = "Delete";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Lets the control take focus as a selectable control once it has loaded.
			SetStyle(ControlStyles.Selectable, value: true);
		}

		/// <summary>
		/// The button is a square inset by 1 pixel, for example HeaderSize 20 gives a 18 by 18
		/// square at (1,1).
		/// </summary>
		public override Rectangle GetButtonBounds()
		{
			int num = HeaderSize - 2;
			int num2 = num;
			Rectangle result = new Rectangle(1, 1, num2, num);
			return result;
		}

		public void DrawSelector(Graphics graphics, Rectangle bounds)
		{
			// The themed text-box look is used only when visual styles are active and define that
			// element; otherwise a plain visual-style border is drawn.
			if (VisualStyleRenderer.IsSupported && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TextBox.TextEdit.Normal))
			{
				VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
				visualStyleRenderer.DrawBackground(graphics, bounds);
				// Shrinking by one pixel on each side keeps the gradient inside the border just
				// drawn.
				bounds.Inflate(-1, -1);
				Brush brush = new LinearGradientBrush(bounds, SystemColors.ControlLight, SystemColors.ControlLightLight, LinearGradientMode.BackwardDiagonal);
				graphics.FillRectangle(brush, bounds);
				brush.Dispose();
			}
			else
			{
				ControlPaint.DrawVisualStyleBorder(graphics, bounds);
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			graphics.DrawString(base.Text, Font, Brushes.Black, bounds, format);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Paints from HeaderSize onward, so the selector does not overlap the button.
			Rectangle bounds = new Rectangle(HeaderSize, 0, Width - HeaderSize, Height);
			DrawSelector(e.Graphics, bounds);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Components != null)
			{
				Components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			base.Name = "Selector";
			base.Size = new Size(107, 104);
			ResumeLayout(false);
		}
	}
}
