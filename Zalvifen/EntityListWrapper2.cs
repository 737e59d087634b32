/*
 * Adapts a remote associate collection to ICollection, returning its parent, new members and
 * members created by id as Parameter objects. Count, synchronization and copy calls pass straight
 * to the wrapped collection. Enumeration goes through a FilteredEnumerator that is given this
 * wrapper as converter. Its Transform wraps each domain object in a new Parameter, which is how
 * GetMaxDepth can read Order from each enumerated item.
 */
namespace Zalvifen
{

    using System;
    using System.Collections;

    public class EntityListWrapper2 : System.Collections.ICollection, System.Collections.IEnumerable, IValueConverter
    {

        public RemoteAssociateCollection collection = null;

        public EntityListWrapper2(RemoteAssociateCollection collection)
        {
            this.collection = collection;
        }

        /// <summary>
        /// Both static helpers map null to null, so callers can convert either way without their
        /// own null check.
        /// </summary>
        public static RemoteAssociateCollection UnwrapCollection(EntityListWrapper2 x)
        {
            return x != null ? x.collection : null;
        }

        public static EntityListWrapper2 WrapCollection(RemoteAssociateCollection collection)
        {
            // Each call builds a new wrapper, so wrapping the same collection twice gives two
            // distinct objects.
            return collection != null ? new EntityListWrapper2(collection) : null;
        }

        public Entity Entity
        {
            get
            {
                return collection.ElementType;
            }
        }

        public Parameter Children
        {
            get { return Parameter.FromModelObject(collection.Parent); }
        }

        public Parameter GetRoot()
        {
            return Parameter.FromModelObject(collection.CreateNew());
        }

        public Parameter GetById(Guid id)
        {
            return Parameter.FromModelObject(collection.CreateWithId(id));
        }

        public void AddItem(Parameter item)
        {
            collection.Add(Parameter.ToModelObject(item));
        }
        public void Add(Parameter item) { AddItem(item); }

        /// <summary>
        /// Gets the greatest Order of the contained items plus one.
        /// </summary>
        public int GetMaxDepth()
        {
            // Starts at zero, so an empty collection or one where every Order is zero or below
            // returns 1. For example, orders 2, 5 and 3 give 6.
            int dep = 0;
            foreach (Parameter item in this)
            {
                dep = item.Order > dep ? item.Order : dep;
            }
            return (dep += 1);
        }

        #region Implements Interface ICollection

        public int Count
        {
            get { return collection.Count; }
        }

        public bool IsSynchronized
        {
            get { return collection.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return collection.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            collection.CopyTo(array, index);
        }
        #endregion

        object IValueConverter.Transform(object x)
        {
            return new Parameter((DomainObject)x);
        }

        public IEnumerator GetEnumerator()
        {
            return new FilteredEnumerator(collection.GetEnumerator(), this);
        }
    }
}
