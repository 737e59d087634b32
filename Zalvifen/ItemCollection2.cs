/*
 * Holds an ordered list of Guid column ids and resolves them to GridColumn objects through a
 * MetadataStore. Enumeration wraps the id list in a FilteredEnumerator that uses this object's
 * Transform. ReadXml reads elements from the starting depth down, creates or fetches each column
 * in the cache, lets the column read its child content, and then records the id.
 */
using System;
using System.Collections;
using System.Xml;


namespace Zalvifen
{
	public class ItemCollection2 : IEnumerable, IValueConverter
	{
		public ArrayList Items = new ArrayList();

		public MetadataStore cache = null;
		public MetadataStore Cache 
		{
			get { return cache; }
		}

		public ItemCollection2(MetadataStore cache)
		{
			this.cache = cache;
		}

		public IEnumerable ItemsView 
		{
			get {return Items;}
		}

		public GridColumn GetItem(int i)
		{
            // The stored object is cast to Guid, and an index outside 0..Count-1 throws.
            return cache.FetchGridColumn((Guid)Items[i]);
		}

		public void AddId(Guid id)
		{
			// Duplicate ids are ignored here, but InsertId below does no such check.
			if(!Items.Contains(id))
				Items.Add(id);
		}


		public void InsertId(int index, Guid id)
		{
			Items.Insert(index, id);
		}


		public void ReadXml(XmlReader reader)
		{
			int filterDepth = reader.Depth;
			// Stops at end of input or when the reader climbs above the starting depth; nodes that
			// are not elements are skipped.
			while(!reader.EOF && reader.Depth >= filterDepth)
			{
				if(reader.NodeType != XmlNodeType.Element) reader.Skip();
				else
				{
					//get attributes
                    Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
					String type = reader.GetAttribute("type");
                    // The column is created and read only when the element has child content, but
                    // its id is added either way.
                    if (XmlHelper.AdvanceToChild(reader))
					{
						GridColumn ent = cache.GetOrCreateGridColumn(id, type);
						ent.ReadXml(reader);						
					}
					AddId(id);
                    reader.Read();
				}
			}
		}

		
        public int Count
        {
            get{ return Items.Count; }
        }

        public bool IsSynchronized
        {
            get{ return false; }
        }

        public object SyncRoot
        {
            get{ return this; }
        }

        public void CopyTo(Array array, int index)
        {
            Items.CopyTo(array, index);
        }

        /// <summary>
        /// Used by the enumerator to turn each stored id into its GridColumn.
        /// </summary>
        object IValueConverter.Transform(Object idObject)
        {
            return cache.FetchGridColumn((Guid)idObject);
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Ids are enumerated through the filtering enumerator, which resolves them via
            // IValueConverter.Transform.
            return new FilteredEnumerator(Items.GetEnumerator(), this);
        }

        #endregion
    }
}
