/*
 * Adapts a RemoteAssociateCollection to ICollection for ConditionWrapper items. Wrap and
 * GetCollection convert in either direction and return null for null, and Accessor wraps the
 * parent through BusinessRule.FromRecord. GetRoot, GetById and Add convert between
 * ConditionWrapper and the stored business objects. Enumeration uses a FilteredEnumerator given
 * this wrapper as its converter, and Transform turns each DomainObject into a ConditionWrapper.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace Zalvifen
{
	public class EntityCollection4 : ICollection, IValueConverter
	{
		public RemoteAssociateCollection collection = null;

		public EntityCollection4(RemoteAssociateCollection collection)
		{
			this.collection = collection;
		}

		public static RemoteAssociateCollection GetCollection(EntityCollection4 wrapper)
		{
			return wrapper != null ? wrapper.collection : null;
		}

		public static EntityCollection4 Wrap(RemoteAssociateCollection source)
		{
			return source != null ? new EntityCollection4(source) : null;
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

		public BusinessRule Accessor
		{
			get
			{
				return BusinessRule.FromRecord(collection.Parent);
			}
		}

		public ConditionWrapper GetRoot()
		{
			return ConditionWrapper.FromBusinessObject(collection.CreateNew());
		}

		public ConditionWrapper GetById(Guid id)
		{
			return ConditionWrapper.FromBusinessObject(collection.CreateWithId(id));
		}

		public void Add(ConditionWrapper item)
		{
			collection.Add(ConditionWrapper.ToBusinessObject(item));
		}

		/// <summary>
		/// Returns the level below the deepest record in the collection
		/// </summary>
		/// <returns>the maximum level plus one</returns>
		public int GetNextLevel()
		{
			int l = 0;
			// The foreach casts each item to ConditionWrapper and returns the highest Order,
			// floored at 0, plus one. Orders 1 and 4 give 5, and no items give 1.
			foreach (ConditionWrapper o in this)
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
		/// Mirrors IsReadOnly rather than reading a separate flag.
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
			return new ConditionWrapper((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator(collection.GetEnumerator(), this);
		}
	}
}
