/*
 * Holds a parent id and a list of related ids. Parent resolves the parent from the cache on each
 * read, and HandleChange records a relationship's id in the list.
 */
using System;

namespace Zalvifen
{
    public class ChildEntry2 : IdCollection
    {
        public Guid ParentId = Guid.Empty;

        public ChildEntry2(Guid parent, MetadataStore cache)
            : base(cache)
        {
            this.ParentId = parent;
        }

        public Entity Parent
        {
            get
            {
                return cache.FetchEntity(this.ParentId);
            }
        }

        public virtual void HandleChange(Relationship relationship)
        {
            base.AddId(relationship.Id);
        }
    }
}
