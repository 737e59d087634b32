/*
 * Keeps items in insertion order in a list, while a hashtable maps each item's Primary key to its
 * list position. Subclasses supply CreateItem, which GetOrAdd calls for keys not yet present. The
 * file also defines a grid variant that turns off dropping, deleting, double-click handling and
 * the default filter, and makes every column it creates read-only.
 */
namespace Zalvifen
{
	public abstract class OrderedHashCollection : System.Collections.ICollection
	{
		//fields--------------------------------------
		public System.Collections.Hashtable indexByKey = new System.Collections.Hashtable();	
		public System.Collections.ArrayList items = new System.Collections.ArrayList();
		//---------------------------------------------

		public OrderedHashCollection()
		{
		}
		/// <summary>
		/// The returned item's Primary must equal the key passed in. GetOrAdd indexes by Primary,
		/// so otherwise later lookups by the original key would miss.
		/// </summary>
		public abstract IExtendedState CreateItem(object key);

		//fields--------------------------------------
		public int Count 
		{
			get {
				return indexByKey.Count;
			}
		}
		
		public System.Collections.IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
		
		public System.Collections.IEnumerable Keys
		{
			get {
				return new EmptyEnumerable(new FilteredEnumerator(items.GetEnumerator(), new KeySelector()));
			}
		}
		public System.Collections.IEnumerable Values
		{
			get {
				return new EmptyEnumerable(new FilteredEnumerator(items.GetEnumerator(), new ItemConverter()));
			}
		}
		//---------------------------------------------

		#region ICollection Members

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

		#endregion

		#region ICollection Members

		public void CopyTo(System.Array array, int index)
		{
			items.CopyTo(array, index);
		}

		#endregion

		public IExtendedState FindItem(object key)
		{
			object index = indexByKey[key];
			// The hashtable holds list positions; an unknown key yields null.
			return index == null ? null : (IExtendedState)items[(int)index];
		}

		public IExtendedState GetOrAdd(object key)
		{
			IExtendedState item = FindItem(key);
			if (item == null)
			{
				item = CreateItem(key);
				// ArrayList.Add returns the new position, which is stored as the key's value.
				indexByKey[item.Primary] = items.Add(item);
			}
			return item;
		}

		public object GetValue(object key)
		{
			IExtendedState item = FindItem(key);
			return item != null ? item.Value : null;
		}
		public bool ContainsKey(object key)
		{
			return !(FindItem(key) == null);
		}

		public void Remove(object key)
		{
			IExtendedState item = FindItem(key);
			if (item!= null)
			{
				// Removing from the list shifts later items down by one, so every stored position
				// above the removed one is decremented. Example: keys at 0, 1 and 2; removing 1
				// leaves the key at 2 pointing to 1.
				int index = (int)indexByKey[item.Primary];
				items.RemoveAt(index);
				indexByKey.Remove(item.Primary);
				// Keys are copied first because the hashtable is modified inside the loop.
				foreach (object otherKey in new System.Collections.ArrayList(indexByKey.Keys))
				{
					int otherIndex = (int)indexByKey[otherKey];
					if (otherIndex > index)
						indexByKey[otherKey] = otherIndex - 1;
				}
			}
		}

		public void Clear()
		{
			indexByKey.Clear();
			items.Clear();
		}
	}
	internal class ConstrainedGridView : AsyncLoadGrid
	{
		public ConstrainedGridView(Grid grid, params IFolderController[] constraints)
			: base(grid, constraints)
		{
            AllowDrop = false;
			AllowDelete = false;
		}

		public override void ApplyDefaultFilter(QueryPlan query) { }

		protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e) { }

		public override System.Windows.Forms.DataGridViewColumn CreateColumn(GridColumn gridColumn)
		{
			System.Windows.Forms.DataGridViewColumn column = base.CreateColumn(gridColumn);
			column.ReadOnly = true;
			return column;
		}
	}
}
