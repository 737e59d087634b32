/*
 * An id collection tied to a parent by Guid: each processed form cell adds its id, and Parent
 * looks up the parent section in the metadata cache.
 */
using System;

namespace Zalvifen {
    public class ChildItem : IdCollection2 {
        public System.Guid ParentId = System.Guid.Empty;

        public ChildItem(Guid parent, MetadataStore cache)
            : base(cache) {
            ParentId = parent;
        }

        public virtual void ProcessItem(FormCell cell) {
            AddId(cell.Id);
        }

        public ReportSection Parent {
            get {
                return cache.FetchSection(this.ParentId);
            }
        }
    }
}
