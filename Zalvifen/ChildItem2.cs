using System;

namespace Zalvifen
{
    /// <summary>
    /// The constraint-attribute ids of one parent constraint (Constraint.Rules).
    /// </summary>
    public class ChildItem2 : ObjectIdList3
    {
        public Guid ParentId = Guid.Empty;

        public ChildItem2(Guid parent, MetadataStore cache)
            : base(cache)
        {
            ParentId = parent;
        }
    }
}
