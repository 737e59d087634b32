/*
 * Presents a RemoteAssociateCollection as a collection of ViewWrapper items. Count,
 * synchronization and CopyTo forward to Source, so CopyTo copies Source's own elements.
 * Enumeration passes this object to a FilteredEnumerator, and its Transform wraps each
 * DomainObject in a new ViewWrapper. New items come from Source.CreateNew or CreateWithId and are
 * returned wrapped, and AddItem unwraps an item before adding it.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	///
	/// Pick list wrapper class.
	///
	public class FieldCollection : System.Collections.ICollection, IValueConverter
	{
		public RemoteAssociateCollection Source = null;						// Collection object.

		public FieldCollection(RemoteAssociateCollection collection) {
			Source = collection;
		}
		
		public static explicit operator RemoteAssociateCollection(FieldCollection collection) {
			return (collection != null)?(collection.Source):(null);
		}

		public static explicit operator FieldCollection(RemoteAssociateCollection collection) {
			return (collection != null) ? new FieldCollection(collection) : null;
		}

		public Entity Root {
			get { return Source.ElementType; }
		}

		// Pick list constraint.
		public ViewItem2 ItemType {
			get { return ViewItem2.FromWorkbookObject(Source.Parent); }
		}

		// Gets next avalaible item.
		public ViewWrapper GetFirstItem() {
			return ViewWrapper.FromItem(Source.CreateNew());
		}

		public ViewWrapper GetItem(Guid id) {
			return ViewWrapper.FromItem(Source.CreateWithId(id));
		}

		public void AddItem(ViewWrapper item) {
			Source.Add(ViewWrapper.ToItem(item));
		}

		// Get next available order.
		public int NextIndex() {
			int order = 0;
			// Keeps the largest Order, never below 0, and returns it plus one: orders 2, 5 and 3
			// give 6, and an empty collection gives 1.
			foreach (ViewWrapper item in this) {
				order = item.Order > order ? item.Order : order;
			}
			return order+1;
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

		public void CopyTo(Array array, int index) {
			Source.CopyTo(array, index);
		}

		object IValueConverter.Transform(Object value) {
			return new ViewWrapper((DomainObject)value);
		}

		public IEnumerator GetEnumerator() {
			return new FilteredEnumerator(Source.GetEnumerator(), this);
		}
	}
}
