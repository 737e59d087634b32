/*
 * Lists the attributes of the filter's parent entity that the filter accepts through HasChild. The
 * list is refilled whenever Filter is set.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvifen
{
	public class FilteredComboBox : ComboBox
	{
		public ITreeNode ItemFilter;

		public FilteredComboBox()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Builds the filter from the entity and number and fills the list at once. Unlike the
		/// parameterless constructor, it leaves DropDownStyle at the ComboBox default.
		/// </summary>
		public FilteredComboBox(Entity entity, int magicWord)
		{
			this.ItemFilter = new QueryNode(entity, magicWord);
			RefreshItems();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ITreeNode Filter
		{
			set
			{
				ItemFilter = value;
				RefreshItems();
			}

			get
			{
				return ItemFilter;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Entity Entity
		{
			get
			{
				return ItemFilter.ParentNode;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public AttributeDef SelectedEntry
		{
			set
			{
				this.SelectedItem = value;
			}

			get
			{
				return this.SelectedItem as AttributeDef;
			}
		}

		public void RefreshItems()
		{
			// Clearing drops the current selection. ItemFilter must already be set, because Entity
			// reads its ParentNode.
			this.Items.Clear();
			foreach (AttributeDef label in Entity.Attributes)
				if (ItemFilter.HasChild(label))
					this.Items.Add(label);
		}

	}
}
