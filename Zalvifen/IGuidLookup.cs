/*
 * Indexes FormItem objects by Guid through a read-only Item indexer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IGuidLookup {
        [IndexerName("Item")]
        FormItem this[Guid id] {
            get;
        }
    }
}
