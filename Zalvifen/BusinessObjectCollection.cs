using System;using System.Collections.Generic;
using System.Collections;


namespace Zalvifen
{
	/// <summary>
	/// Wraps a remote collection and yields Parameter objects instead of raw domain objects.
	/// </summary>
	public class BusinessObjectCollection: ICollection, IEnumerable, IValueConverter
	{
		public RemoteAssociateCollection InnerCollection=null;

		public BusinessObjectCollection(RemoteAssociateCollection collection)
		{
			InnerCollection= collection;
		}

		/// <summary>
		/// Both conversions pass null through instead of throwing.
		/// </summary>
		public static RemoteAssociateCollection ToInnerCollection(BusinessObjectCollection collection)
		{
			return collection != null ? collection.InnerCollection : null;
		}

		public static BusinessObjectCollection FromInnerCollection(RemoteAssociateCollection collection)
		{
			return collection != null ? new BusinessObjectCollection(collection) : null;
		}

		public Entity Entity
		{
			get {return InnerCollection.ElementType;}
		}

		public ConditionWrapper Owner
		{
			get{return ConditionWrapper.FromBusinessObject(InnerCollection.Parent);}
		}

		/// <summary>
		/// Creates a new member in the inner collection and wraps it.
		/// </summary>
		public Parameter GetFirst()
		{
			return Parameter.FromModelObject(InnerCollection.CreateNew());
		}

		public Parameter GetById(System.Guid id)
		{
			return Parameter.FromModelObject(InnerCollection.CreateWithId(id));
		}

		public void Add(Parameter item)
		{
			InnerCollection.Add(Parameter.ToModelObject(item));
		}

		/// <summary>
		/// Finds by alias with a linear scan. Gives null if there is no match; with duplicate
		/// aliases, the first one wins.
		/// </summary>
		public Parameter  this[String alias]
		{
			get
			{
                foreach (Parameter item in this)
                {
                    if (item.Alias == alias) return item;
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
		    get{return InnerCollection.IsSynchronized;}
		}

		public object SyncRoot
		{
		    get{return InnerCollection.SyncRoot;}
		}

		public void CopyTo(Array array,int index)
		{
		    InnerCollection.CopyTo(array, index);
		}

		/// <summary>
		/// Converts each raw element while enumerating.
		/// </summary>
		object IValueConverter.Transform(object value)
		{
			return new Parameter((DomainObject)value);
		}

		public IEnumerator GetEnumerator()
		{
            return new FilteredEnumerator(InnerCollection.GetEnumerator(),(IValueConverter)this);
		}
	}
}
