/*
 * Reads a FilterBase2 per ClassifiedAttribute but stores one per AttributeDef; TryStore accepts
 * any object and returns a bool.
 */
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IItemStore {
        [IndexerName("Item")]
        FilterBase2 this[ClassifiedAttribute attribute] {
            get;
        }
        void Store(AttributeDef attribute, FilterBase2 filter);
        bool TryStore(AttributeDef attribute, object value);
    }
}
