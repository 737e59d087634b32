/*
 * Panel holding a stack of selectable controls docked to the top, with at most one highlighted. A
 * selected group panel has its own nested panel in Content, and adding and removing go into that
 * nested panel, so they reach the innermost selection. Selecting colors the chosen control gold
 * and resets the previous one to transparent.
 */
namespace Zalvifen
{
	using System.Windows.Forms;
	using System.Drawing;
    using System.ComponentModel;
    using System.Collections.Generic;



	public class SelectablePanel : Panel
	{
		//fields---------------------------------------------------
		public SelectableControlBase SelectedItem = null;
		//---------------------------------------------------------

		public SelectablePanel()
		{
			AutoSize = true;
			BackColor = DefaultColor;
			Height = 25;
		}

		//fields--------------------------------
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ConstraintList ChildItems 
		{
			get {
				ConstraintList list = new ConstraintList();
				for (int i = 0; i < Controls.Count; ++i)
				{
					// Reads children from last index to first, which lists them in the order they
					// were added, since AddItem puts each new control at index 0.
					SelectableControlBase control = Controls[Controls.Count - i - 1] as SelectableControlBase;
					list.Add(control.Painter);
				}
				return list;
			}
		}
		//--------------------------------------
		public static Color SelectedColor 
		{
			get {
				return Color.Gold;
			}
		}
		public static Color DefaultColor
		{
			get {
				return Color.Transparent;
			}
		}
		public SelectableControlBase Selected
		{
			get {
				return SelectedItem;
			}
			set {
				// Setting the current control again changes nothing.
				if(!(SelectedItem == value)) 
				{
					if(SelectedItem != null) 
					{
						ConstraintGroupPanel group = SelectedItem as ConstraintGroupPanel;
						if (group != null)
						{
							// Deselecting a group also clears the selection inside it.
							group.Content.Selected = null;
						}
						SelectedItem.BackColor = DefaultColor;
					}
					SelectedItem = value;
					if(SelectedItem != null)
					{
						SelectedItem.BackColor = SelectedColor;
						ConstraintGroupPanel group = Parent as ConstraintGroupPanel;
						if (group != null)
						{
							// Selecting inside a nested panel resets the enclosing group's color,
							// so only the inner choice stays highlighted.
							group.BackColor = DefaultColor;
						}
					}
				}
			}
		}
		public void AddItem(SelectableControlBase item)
		{
			// While a group is selected, the new item goes into that group's content panel
			// instead.
			ConstraintGroupPanel group = SelectedItem as ConstraintGroupPanel;
			if (group != null)
			{
				group.Content.AddItem(item);
			}
			else
			{
				item.Dock = System.Windows.Forms.DockStyle.Top;
				item.Padding = System.Windows.Forms.Padding.Empty;
				item.Margin = System.Windows.Forms.Padding.Empty;
				Controls.Add(item);
				// Index 0 puts the new control at the front of the z-order, so it docks below the
				// controls already docked at the top.
				Controls.SetChildIndex(item, 0);
			}
		}
		public void RemoveSelected()
		{
			if(SelectedItem != null) 
			{
				ConstraintGroupPanel group = SelectedItem as ConstraintGroupPanel;
				// Removes inside a selected group when that group has its own selection; otherwise
				// removes the selected control itself, group included.
				if(group != null && group.Content.Selected != null) 
				{
					group.Content.RemoveSelected();
				} 
				else 
				{
					Control selected = Selected;
					// Selection is cleared before removal and disposal, so SelectedItem never
					// refers to a disposed control.
					Selected = null;
					Controls.Remove(selected);
					selected.Dispose();
				}
			}
		}
		public void ClearItems()
		{
			// References are copied before Clear so the controls can still be disposed afterwards.
			List<SelectableControlBase> controls = new List<SelectableControlBase>();
			for (int i = 0; i < Controls.Count; ++i)
			{
				SelectableControlBase control = Controls[Controls.Count - i - 1] as SelectableControlBase;
				controls.Add(control);
			}
			Selected = null;
			Controls.Clear();
			foreach(SelectableControlBase control in controls)
			{
				control.Dispose();
			}
		}
	}
}
