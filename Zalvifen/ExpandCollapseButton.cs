/*
 * Draws a small toggle button on a container through its ToolTipHelper base. It shows either a
 * collapse or expand image, or a drawn plus or minus sign, depending on a two-way toggle state.
 * Changing Mode repaints only the button's area and swaps the tooltip text. Painting picks the hot
 * image variant when the inherited CurrentState is Direction.Backward.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
    public class ExpandCollapseButton : ToolTipHelper
    {
        // internal state
        public ToggleState State2 = ToggleState.Off;
        public ExpandCollapseButton(Control container, ToolTip toolTip)
            : base(container, toolTip)
        {
            TipText = "Expand";
        }

        public ToggleState Mode
        {
            get { return State2; }
            set
            {
                State2 = value;
                // Invalidates just HitRect, so the container repaints the button area rather than
                // its whole surface.
                Container.Invalidate(HitRect);
                if (value == ToggleState.Off) TipText = "Collapse"; else TipText = "Expand";
            }
        }
        public override void Paint(Graphics graphics)
        {
            DrawIcon(graphics);
        }
        public void DrawIcon(Graphics graphics)
        {
            if (State2 == ToggleState.Off)
            {
                // Off shows the collapse pair; each image is taken from a 16 by 16 pixel source
                // area and drawn into HitRect.
                if (CurrentState == Direction.Backward) graphics.DrawImage(Zalvifen.Pim.Properties.Resources.collapse_hot, HitRect, 0, 0, 16, 16, GraphicsUnit.Pixel); else graphics.DrawImage(Zalvifen.Pim.Properties.Resources.collapse, HitRect, 0, 0, 16, 16, GraphicsUnit.Pixel);
            }
            else
            {
                if (CurrentState == Direction.Backward) graphics.DrawImage(Zalvifen.Pim.Properties.Resources.expand_hot, HitRect, 0, 0, 16, 16, GraphicsUnit.Pixel); else graphics.DrawImage(Zalvifen.Pim.Properties.Resources.expand, HitRect, 0, 0, 16, 16, GraphicsUnit.Pixel);
            }
        }
        public void DrawSymbol(Graphics graphics)
        {
            this.DrawBorder(graphics);
            var color = CurrentState == Direction.Backward ? ColorPalette.HighlightColor : ColorPalette.SelectionColor;
            var brush = new SolidBrush(color);
            var pen = new Pen(brush, 2);
            Rectangle rect = HitRect;
            if (State2 == ToggleState.On)
            {
                // On draws a plus sign inset by Priority on each side: for a 16 by 16 rect at the
                // origin with Priority 4, the bar runs from (4,8) to (12,8) and the upright from
                // (8,4) to (8,12).
                var left = new Point(rect.Left + Priority, (rect.Top + rect.Bottom) / 2);
                var right = new Point(rect.Right - Priority, (rect.Top + rect.Bottom) / 2);
                var top = new Point((rect.Left + rect.Right) / 2, rect.Top + Priority);
                var bottom = new Point((rect.Left + rect.Right) / 2, rect.Bottom - Priority);
                graphics.DrawLine(pen, left, right);
                graphics.DrawLine(pen, top, bottom);
            }
            else
            {
                // Off draws only the horizontal bar, which gives a minus sign.
                var left = new Point(rect.Left + Priority, (rect.Top + rect.Bottom) / 2);
                var right = new Point(rect.Right - Priority, (rect.Top + rect.Bottom) / 2);
                graphics.DrawLine(pen, left, right);
            }
            // The pen and brush are created on every call, so they are released here.
            pen.Dispose();
            brush.Dispose();
        }
    }
}
