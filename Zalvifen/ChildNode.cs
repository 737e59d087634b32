/*
 * Holds a parent Id beside an inherited Guid collection and adds each processed saved search's Id
 * to it.
 */
namespace Zalvifen {
	using System;
	using System.Drawing.Design;
	using System.Windows.Forms;

	public class ChildNode : GuidCollection2 {
		public Guid ParentId = Guid.Empty;
		public ChildNode( Guid parent, MetadataStore cache )
			: base( cache ) {
			this.ParentId = parent;
		}

		public virtual void ProcessEvent( SavedSearch search ) {
			base.AddId( search.Id );
		}
	}
}
