/*
 * A reference list tied to a parent id: ProcessUpdate appends a condition's id, and ParentItem
 * fetches the parent rule from the cache on each read.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen
{
    public class ChildEntity3 : ReferenceList
    {
        public Guid ParentId = Guid.Empty;

        public ChildEntity3(Guid parent, MetadataStore cache)
            : base(cache)
        {
            ParentId = parent;
        }

        public virtual void ProcessUpdate(ConditionDefinition condition)
        {
            Add(condition.Id);
        }

        public Rule ParentItem
        {
            get
            {
                return cache.FetchRule(ParentId);
            }
        }
    }
}
