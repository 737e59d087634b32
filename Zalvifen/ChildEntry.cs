/*
 * Keeps a ParentId beside an inherited item collection built on the given cache; RefreshChild adds
 * the column's Id through AddId.
 */
using System;

namespace Zalvifen
{
	public class ChildEntry : ItemCollection2
	{
		public Guid ParentId = Guid.Empty;

		public ChildEntry(Guid parent, MetadataStore cache) : base(cache) {
			ParentId = parent;
		}

		public virtual void RefreshChild(GridColumn column) {
			this.AddId(column.Id);
		}
	}
}
