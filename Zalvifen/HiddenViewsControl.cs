/*
 * A collapsible panel whose header carries a drop-down button. Releasing the mouse over that
 * button opens a menu of the content tree's loaded views, checked when visible, and clicking an
 * item hides or unhides that view through the tree. The button's hit area follows the panel size,
 * and the button is painted, hovered and reset through the panel's own events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
	public class HiddenViewsControl : CollapsiblePanel
	{
		public DropDownButton Painter = null;
		public bool ShowHiddenData = true;

		public HiddenViewsControl()
		{
			Painter = new DropDownButton(this, TitleToolTip);
			Painter.Priority = 5;
			Painter.Inset = 2;
			Painter.Tip = "Hidden Data Views";
		}

		/// <summary>
		/// A new value repaints only the header area; assigning the current value does nothing.
		/// </summary>
		public bool ShowHiddenViews
		{
			get { return ShowHiddenData; }
			set
			{
				if (value != ShowHiddenData)
				{
					ShowHiddenData = value;
					this.Invalidate(GetHeaderBounds());
				}
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			Painter.State = Direction.Forward;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Field initializers run before the base constructor, so Painter is still null for any
			// size change raised there; the guard skips the hit-area update in that case.
			if (Painter != null)
			{
				Painter.HitArea = GetButtonBounds();
			}
			base.OnSizeChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			Painter.Paint(e.Graphics);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			Painter.UpdateHover(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (GetButtonBounds().Contains(e.Location))
			{
				ShowContextMenu(this, e);
			}
		}

		public void MenuItemClick(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// The item's Tag holds the view it was built for; a hidden view is unhidden and a
			// visible one hidden.
			ViewDefinition view = item.Tag as ViewDefinition;
			bool hidden = view.IsHidden;
			DataTreeView tree = Content as DataTreeView;
			if (hidden)
			{
				tree.UnhideItem(this, view);
			}
			else
			{
				tree.HideItem(this, view);
			}
		}

		public void ShowContextMenu(object sender, MouseEventArgs e)
		{
			DataTreeView tree = ContentControl as DataTreeView;
			ContextMenuStrip menu = new ContextMenuStrip();
			// A new menu is built on every call, so its items always reflect the tree's current
			// views and hidden flags.
			foreach (ViewDefinition view in tree.LoadedItems)
			{
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Name = "menuItemItem";
				item.Size = new Size(105, 22);
				item.Text = ShellUtilities.GetDisplayName(view);
				item.Click += new EventHandler(MenuItemClick);
				item.Tag = view;
				item.Checked = !view.IsHidden;
				menu.Items.Add(item);
			}
			menu.Show(this, e.Location.X, e.Location.Y);
		}

		public Rectangle GetButtonBounds()
		{
			// The result is in the panel's own coordinates, matching the mouse location tested in
			// OnMouseUp. For a panel 200 wide, x is 200 - 32 - 6 = 162, and y centers the 16-pixel
			// square in a header row of DisplayStyles.RowHeight.
			Rectangle bounds = this.Bounds;
			bounds.Location = new Point(this.Bounds.Width - 32 - 6, (DisplayStyles.RowHeight - 16) / 2);
			bounds.Width = 16;
			bounds.Height = 16;
			return bounds;
		}
	}
}
