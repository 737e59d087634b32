/*
 * Adapts a RemoteAssociateCollection so it is seen as a collection of BusinessRule objects. Add
 * unwraps a rule into its record. Enumeration hands the inner enumerator, plus this object as the
 * converter that wraps each DomainObject in a BusinessRule, to FilteredEnumerator. Count, SyncRoot
 * and CopyTo pass straight to the inner collection.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class CollectionWrapper3 : ICollection, IEnumerable, IValueConverter
	{
		public RemoteAssociateCollection InnerCollection = null;

		public CollectionWrapper3 (RemoteAssociateCollection collection)
		{
			this.InnerCollection = collection;
		}

		/// <summary>
		/// Both conversions map null to null instead of throwing.
		/// </summary>
		public static RemoteAssociateCollection ToCollection (CollectionWrapper3 collection)
		{
			return (collection == null) ? null : collection.InnerCollection;
		}

		public static CollectionWrapper3 FromCollection (RemoteAssociateCollection collection)
		{
			return (collection == null) ? null : new CollectionWrapper3 (collection);
		}

		public Entity Definition
		{
			get
			{
				return this.InnerCollection.ElementType;
			}
		}

		public RuleSet Descriptor
		{
			get
			{
				return RuleSet.FromBusinessObject (this.InnerCollection.Parent);
			}
		}

		/// <summary>
		/// Returns a wrapper around a newly created record, not an existing element.
		/// </summary>
		public BusinessRule GetFirst ()
		{
			return BusinessRule.FromRecord (InnerCollection.CreateNew());
		}

		public BusinessRule GetById (Guid id)
		{
			return BusinessRule.FromRecord (InnerCollection.CreateWithId(id));
		}

		public void Add(BusinessRule rule)
		{
			InnerCollection.Add(BusinessRule.ToRecord(rule));
		}

		/// <summary>
		/// Gives one more than the highest Order, with the maximum starting at zero: orders 0, 3, 1
		/// give 4, and an empty collection gives 1. The foreach casts each enumerated item to
		/// BusinessRule.
		/// </summary>
		public int GetMaxDepth()
		{
			int max = 0;

			foreach (BusinessRule rule in this)
				max = rule.Order > max ? rule.Order : max ;

			return max + 1;
		}

		public int Count
		{
			get
			{
				return this.InnerCollection.Count;
			}
		}

		/// <summary>
		/// Read-only status mirrors the inner collection's IsSynchronized flag, and
		/// ICollection.IsSynchronized reports that same value.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return this.InnerCollection.IsSynchronized;
			} 
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return this.IsReadOnly;
			}
		}

		public Object SyncRoot
		{
			get
			{
				return this.InnerCollection.SyncRoot;
			}
		}

		public void CopyTo(Array objectArray, int index)
		{
			this.InnerCollection.CopyTo(objectArray, index);
		}

		Object IValueConverter.Transform(Object instance)
		{
			return new BusinessRule((DomainObject)instance);
		}

		public IEnumerator GetEnumerator ()
		{
			return new FilteredEnumerator(InnerCollection.GetEnumerator(), this);
		}

	}
}
