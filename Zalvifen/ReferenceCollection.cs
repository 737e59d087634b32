/*
 * Presents a RemoteAssociateCollection as a collection of RelationshipItem values. Count,
 * synchronization and CopyTo forward to Source, so CopyTo yields Source's elements unwrapped.
 * Enumeration passes this object to a FilteredEnumerator, and its Transform wraps each
 * DomainObject as a RelationshipItem. GetFirstItem and GetItem wrap records from Source.CreateNew
 * and CreateWithId, and AddItem unwraps an item before adding it.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class ReferenceCollection : ICollection, IValueConverter
	{
		public RemoteAssociateCollection Source = null;

		public ReferenceCollection(RemoteAssociateCollection collection) {
			Source = collection;
		}

		public static explicit operator RemoteAssociateCollection(ReferenceCollection collection) {
			return (collection != null)?(collection.Source):(null);
		}

		public static explicit operator ReferenceCollection(RemoteAssociateCollection collection) {
			return (collection != null) ? new ReferenceCollection(collection) : null;
		}

		public Entity Root {
			get { return Source.ElementType; }
		}

		public AttributeItem ItemType {
			get { return AttributeItem.Wrap(Source.Parent); }
		}

		// Gets next avalaible item.
		public RelationshipItem GetFirstItem() {
			return RelationshipItem.WrapRecord(Source.CreateNew());
		}

		public RelationshipItem GetItem(Guid id) {
			return RelationshipItem.WrapRecord(Source.CreateWithId(id));
		}

		public void AddItem(RelationshipItem item) {
			Source.Add(RelationshipItem.UnwrapRecord(item));
		}

		public int Count {
			get { return Source.Count; }
		}

		public bool IsSynchronized {
			get { return Source.IsSynchronized; }
		}

		public object SyncRoot {
			get { return Source.SyncRoot; }
		}

		public void CopyTo(Array array, int index)
		{
			Source.CopyTo(array, index);
		}

		object IValueConverter.Transform(object value) {
			// The cast throws InvalidCastException if the value is not a DomainObject.
			return new RelationshipItem((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator(Source.GetEnumerator(), this);
		}
	}
}
