/*
 * Holds an ordered list of grid ids and resolves each id to a grid through the MetadataStore given
 * to the constructor. ReadXml loads the ids from sibling elements and lets any child content fill
 * the cached grid for that id. Enumeration wraps the id enumerator in a FilteredEnumerator
 * together with this list, whose Transform maps an id to its grid through the store.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
    public class IdList: System.Collections.IEnumerable, IValueConverter
    {
		public System.Collections.ArrayList Ids = new System.Collections.ArrayList();
		public MetadataStore CacheStore = null;

		public IdList(MetadataStore cache)
		{  
			CacheStore = cache;
		}
		public MetadataStore Cache {
			get {return CacheStore;}
		}
		public System.Collections.IEnumerable Items
		{
			get {return Ids;}
		}
		public Grid GetFolder(int index)
		{ 
			return CacheStore.FetchGrid((System.Guid)Ids[index]); 
		}
		public void AddId(System.Guid id)
		{ 
			// AddId ignores ids already in the list, while InsertId inserts without checking.
			if (!Ids.Contains(id)) 
				Ids.Add(id); 
		}
		public void InsertId(int index, System.Guid id)
		{ 
			Ids.Insert(index, id);	
		}

		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;
			// Reads sibling elements until the reader climbs above the starting depth or reaches
			// end of file; an element with children has them read into the store's grid before its
			// id is added.
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}

				Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
				if (XmlHelper.AdvanceToChild(reader))
				{
					Grid grid = CacheStore.GetOrCreateGrid(id);
					grid.ReadXml(reader);
				}
				AddId(id);
				reader.Read();
			}

		}

		#region IList Members

		public int Count
		{
			get {return Ids.Count;}
		}

		public bool IsSynchronized
		{
			get {return false;}
		}

		object IValueConverter.Transform(object index)
		{
			return CacheStore.FetchGrid((System.Guid)index);
		}

		#endregion

		#region ICollection Members



		public object SyncRoot
		{
			get {return this;}
		}

		public void CopyTo(Array array, int index)
		{
			this.Ids.CopyTo(array, index);
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new FilteredEnumerator(this.Ids.GetEnumerator(), this);
		}

		#endregion
	}
}
