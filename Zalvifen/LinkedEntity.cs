/*
 * Exposes a link entity's two end attributes and its intersect relations under clearer names,
 * fetching the attributes from the metadata cache on each access.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen
{
    /// 链接对象

    public class LinkedEntity : Entity
    {
        internal LinkedEntity(Guid id, MetadataStore cache)
            : base(id, cache)
        { }

        public AggregatingRecord PrimaryTarget
        {
            // The cast throws if the cached attribute for this id is not an AggregatingRecord.
            get { return (AggregatingRecord)cache.FetchAttribute(FromAttributeId); }
        }

        public AggregatingRecord SecondaryTarget
        {
            get { return (AggregatingRecord)cache.FetchAttribute(ToAttributeId); }
        }

        public EntityReferenceNode Data
        {
            get { return IntersectRelations; }
        }
    }
}
