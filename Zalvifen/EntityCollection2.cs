/*
 * An ordered, duplicate-free set of entity keys that all belong to one entity. Items keeps
 * insertion or sort order for indexing and enumeration. ItemIndex mirrors the same keys for quick
 * Contains checks, and Add, Remove and Clear keep the two in step.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class EntityCollection2 : ICollection, IEnumerable
	{
		public Entity OwnerEntity = null;

		public ArrayList Items = new ArrayList();

		public Hashtable ItemIndex = new Hashtable();

		public EntityCollection2(Entity entity)
		{
			OwnerEntity = entity;
		}

		public EntityCollection2(EntityCollection2 collection)
			: this(collection.Entity)
		{
			foreach (EntityKey item in collection)
			{
				Add(item);
			}
		}

		public Entity Entity
		{
			get
			{
				return OwnerEntity;
			}
		}

		public EntityKey this[int index]
		{
			get
			{
				return (EntityKey)Items[index];
			}
		}

		public bool Contains(EntityKey key)
		{
			return ItemIndex.Contains(key);
		}

		public bool Add(EntityKey key)
		{
			// A key from a different entity fails this assertion.
			DebugAssert.AssertTrue(key.Entity.Equals(Entity));
			if (Contains(key))
			{
				// A duplicate is refused with false, and both Items and ItemIndex stay unchanged.
				return false;
			}
			Items.Add(key);
			ItemIndex[key] = true;
			return true;
		}

		public bool Remove(EntityKey key)
		{
			if (!Contains(key))
			{
				return false;
			}
			Items.Remove(key);
			ItemIndex.Remove(key);
			return true;
		}

		public void Sort(IComparer comparer)
		{
			// Sorting reorders only Items; the index stores no positions, so it stays valid.
			Items.Sort(comparer);
		}

		public void Clear()
		{
			Items.Clear();
			ItemIndex.Clear();
		}

		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}

		public object SyncRoot
		{
			get
			{
				return this;
			}
		}

		public void CopyTo(Array array, int index)
		{
			Items.CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return Items.Count;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return Items.GetEnumerator();
		}
	}
}
