/*
 * Holds a parent id and adds the id of each processed section to its store-backed id collection.
 */
using System;

namespace Zalvifen
{
    public class CachedParentHandler : ObjectIdCollection
    {
        public Guid ParentId = Guid.Empty;
        public CachedParentHandler(Guid parent, MetadataStore cache)
            : base(cache)
        {
            this.ParentId = parent;
        }
        public virtual void ProcessRequest(Section e)
        {
            AddId(e.Id);
        }
    }
}
