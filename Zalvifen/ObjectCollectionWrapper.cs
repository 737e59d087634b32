/*
 * Presents a RemoteAssociateCollection as a non-generic collection of RelationshipItem values.
 * Count, CopyTo and SyncRoot pass straight through to the inner collection. Enumeration goes
 * through a FilteredEnumerator that is given this wrapper as its converter, and the wrapper's
 * Transform wraps each element in a new RelationshipItem.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Zalvifen
{
	public class ObjectCollectionWrapper : System.Collections.ICollection, System.Collections.IEnumerable, IValueConverter
	{
        public ObjectCollectionWrapper(RemoteAssociateCollection collection)
		{
			Collection = collection;
		}
		#region Properties
        public RemoteAssociateCollection Collection = null;
		#region Conversions
        /// <summary>
        /// Both conversions map null to null, so callers can pass an absent collection through
        /// without a check.
        /// </summary>
        public static RemoteAssociateCollection ExtractCollection(ObjectCollectionWrapper wrapper) { return wrapper != null ? wrapper.Collection : null; }
        public static ObjectCollectionWrapper WrapCollection(RemoteAssociateCollection collection) 
        { return collection != null ? new ObjectCollectionWrapper(collection) : null; }
		#endregion

        public Entity Definition {get {return Collection.ElementType;}}
        public EntityWrapper2 Id {get {return EntityWrapper2.FromBag(Collection.Parent);}}
		#endregion

		#region Accesors
        /// <summary>
        /// New records come from the inner collection and are returned wrapped; Add unwraps an item
        /// before storing it.
        /// </summary>
        public RelationshipItem GetRootObject() { return RelationshipItem.WrapRecord(Collection.CreateNew()); }
        public RelationshipItem GetObject(Guid id) { return RelationshipItem.WrapRecord(Collection.CreateWithId(id)); }
        public void Add(RelationshipItem item) { Collection.Add(RelationshipItem.UnwrapRecord(item)); }
		#endregion

		#region ICollection Members
        public int Count {get{return Collection.Count;}}
        public bool IsFixedSize {get{return Collection.IsSynchronized;}}
        bool System.Collections.ICollection.IsSynchronized {get{return IsFixedSize;}}
        public object SyncRoot {get{return Collection.SyncRoot;}}
        /// <summary>
        /// Forwards to the inner collection without going through Transform.
        /// </summary>
        public void CopyTo(Array array, int index) { Collection.CopyTo(array, index);}
		#endregion

		#region IEnumerable Members
        object IValueConverter.Transform(object value)
		{
            return new RelationshipItem((DomainObject)value);
		}
		public IEnumerator GetEnumerator()
		{
            return new FilteredEnumerator(Collection.GetEnumerator(), this);
		}
		#endregion
	}
}
