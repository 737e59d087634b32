/*
 * Adapts a RemoteAssociateCollection to ICollection, passing the count, the sync members and
 * CopyTo straight through. Enumeration goes through a FilteredEnumerator that receives this object
 * as converter, and its Transform wraps each DomainObject in a ConstraintWrapper; CopyTo copies
 * the inner elements unwrapped. The static helpers map null to null in both directions.
 */
using System;

namespace Zalvifen
{
    public class CollectionWrapper4 : System.Collections.ICollection, System.Collections.IEnumerable, IValueConverter
    {
        public RemoteAssociateCollection InnerCollection = null;

        public CollectionWrapper4(RemoteAssociateCollection collection)
        {
            InnerCollection = collection;
        }

        public static RemoteAssociateCollection ToInnerCollection(CollectionWrapper4 wrapper)
        {
            return wrapper != null ? wrapper.InnerCollection : null;
        }

        public static CollectionWrapper4 Wrap(RemoteAssociateCollection collection)
        {
            return collection != null ? new CollectionWrapper4(collection) : null;
        }

        /// <summary>
        /// Metadata and Schema are read from the inner collection on each access, not cached.
        /// </summary>
        public Entity Metadata
        {
            get { return InnerCollection.ElementType; }
        }

        public ConstraintInfo Schema
        {
            get { return ConstraintInfo.FromRecord(InnerCollection.Parent); }
        }

        /// <summary>
        /// Returns a wrapped element created by the inner collection's CreateNew.
        /// </summary>
        public ConstraintWrapper GetCurrentRecord()
        {
            return ConstraintWrapper.FromWorkingObject(InnerCollection.CreateNew());
        }

        public ConstraintWrapper GetRecord(Guid id)
        {
            return ConstraintWrapper.FromWorkingObject(InnerCollection.CreateWithId(id));
        }

        /// <summary>
        /// The record is unwrapped back to its working object before it is added.
        /// </summary>
        public void AddRecord(ConstraintWrapper record)
        {
            InnerCollection.Add(ConstraintWrapper.ToWorkingObject(record));
        }

        public int Count
        {
            get { return InnerCollection.Count; }
        }

        public bool IsSynchronized
        {
            get { return InnerCollection.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return InnerCollection.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            InnerCollection.CopyTo(array, index);
        }

        object IValueConverter.Transform(object value)
        {
            // The value must be a DomainObject; anything else throws InvalidCastException.
            return new ConstraintWrapper((DomainObject)value);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(InnerCollection.GetEnumerator(), this);
        }
    }
}
