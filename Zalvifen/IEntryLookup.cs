/*
 * Indexes RemoteAssociateCollection values by string name through a read-only Item indexer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IEntryLookup {
        [IndexerName("Item")]
        RemoteAssociateCollection this[String name] {
            get;
        }
    }
}
