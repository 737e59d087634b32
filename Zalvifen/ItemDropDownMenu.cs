/*
 * Builds a drop-down menu of an entity's attributes, filtered by AttributeFlags checks against
 * Magic. Mandatory BranchSelector items get a placeholder child and fill their submenu from the
 * selector's ActiveKey when it first opens. Clicking an item at any depth builds an AttributePath
 * from the root menu item down to the clicked one and raises ItemSelected with it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Zalvifen
{
	/// summary
	/// drop down menu listing the attributes of an entity.
	/// /summary
	public class ItemDropDownMenu : ToolStripDropDownMenu
	{
		public Entity SourceType;
		public ItemSelectedHandler selectedHandler;
		public int Magic = 19;

		public ItemDropDownMenu(Entity entity, int magicWord)
		{
			SourceType = entity;
			Magic = magicWord;
			// Magic must already hold the caller's value here, because PopulateItems filters with
			// it.
			PopulateItems(SourceType, this.Items);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Entity Source
		{
			get { return SourceType; }
			set { SourceType = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int MagicWord
		{
			get { return Magic; }
		}

		public void PopulateItems(Entity entity, ToolStripItemCollection items)
		{
			items.Clear();
			if (entity == null) return;

			foreach (AttributeDef attr in (IEnumerable)entity.Attributes)
			{
				if (!AttributeFlags.IsIncluded(attr, Magic)) continue;

				ToolStripItem item = CreateMenuItem(attr);
				if (item != null) items.Add(item);
			}
		}

		/// <summary>
		/// Only ClassifiedAttribute without image data, LazyEntityCollection and BranchSelector
		/// produce items; anything else returns null, which PopulateItems skips.
		/// </summary>
		public virtual ToolStripItem CreateMenuItem(AttributeDef attr)
		{
			AttributeMenuItem item;
			if (attr is ClassifiedAttribute)
			{
				if (attr.DataKind != "image")
				{
					item = new AttributeMenuItem(attr);
					item.Click += new EventHandler(OnItemClick);
					return item;
				}
			}
			else
			{
				if (attr is LazyEntityCollection)
				{
					item = new AttributeMenuItem(attr);
					item.Click += new EventHandler(OnItemClick);
					return item;
				}
				if (attr is BranchSelector)
				{
					item = new AttributeMenuItem(attr);
					item.Click += new EventHandler(OnItemClick);
					if (AttributeFlags.IsMandatory(attr, Magic))
					{
						// The placeholder makes the item show a submenu arrow; OnDropDownOpening
						// replaces it with real items.
						item.DropDownItems.Add("dummy");
						item.DropDownOpening += new EventHandler(OnDropDownOpening);
					}
					return item;
				}
			}
			return null;
		}

		protected override void OnOpening(CancelEventArgs e)
		{
			base.OnOpening(e);
		}

		public void OnItemClick(object sender, EventArgs e)
		{
			AttributeMenuItem item = (AttributeMenuItem)sender;
			AttributePath path = new AttributePath(new AttributeDef[0]);
			// Prepending while climbing OwnerItem yields root-first order: clicking C under B
			// under A gives the path A, B, C.
			for (; item != null; item = item.OwnerItem as AttributeMenuItem)
			{
				path.PrependStep(item.SourceAttribute);
			}
			CompositeAttributeEventArgs args = new CompositeAttributeEventArgs(path);
			OnItemSelected(args);
		}

		public void OnDropDownOpening(object sender, EventArgs e)
		{
			AttributeMenuItem item = (AttributeMenuItem)sender;
			BranchSelector selector = (BranchSelector)item.SourceAttribute;
			// Fills only when the submenu is empty or still holds just the placeholder, so each
			// branch is built once.
			if (item.DropDownItems.Count == 0
				|| (item.DropDownItems.Count == 1 && !(item.DropDownItems[0] is AttributeMenuItem)))
			{
				PopulateItems(selector.ActiveKey, item.DropDownItems);
			}
		}

		public event ItemSelectedHandler ItemSelected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { selectedHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { selectedHandler -= value; }
		}

		public virtual void OnItemSelected(CompositeAttributeEventArgs e)
		{
			if (selectedHandler != null) selectedHandler(this, e);
		}
	}
}
