/*
 * Adapts a RemoteAssociateCollection to ICollection and exposes its members as ViewItem2 objects.
 * The static Wrap and GetCollection helpers convert in both directions and return null for null.
 * Enumeration goes through a FilteredEnumerator that is given this wrapper as its IValueConverter,
 * and Transform builds a ViewItem2 from each DomainObject. GetNextLevel casts every enumerated
 * item to ViewItem2.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using System.ComponentModel;

namespace Zalvifen
{
	public class AttributeCollection : ICollection, IValueConverter
	{
		public RemoteAssociateCollection collection = null;

		public AttributeCollection(RemoteAssociateCollection collection)
		{
			this.collection = collection;
		}

		public static RemoteAssociateCollection GetCollection(AttributeCollection wrapper)
		{
			return wrapper != null ? wrapper.collection : null;
		}

		public static AttributeCollection Wrap(RemoteAssociateCollection source)
		{
			return source != null ? new AttributeCollection(source) : null;
		}

		/// <summary>
		/// Returns the model entity which collection has been filled.
		/// </summary>
		public Entity Owner
		{
			get
			{
				return this.collection.ElementType;
			}
		}

		public ModelView2 Accessor
		{
			get
			{
				return ModelView2.FromBacking(collection.Parent);
			}
		}

		public ViewItem2 GetRoot()
		{
			return ViewItem2.FromWorkbookObject(collection.CreateNew());
		}

		public ViewItem2 GetById(Guid id)
		{
			return ViewItem2.FromWorkbookObject(collection.CreateWithId(id));
		}

		public void Add(ViewItem2 item)
		{
			collection.Add(ViewItem2.ToWorkbookObject(item));
		}

		/// <summary>
		/// Returns the level below the deepest record in the collection
		/// </summary>
		/// <returns>the maximum level plus one</returns>
		public int GetNextLevel()
		{
			int l = 0;
			// The maximum starts at 0, so zero or negative orders are ignored. Orders 2, 5 and 3
			// give 5 and a result of 6, and an empty collection gives 1.
			foreach (ViewItem2 o in this)
			{
				l = o.Order > l ? o.Order : l;
			}
			return ++l;
		}

		public int Count
		{
			get
			{
				return collection.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return collection.IsSynchronized;
			}
		}

		/// <summary>
		/// Reports the same value as IsReadOnly, which in turn reads the wrapped collection's
		/// IsSynchronized.
		/// </summary>
		bool ICollection.IsSynchronized
		{
			get
			{
				return IsReadOnly;
			}
		}

		public object SyncRoot
		{
			get
			{
				return collection.SyncRoot;
			}
		}

		public void CopyTo(Array array, int index)
		{
			collection.CopyTo(array, index);
		}

		object IValueConverter.Transform(object value)
		{
			return new ViewItem2((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator(collection.GetEnumerator(), this);
		}
	}
}
