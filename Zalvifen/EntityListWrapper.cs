/*
 * Presents a RemoteAssociateCollection as a collection of EntityWrapper2 items. Enumeration goes
 * through FilteredEnumerator, which calls this class's Transform on each inner DomainObject, and
 * lookups, counts and additions are passed to the inner collection.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class EntityListWrapper : ICollection, IValueConverter
	{
		public RemoteAssociateCollection InnerCollection = null;

		public EntityListWrapper(RemoteAssociateCollection collection)
		{
			InnerCollection = collection;
		}

		/// <summary>
		/// Null in gives null out, and the same holds for FromCollection.
		/// </summary>
		public static RemoteAssociateCollection ToInnerCollection(EntityListWrapper wrapper)
		{
			if (wrapper != null)
				return wrapper.InnerCollection;
			else
				return null;
		}

		public static EntityListWrapper FromCollection(RemoteAssociateCollection collection)
		{
			if (collection != null)
				return new EntityListWrapper(collection);
			else
				return null;
		}

		public Entity Metadata
		{
			get
			{
				return InnerCollection.ElementType;
			}
		}

		public ModelDefinition Attributes
		{
			get
			{
				return ModelDefinition.WrapModel(InnerCollection.Parent);
			}
		}
		public EntityWrapper2 GetFirst()
		{
			// Wraps the object returned by InnerCollection.CreateNew, not an existing element.
			return EntityWrapper2.FromBag(InnerCollection.CreateNew());
		}
		public EntityWrapper2 GetById(Guid id)
		{
			return EntityWrapper2.FromBag(InnerCollection.CreateWithId(id));
		}

		public void AddEntity(EntityWrapper2 entity)
		{
			InnerCollection.Add(EntityWrapper2.ToBag(entity));
		}
		/// <summary>
		/// Linear scan over the wrapped items. It returns the first whose EntityName matches and
		/// null when none does, so duplicate names hide later entries.
		/// </summary>
		public EntityWrapper2 this[string name]
		{
			get
			{
				foreach (EntityWrapper2 entity in this)
				{
					if (entity.EntityName == name)
					{
						return entity;
					}
				}
				return null;
			}
		}
		public int Count
		{
			get
			{
				return InnerCollection.Count;
			}
		}
		public bool IsSynchronized
		{
			get
			{
				return InnerCollection.IsSynchronized;
			}
		}
		public object SyncRoot
		{
			get
			{
				return InnerCollection.SyncRoot;
			}
		}
		public void CopyTo(Array array, int index)
		{
			// Copies straight from the inner collection, so the array gets the unwrapped elements
			// without the Transform that enumeration applies.
			InnerCollection.CopyTo(array, index);
		}
		/// <summary>
		/// Called by FilteredEnumerator for each inner item. It assumes every item is a
		/// DomainObject, so any other type fails the cast.
		/// </summary>
		object IValueConverter.Transform(object item)
		{
			return new EntityWrapper2((DomainObject)item);
		}
		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator(InnerCollection.GetEnumerator(), (IValueConverter)this);
		}
	}
}
