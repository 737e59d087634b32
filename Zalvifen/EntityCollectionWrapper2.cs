using System;
using System.Collections.Generic;

using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// A wrapper for a collection to combine the type information in one object
	/// </summary>
	public class EntityCollectionWrapper2 : System.Collections.ICollection, IValueConverter
	{
		/// <summary>
		/// Gets the returned collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <returns></returns>
		public static RemoteAssociateCollection Unwrap(EntityCollectionWrapper2 collection)
		{
			// Null in gives null out, both here and in Wrap.
			return collection != null ? collection.Inner : null;
		}

		/// <summary>
		/// Converts.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <returns></returns>
		public static EntityCollectionWrapper2 Wrap(RemoteAssociateCollection collection)
		{
			return collection != null ? new EntityCollectionWrapper2(collection) : null;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityCollectionWrapper2"/> class.
		/// </summary>
		/// <param name="collection">The collection.</param>
		public EntityCollectionWrapper2(RemoteAssociateCollection collection)
		{
			Inner = collection;
		}
		/// <summary>
		/// Gets the element type of the collection
		/// </summary>
		/// <value>The element type.</value>
		public Entity Schema
		{
			get
			{
				return Inner.ElementType;
			}
		}

		/// <summary>
		/// The current collection type
		/// </summary>
		/// <value></value>
		public EntityWrapper2 Definition
		{
			get
			{
				return EntityWrapper2.FromBag(Inner.Parent);
			}
		}

		/// <summary>
		/// The inner collection object
		/// </summary>
		public RemoteAssociateCollection Inner = null;

		/// <summary>
		/// Adds a new object to the wrapped collection
		/// </summary>
		/// <returns></returns>
		public AttributeItem GetRoot()
		{
			// Despite its name, this creates a new object in the inner collection.
			return AttributeItem.Wrap(Inner.CreateNew());
		}

		/// <summary>
		/// Adds a new object with the given id to the wrapped collection
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public AttributeItem FindById(System.Guid id)
		{
			// Creates an object with the given id; it does not look one up.
			return AttributeItem.Wrap(Inner.CreateWithId(id));
		}

		/// <summary>
		/// Adds an object to the wrapped collection
		/// </summary>
		/// <param name="item">The item.</param>
		public void Add(AttributeItem item)
		{
			Inner.Add(AttributeItem.GetRecord(item));
		}

		/// <summary>
		/// Gets the <see cref="Zalvifen.AttributeItem"/> with the specified name.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public AttributeItem this[string name]
		{
			get
			{
				// This is a linear scan over the filtered enumerator, and the first match by name
				// wins. Null means no match.
				foreach (AttributeItem bo in this) 
				{
					if (bo.AttributeName == name)
						return bo;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the number of elements contained in the <see cref="T:System.Collections.ICollection"></see>.
		/// </summary>
		/// <value></value>
		/// <returns>The number of elements contained in the <see cref="T:System.Collections.ICollection"></see>.</returns>
		public int Count
		{
			get
			{
				return Inner.Count;
			}
		}

		#region ICollection<BoObj2> Members

		/// <summary>
		/// Gets a value indicating whether access to the inner collection is synchronized.
		/// </summary>
		/// <value></value>
		/// <returns>true if access to the inner collection is synchronized; otherwise, false.</returns>
		public bool IsFixedSize
		{
			get
			{
				// This reports whether the inner collection is synchronized, not whether its size
				// is fixed.
				return Inner.IsSynchronized;
			}
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return IsFixedSize;
			}
		}

		/// <summary>
		/// Gets the object used to synchronize access to the inner collection.
		/// </summary>
		public object SyncRoot {
			get {
				return Inner.SyncRoot;
			}
		}

		/// <summary>
		/// Copies the elements of the <see cref="T:System.Collections.ICollection"></see> to an <see cref="T:System.Array"></see>, starting at a particular <see cref="T:System.Array"></see> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"></see>. The <see cref="T:System.Array"></see> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in <paramref name="array"></paramref> at which copying begins.</param>
		public void CopyTo(Array array, int index)
		{
			Inner.CopyTo(array, index);
		}

		#endregion

		#region IEnumerable<BoObj2> Members

		/// <summary>
		/// FromObject
		/// </summary>
		object IValueConverter.Transform(object value) {
			return new AttributeItem((DomainObject)value);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Collections.IEnumerator"></see> that can be used to iterate through the collection.
		/// </returns>
		public System.Collections.IEnumerator GetEnumerator() {
			// The filtered enumerator uses this object's Transform, so the items enumerated are
			// AttributeItem wrappers, not DomainObjects.
			return new FilteredEnumerator(Inner.GetEnumerator(), this);
		}
		#endregion

	}
}
