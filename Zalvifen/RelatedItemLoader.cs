/*
 * Resolves a relationship's ends through the metadata cache on every read: owner and source by
 * FromAttributeId, target by ToAttributeId, and the document entity by IntersectEntityId. Each
 * cast throws if the cache returns another type.
 */
using System;

namespace Zalvifen
{
    public class RelatedItemLoader : Relationship
    {
        internal RelatedItemLoader(Guid id, MetadataStore cache)
            : base(id, cache)
        {
        }

        public AssociationEnd OwnerItem
        {
            get
            {
                return (AssociationEnd)CacheValue.FetchAttribute(FromAttributeId);
            }
        }
        public AssociationEnd SourceAttribute { get { return OwnerItem; } }

        public AssociationEnd TargetItem
        {
            get
            {
                return (AssociationEnd)CacheValue.FetchAttribute(ToAttributeId);
            }
        }

        public LinkedEntity Document
        {
            get
            {
                return (LinkedEntity)CacheValue.FetchEntity(IntersectEntityId);
            }
        }
    }
}
