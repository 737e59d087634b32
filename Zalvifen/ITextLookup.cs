/*
 * Indexes EntityModel objects by string name through a read-only indexer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface ITextLookup {
        [IndexerName("Item")]
        EntityModel this[String name] {
            get;
        }
    }
}
