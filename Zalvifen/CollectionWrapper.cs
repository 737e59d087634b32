/*
 * Adapts a RemoteAssociateCollection to ICollection by forwarding count, synchronization root and
 * copying to the inner collection. Items that come out of it are handed back as RelationshipItem
 * wrappers. Enumeration runs the inner enumerator through FilteredEnumerator, with this wrapper as
 * its IValueConverter, and Transform wraps each DomainObject.
 */
using System;
using System.Collections;

namespace Zalvifen
{
    public class CollectionWrapper : ICollection, IEnumerable, IValueConverter
    {
        public CollectionWrapper(RemoteAssociateCollection collection)
        {
            CollectionValue = collection;
        }

        /// <summary>
        /// Both conversions map null to null, so a null wrapper and a null collection convert into
        /// each other without throwing.
        /// </summary>
        public static explicit operator RemoteAssociateCollection(CollectionWrapper wrapper)
        {
            return wrapper != null ? wrapper.CollectionValue : null;
        }

        public static implicit operator CollectionWrapper(RemoteAssociateCollection collection)
        {
            return collection != null ? new CollectionWrapper(collection) : null;
        }

        public Entity Parent { get { return CollectionValue.ElementType; } }

        public AttributeItem ElementSchema { get { return AttributeItem.Wrap(CollectionValue.Parent); } }

        public RelationshipItem First()
        {
            return RelationshipItem.WrapRecord(CollectionValue.CreateNew());
        }

        public RelationshipItem Find(System.Guid id)
        {
            return RelationshipItem.WrapRecord(CollectionValue.CreateWithId(id));
        }

        public void Add(RelationshipItem item)
        {
            CollectionValue.Add(RelationshipItem.UnwrapRecord(item));
        }

        public int Count { get { return CollectionValue.Count; } }

        public bool IsReadOnly { get { return CollectionValue.IsSynchronized; } }

        bool ICollection.IsSynchronized { get { return IsReadOnly; } }

        public object SyncRoot { get { return CollectionValue.SyncRoot; } }

        public void CopyTo(System.Array array, int index)
        {
            CollectionValue.CopyTo(array, index);
        }

        /// <summary>
        /// The cast expects a DomainObject; any other value throws InvalidCastException.
        /// </summary>
        object IValueConverter.Transform(object value)
        {
            return new RelationshipItem((DomainObject)value);
        }

        /// <summary>
        /// Each call builds a new FilteredEnumerator over a fresh enumerator of the inner
        /// collection.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(CollectionValue.GetEnumerator(), this);
        }

        public RemoteAssociateCollection CollectionValue = null;
    }
}
