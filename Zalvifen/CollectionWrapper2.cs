/*
 * Presents a RemoteAssociateCollection as a plain collection of RelationshipItem values. Counting,
 * copying and syncing pass straight to the inner collection. Enumeration runs the inner enumerator
 * through a FilteredEnumerator, which calls this object's Transform to wrap each DomainObject as
 * it is read. Add goes the other way, unwrapping an item back to its record before storing it.
 */
using System;
using System.Collections;

namespace Zalvifen
{
    public class CollectionWrapper2 : ICollection, IEnumerable, IValueConverter
    {
        public RemoteAssociateCollection Inner = null;

        public CollectionWrapper2(RemoteAssociateCollection collection)
        {
            this.Inner = collection;
        }

        /// <summary>
        /// Null in gives null out, so callers can pass optional collections through without checks.
        /// </summary>
        public static RemoteAssociateCollection Unwrap(CollectionWrapper2 wrapper)
        {
            return (wrapper != null) ? wrapper.Inner : null;
        }

        public static CollectionWrapper2 Wrap(RemoteAssociateCollection collection)
        {
            return (collection != null) ? new CollectionWrapper2(collection) : null;
        }

        public Entity Parent
        {
            get
            {
                return this.Inner.ElementType;
            }
        }

        public EntityWrapper2 ValueType
        {
            get
            {
                return EntityWrapper2.FromBag(this.Inner.Parent);
            }
        }

        /// <summary>
        /// Creates a fresh record in the inner collection and hands it back wrapped.
        /// </summary>
        public RelationshipItem GetCurrent()
        {
            return RelationshipItem.WrapRecord(this.Inner.CreateNew());
        }

        public RelationshipItem GetByKey(Guid key)
        {
            return RelationshipItem.WrapRecord(this.Inner.CreateWithId(key));
        }

        public void Add(RelationshipItem item)
        {
            this.Inner.Add(RelationshipItem.UnwrapRecord(item));
        }

        public int Count
        {
            get
            {
                return this.Inner.Count;
            }
        }

        public Boolean IsSynchronized
        {
            get
            {
                return this.Inner.IsSynchronized;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this.Inner.SyncRoot;
            }
        }

        #region ICollection Members

        /// <summary>
        /// Passes straight to the inner collection, so no RelationshipItem wrapping is applied
        /// here, unlike GetEnumerator.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            this.Inner.CopyTo(array, index);
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Receives each element from the inner enumerator, and the cast requires every element to
        /// be a DomainObject.
        /// </summary>
        object IValueConverter.Transform(object value)
        {
            return new RelationshipItem((DomainObject)value);
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(this.Inner.GetEnumerator(), (IValueConverter)this);
        }

        #endregion
    }
}
