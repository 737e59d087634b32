/*
 * Indexes RuleSetDef by Guid, returns an Entity's children as an ArrayList, and offers Reset.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IGuidCollection {
        [IndexerName("Item")]
        RuleSetDef this[Guid id] {
            get;
        }
        System.Collections.ArrayList GetChildren(Entity entity);
        void Reset();
    }
}
