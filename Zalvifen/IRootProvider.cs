/*
 * Exposes a read-only PairDictionary through its Root property.
 */
namespace Zalvifen {
    public interface IRootProvider {
        PairDictionary Root {
            get;
        }
    }
}
