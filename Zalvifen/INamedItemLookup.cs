/*
 * Indexes AggregatingRecord values by string name through a read-only indexer.
 */
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface INamedItemLookup {
        [IndexerName("Item")]
        AggregatingRecord this[string name] {
            get;
        }
    }
}
