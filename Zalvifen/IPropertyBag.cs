/*
 * Holds values per ClassifiedAttribute through a read-write indexer, plus enumeration and explicit
 * calls to clear, look up, store, fetch and assign.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IPropertyBag {
        [IndexerName("Item")]
        object this[ClassifiedAttribute attribute] {
            get;
            set;
        }
        IEnumerator GetEnumerator();
        /// <summary>
        /// Contains returns an IRecordBinding rather than a bool.
        /// </summary>
        IRecordBinding Contains(ClassifiedAttribute attribute);
        void Clear(ClassifiedAttribute attribute);
        object Lookup(ClassifiedAttribute attribute);
        void Store(ClassifiedAttribute attribute, object value);
        object Fetch(ClassifiedAttribute attribute);
        void Assign(ClassifiedAttribute attribute, object value);
    }
}
