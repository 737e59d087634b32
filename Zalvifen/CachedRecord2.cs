/*
 * A business action that can be constructed only within its assembly; its Execute does nothing
 * with the item.
 */
using System;

namespace Zalvifen 
{
    #region CachedRecord2
    public class CachedRecord2 : BusinessAction
    {
        internal CachedRecord2(Guid id, MetadataStore cache) : base(id, cache) { }

        public override void Execute(DomainObject item)
        {
        }
    }

    #endregion
}
