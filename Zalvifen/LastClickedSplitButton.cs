/*
 * Remembers the last clicked drop-down item so it can serve as the default.
 */
using System.Windows.Forms;

namespace Zalvifen
{
	internal class LastClickedSplitButton : ToolStripSplitButton
	{
		public EntityMenuItem LastClickedItem = null;

		public LastClickedSplitButton()
		{
		}

		public EntityMenuItem DefaultItem
		{
			get
			{
				if (LastClickedItem != null) return LastClickedItem;
				if (this.DropDownItems.Count > 0) return this.DropDownItems[0] as EntityMenuItem;
				return null;
			}
		}

		protected override void OnDropDownItemClicked(ToolStripItemClickedEventArgs e)
		{
			base.OnDropDownItemClicked(e);
			// Clicking an item that is not an EntityMenuItem resets this to null, so DefaultItem
			// then returns the first item or null.
			LastClickedItem = e.ClickedItem as EntityMenuItem;
		}
	}
}
