/*
 * Grid row for a link record that keeps the two linked keys: folder-item records read them from
 * the itembase field and other records from toitem. ItemBase comes from that field and ToItem from
 * its nested object field, both through DomainObject.GetId, and IsItemBase records which case
 * applied.
 */
namespace Zalvifen
{
	public class ItemLinkRow: GridCell {
		public EntityKey ItemBaseObject;
		public EntityKey ToItemObject;
		public bool ItemBaseFlag;

		public ItemLinkRow(Grid grid, DomainObject wbo) : base(grid, wbo){
			this.ItemBaseFlag= false;
			

			if (wbo.Schema == AppConstants.FolderItem)
			{
				this.ItemBaseFlag = true;
				this.ToItemObject = DomainObject.GetId(wbo.Fields["itembase"].Fields["object"]);
				this.ItemBaseObject = DomainObject.GetId(wbo.Fields["itembase"]);
			}
			else
			{
				this.ItemBaseFlag = false;
				this.ToItemObject = DomainObject.GetId(wbo.Fields["toitem"].Fields["object"]);
				this.ItemBaseObject = DomainObject.GetId(wbo.Fields["toitem"]);
			}
		}

		public EntityKey ItemBase{
			get{ return ItemBaseObject;}
		}
		public EntityKey ToItem{
			get{ return ToItemObject;}
		}

		public bool IsItemBase{
			get{ return this.ItemBaseFlag;}
			set{ ItemBaseFlag = value;}
		}
	}
}
