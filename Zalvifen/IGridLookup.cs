/*
 * Indexes Grid objects by Guid through a read-only Item indexer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IGridLookup {
        [IndexerName("Item")]
        Grid this[Guid id] {
            get;
        }
    }
}
