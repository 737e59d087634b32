/*
 * Ties a GUID collection to a parent GUID, feeding changed views' Ids into it and resolving the
 * parent's ModelView through the shared MetadataStore.
 */
using System;
using System.Windows.Forms;
using Zalvifen;

namespace Zalvifen {
    public class ChildEntity2 : GuidCollection {

        public System.Guid ParentId = System.Guid.Empty;

        public ChildEntity2(System.Guid parent, MetadataStore cache) : base(cache) {
            ParentId = parent;
        }
        public virtual void HandleChange(DataViewDefinition view) {
            AddId(view.Id);
        }
        /// <summary>
        /// Looked up on each read rather than stored, so reassigning the public ParentId field
        /// changes what it returns.
        /// </summary>
        public Zalvifen.ModelView Definition {
            get { return cache.FetchModelView(ParentId); }
        }

    }
}
