/*
 * Indexes ModelView objects by EntityModel through a read-only indexer.
 */
namespace Zalvifen {
    public interface IRecordLookup {
        [System.Runtime.CompilerServices.IndexerName("Item")]
        ModelView this[EntityModel model] {
            get;
        }
    }
}
