/*
 * Maps names to DomainObject values through a read-write indexer. Its other calls are keyed by
 * AggregatingRecord and cover binding lookup, removal, getting, replacing, taking and putting an
 * EntityKey, and getting or setting DomainObject values.
 */
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

namespace Zalvifen {
    public interface IFolderCollection {
        [IndexerName("Item")]
        DomainObject this[string name] {
            get;
            set;
        }
        /// <summary>
        /// Because it is not named GetEnumerator, foreach cannot iterate this interface directly.
        /// </summary>
        IEnumerator GetEnumerator2();
        IRecordBinding Find(AggregatingRecord record);
        void Remove(AggregatingRecord record);
        EntityKey Get(AggregatingRecord record);
        void Replace(AggregatingRecord record, EntityKey key);
        EntityKey Take(AggregatingRecord record);
        void Put(AggregatingRecord record, EntityKey key);
        DomainObject GetObject(AggregatingRecord record);
        DomainObject GetReference(AggregatingRecord record);
        DomainObject GetLinked(AggregatingRecord record);
        void SetValue(AggregatingRecord record, DomainObject value);
    }
}
