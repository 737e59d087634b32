/*
 * Guid list tied to ParentId. ApplyChangeFrom adds a view's Id if absent, and ParentItem fetches
 * the parent's data group from CacheStore.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
public class ParentedEntity: GuidList4 {
	
	public Guid ParentId = Guid.Empty;
	
	public ParentedEntity(Guid parent,MetadataStore cache): base (cache) {
		ParentId = parent;
    }
	
	public virtual void ApplyChangeFrom(ViewDefinition view) {
        AddIfAbsent(view.Id);
    }
	
	public DataViewDefinition ParentItem {get {return CacheStore.FetchDataGroup(ParentId);}}
}
}
