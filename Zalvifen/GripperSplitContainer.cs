using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Split container with a gripper drawn on its splitter. Pressing the splitter takes the focus,
	/// so GripRequested first asks the owner which control holds it, and that control gets it back
	/// when the mouse is released. Double-clicking the splitter shrinks the first panel to its
	/// minimum and a second double-click restores it, as far as IsCollapsible and IsExpandable
	/// allow.
	/// </summary>
	public class GripperSplitContainer : SplitContainer
	{
		public MouseSelectHandler GripRequestedHandlers = null;
		public Control FocusOwner = null;
		public int RestoreDistance = 0;

		public GripperSplitContainer()
		{
			this.DoubleBuffered = true;
		}

		public event MouseSelectHandler GripRequested
		{
			add { GripRequestedHandlers += value; }
			remove { GripRequestedHandlers -= value; }
		}

		public virtual bool IsCollapsible
		{
			get { return true; }
		}

		public virtual bool IsExpandable
		{
			get { return true; }
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Asked before the base handler moves the focus to the splitter.
			if (GripRequestedHandlers != null)
			{
				ControlEventArgs args = new ControlEventArgs();
				GripRequestedHandlers(this, args);
				FocusOwner = args.Control;
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (FocusOwner != null)
			{
				FocusOwner.Focus();
				FocusOwner = null;
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (!SplitterRectangle.Contains(e.Location) || IsSplitterFixed) return;
			if (SplitterDistance > Panel1MinSize)
			{
				if (!IsCollapsible) return;
				RestoreDistance = SplitterDistance;
				SplitterDistance = Panel1MinSize;
			}
			else if (IsExpandable && RestoreDistance > Panel1MinSize)
			{
				SplitterDistance = RestoreDistance;
			}
		}

		/// <summary>
		/// Five dots across the middle of the splitter, laid along it.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle bar = SplitterRectangle;
			Point centre = new Point(bar.Left + bar.Width / 2, bar.Top + bar.Height / 2);
			for (int i = -2; i <= 2; i++)
			{
				Point dot = Orientation == Orientation.Vertical
					? new Point(centre.X - 1, centre.Y + i * 4 - 1)
					: new Point(centre.X + i * 4 - 1, centre.Y - 1);
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, dot.X, dot.Y, 2, 2);
			}
		}
	}
}
