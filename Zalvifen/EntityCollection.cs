using System;
using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// This class is a wrapper around RemoteAssociateCollection
	/// provided functions that conform to ICollection.
	/// This is a convenience just for programmer ease.
	/// </summary>
	public class EntityCollection : ICollection, IValueConverter
	{
		/// <summary>
		/// the RemoteAssociateCollection we work over.
		/// </summary>
		public RemoteAssociateCollection collection = null;
		
		/// <summary>
		/// takes an argument of a RemoteAssociateCollection.
		/// </summary>
		/// <param name="collection"></param>
		public EntityCollection( RemoteAssociateCollection collection )
		{
			this.collection = collection;
		}

		/// <summary>
		/// converts an EntityCollection to
		/// the RemoteAssociateCollection it is bound to.
		/// </summary>
		/// <param name="view"></param>
		/// <returns></returns>
		public static RemoteAssociateCollection ToInner( EntityCollection view )
		{
			// A null argument maps to null in both directions.
			return view != null ? view.collection : null;
		}

		/// <summary>
		/// converts a RemoteAssociateCollection to
		/// an EntityCollection bound to it.
		/// </summary>
		/// <param name="inner"></param>
		/// <returns></returns>
		public static EntityCollection FromInner( RemoteAssociateCollection inner )
		{
			return inner != null ? new EntityCollection( inner ) : null;
		}

		/// <summary>
		/// gets the element definition of this collection.
		/// </summary>
		public Entity Schema
		{
			get
			{
				return collection.ElementType;
			}
		}

		/// <summary>
		/// gets the parent stuff container this builds off of.
		/// </summary>
		public ViewWrapper Metadata
		{
			get
			{
				return ViewWrapper.FromItem( collection.Parent );
			}
		}

		/// <summary>
		/// gets a view of a newly created item.
		/// </summary>
		/// <returns></returns>
		public FilterWrapper Head()
		{
			return FilterWrapper.WrapObject( collection.CreateNew() );
		}

		/// <summary>
		/// Creates a view of a new item with the given id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public FilterWrapper GetById( System.Guid id )
		{
			return FilterWrapper.WrapObject( collection.CreateWithId( id ) );
		}

		/// <summary>
		/// Adds the object behind the input view.
		/// </summary>
		/// <param name="view"></param>
		public void Add(FilterWrapper view)
		{
			collection.Add( FilterWrapper.UnwrapObject( view ) );
		}



		/// <summary>
		/// Returns one more than the highest Order among the items; with orders 0, 2 and 1 the
		/// result is 3, and an empty collection gives 1.
		/// </summary>
		public int GetDepth()
		{
			int max = 0;
			
			foreach( FilterWrapper wrapper in this )
			{
				max = ( wrapper.Order > max ) ? wrapper.Order : max;
			}
	
			return max += 1;
		}

		#region ArrayList support

		public int Count
		{
			get
			{
				return	collection.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				// Read-only is reported from the inner collection's IsSynchronized flag, and
				// ICollection.IsSynchronized returns the same value.
				return collection.IsSynchronized;
			}
		}

		#endregion

		#region ICollection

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
			collection.CopyTo( array, index ); 
		}
		#endregion

		#region IValueConverter Members

		/// <summary>
		/// Each element coming from the inner collection is wrapped as it is enumerated, so a new
		/// wrapper is made on every pass.
		/// </summary>
		object IValueConverter.Transform(object item)
		{
			return new FilterWrapper( (DomainObject)item );
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new FilteredEnumerator( collection.GetEnumerator(), this );
		}

		#endregion
	}
}
