/*
 * An id collection tied to a parent id; LoadByPainter adds the given section's id to that
 * collection.
 */
using System;

namespace Zalvifen
{
    public class ChildEntityBase : ItemIdCollection
    {
        public ChildEntityBase(Guid parent, MetadataStore cache) : 
            base(cache)
        {
            ParentId = parent;
        }

        public Guid ParentId = Guid.Empty;

        public virtual void LoadByPainter(ReportSection section)
        {
            AddId(section.Id);
        }
    }
}
