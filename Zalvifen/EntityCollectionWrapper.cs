/*
 * Wraps a RemoteAssociateCollection so callers see TypedBusinessObject items. Enumeration runs the
 * underlying enumerator through FilteredEnumerator with this wrapper as the IValueConverter, and
 * its Transform wraps each DomainObject. Count, sync and copy members pass straight to the
 * collection.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class EntityCollectionWrapper : ICollection, IValueConverter
	{
		public RemoteAssociateCollection Collection = null;
		
		public EntityCollectionWrapper(RemoteAssociateCollection collection)
		{
			Collection = collection;
		}
		
		/// <summary>
		/// Both converters map null to null, so either side can be passed through without a check.
		/// </summary>
		public static RemoteAssociateCollection ToCollection( EntityCollectionWrapper wrapper ) 
		{
			return ( wrapper != null ? wrapper.Collection : null );
		}
		public static EntityCollectionWrapper FromCollection( RemoteAssociateCollection collection ) 
		{
			return ( collection != null ? new EntityCollectionWrapper( collection ) : null );
		}

		public Entity Schema
		{
			get 
			{
				return Collection.ElementType;
			}
		}

		public GridWrapper Provider
		{
			get
			{
				return GridWrapper.FromBusinessObject( Collection.Parent );
			}
		}

		public TypedBusinessObject GetFirstItem()
		{
			return TypedBusinessObject.FromBusinessObject( Collection.CreateNew() );
		}
		
		public TypedBusinessObject FindById( System.Guid id )
		{
			return TypedBusinessObject.FromBusinessObject( Collection.CreateWithId( id ) );
		}

		public void Add( TypedBusinessObject item )
		{
			Collection.Add( TypedBusinessObject.ToBusinessObject( item ) );
		}
		
		/// <summary>
		/// Returns one more than the largest Order among the wrapped items, starting from 0. Orders
		/// 1, 4 and 2 give 5, and an empty collection gives 1.
		/// </summary>
		public int NextIndex()
		{
			int max = 0;
			foreach ( TypedBusinessObject item in this ) max = item.Order > max ? item.Order : max;
			return ++max;
		}
		
		public int Count
		{
			get 
			{
				return Collection.Count;
			}
		}
		
		public  bool IsSynchronized
		{
			get
			{
				return Collection.IsSynchronized;
			}
		}
		
		public object SyncRoot
		{
			get
			{
				return Collection.SyncRoot;
			}
		}
			
		/// <summary>
		/// Copies whatever the underlying collection holds, without the Transform wrapping that
		/// enumeration applies.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			Collection.CopyTo(array, index);
		}
		
		object IValueConverter.Transform( object value )
		{
			return new TypedBusinessObject( ( DomainObject ) value );
		}

		public IEnumerator GetEnumerator() 
		{
			return new FilteredEnumerator( Collection.GetEnumerator(), ( IValueConverter ) this );
		}
	}
}
