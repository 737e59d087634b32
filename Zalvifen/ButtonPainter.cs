/*
 * Static drawing helpers for button backgrounds and image badges. DrawButton picks by orientation:
 * horizontal buttons get the blended gradient panel, and others get the flat glossy button in
 * light sky blue when selected or gray otherwise.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zalvifen
{
    public class ButtonPainter
    {

		public static void DrawButton(Graphics graphics, Rectangle bounds, bool
			horizontal, bool selected)
        {
            if (horizontal)
				DrawGradientPanel(graphics, bounds, horizontal, selected);
            else
				DrawFlatButton(graphics, bounds, horizontal, selected ? Color.LightSkyBlue :
				Color.Gray);
        }

		public static void DrawFlatButton(Graphics graphics, Rectangle bounds, bool
			horizontal, Color baseColor)
		{
			// The caller's smoothing mode is saved here and restored at the end, so the shared
			// Graphics is left as it was.
			SmoothingMode oldMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			Color outerBorder = Color.White;
			Color innerBorder = Color.Gray;
			Color fillColor = baseColor;
			Color glossColor = Color.White;

			using (Brush backBrush = new SolidBrush(Color.FromArgb(255, ColorTheme.LightBlue)))
			{
				graphics.FillRectangle(backBrush, bounds);
			}

			// DrawRectangle covers one extra pixel on the right and bottom, so a 20 by 10 bounds
			// gives a 19 by 9 frame that stays inside.
			Rectangle frame = bounds;
			frame.Width -= 1;
			frame.Height -= 1;

			using (Pen outerPen = new Pen(outerBorder))
			{
				graphics.DrawRectangle(outerPen, frame);
			}

			frame.Offset(-1, -1);
			Rectangle r = frame;
			// r is the top half of the frame and receives the gloss; a frame height of 9 gives 4.
			r.Height >>= 1;

			int alpha = 0x7f;

			using (Brush fillBrush = new SolidBrush(Color.FromArgb(alpha, fillColor)))
			{
				graphics.FillRectangle(fillBrush, frame);
			}

			// A LinearGradientBrush cannot be built from an empty rectangle, so tiny buttons get
			// no gloss; the brush rectangle is one pixel taller than the area it fills.
			if (r.Width > 0 && r.Height > 0)
			{
				r.Height = r.Height + 1;

				Rectangle r2 = r;
				r2.Height = r2.Height + 1;

				alpha = 0x99;

				using (LinearGradientBrush glossBrush = new LinearGradientBrush(r2,
					Color.FromArgb(alpha, glossColor), Color.FromArgb(alpha / 3,
					glossColor), horizontal ? LinearGradientMode.Horizontal :
					LinearGradientMode.Vertical))
				{
					graphics.FillRectangle(glossBrush, r);
				}

				r.Height = r.Height - 1;
			}

			using (Pen innerPen = new Pen(innerBorder))
			{
				graphics.DrawRectangle(innerPen, frame);
			}

			graphics.SmoothingMode = oldMode;
		}


		static public void DrawGradientPanel(Graphics graphics, Rectangle bounds, bool
			horizontal, bool selected)
		{
			Rectangle rect = bounds;

			LinearGradientBrush brush = null;

			if (selected)
			{
				brush = new LinearGradientBrush(rect, Color.FromArgb(238, 240,
					246), Color.FromArgb(172, 192, 246), horizontal ?
					0f : 90f);
			}
			else
			{
				brush = new LinearGradientBrush(rect, Color.FromArgb(250, 250,
					252), Color.FromArgb(214, 215, 227), horizontal ?
					0f : 90f);
			}

			// At 22 percent of the way the color is only 8 percent toward the end color, so the
			// start color holds near the edge and then runs to the full end color.
			float[] edgeFactors = new float[] { 0, 0.08F, 1 };
			float[] edgePositions = new float[] { 0, 0.22F, 1 };

			Blend blendSeq = new Blend();
			blendSeq.Factors = edgeFactors;
			blendSeq.Positions = edgePositions;

			brush.Blend = blendSeq;

			graphics.FillRectangle(brush, rect);

			brush.Dispose();
		}


		static public Bitmap DrawCornerBadge(Bitmap image, Bitmap badge)
		{
			// Drawing happens on a clone, so the source bitmap is not changed.
			Bitmap bmp = (Bitmap)image.Clone();
			Graphics graphics = Graphics.FromImage(bmp);
			SmoothingMode oldMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			// The badge is scaled into a square half the image height in the lower-left corner; a
			// 32-pixel image gets a 16 by 16 badge at (0, 16).
			int badgeSize = image.Height / 2;
			Rectangle rect = new Rectangle(new Point(0, image.Height -
				badgeSize), new Size(badgeSize, badgeSize));

			graphics.DrawImage(badge, rect);
			graphics.SmoothingMode = oldMode;
			graphics.Dispose();

			return bmp;
		}
	}

}
