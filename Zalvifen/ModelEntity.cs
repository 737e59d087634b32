/*
 * A relationship that exposes its from-attribute and to-attribute as primary and secondary
 * relations, each fetched from the metadata cache by id and cast to AggregatingRecord.
 */
using System;

namespace Zalvifen
{
    public class ModelEntity : Relationship
    {
        internal ModelEntity(System.Guid id, MetadataStore cache)
            : base(id, cache)
        {
        }

        public AggregatingRecord PrimaryRelation
        {
            get
            {
                return (AggregatingRecord)CacheValue.FetchAttribute(FromAttributeId);
            }
        }

        public AggregatingRecord SecondaryRelation
        {
            get
            {
                return (AggregatingRecord)CacheValue.FetchAttribute(ToAttributeId);
            }
        }
    }
}
