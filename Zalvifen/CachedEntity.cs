/*
 * Relationship whose Entity property fetches the attribute at FromAttributeId from CacheValue and
 * casts it to AggregatingRecord.
 */
namespace Zalvifen { using System;

public class CachedEntity : Relationship {
    internal CachedEntity(System.Guid id, MetadataStore cache)
        : base(id, cache) {
    }

    public AggregatingRecord Entity {
        get {
            return (AggregatingRecord)this.CacheValue.FetchAttribute(this.FromAttributeId);
        }
    }
}
}
