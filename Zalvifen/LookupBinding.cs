/*
 * Grid cell that records entity keys of a domain object for lookup use. For a folder item it keeps
 * only the object's own key, in SingleValue. For a file type object, Object comes from its
 * "object" field and ItemBase is the object itself. For any other schema, Object is the object and
 * ItemBase comes from its "itembase" field.
 */
using System; 
namespace Zalvifen{
	public class LookupBinding:GridCell{
		public EntityKey ItemBaseValue; 
		public EntityKey ObjectValue;
		public bool SingleValueFlag= false;
		public EntityKey SingleValue;

		public LookupBinding(Grid grid,DomainObject wbo):base(grid,wbo){
			SingleValueFlag = wbo.Schema.Id == AppConstants.FolderItem.Id;
			if(!SingleValueFlag)
			{
				if(wbo.Schema.Id == AppConstants.FileTypeId)
				{
					this.ObjectValue = DomainObject.GetId(wbo.Fields["object"]);
					this.ItemBaseValue = DomainObject.GetId(wbo);
					this.SingleValue = null;
				}
				else
				{
					this.ObjectValue = DomainObject.GetId(wbo);
					this.ItemBaseValue = DomainObject.GetId(wbo.Fields["itembase"]);
					this.SingleValue = null;
				}
			}
			else{
				this.SingleValue = DomainObject.GetId(wbo);
				this.ObjectValue = null;
				this.ItemBaseValue = null;
			}
		}
    
		public EntityKey ItemBase{
			get{
				return this.ItemBaseValue;
			}  
		}

		public bool IsSingleValue{
			get{
				return this.SingleValueFlag;
			}
		}

		public EntityKey Object{
			get{
				return this.ObjectValue;
			}
		}  

		public EntityKey Single{
			get{
				return this.SingleValue;
			}

		}

	}
}
