/*
 * Indexes ClassifiedAttribute values by path string through a read-only indexer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IPathLookup {
        [IndexerName("Item")]
        ClassifiedAttribute this[String path] {
            get;
        }
    }
}
