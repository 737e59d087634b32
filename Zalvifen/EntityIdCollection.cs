namespace Zalvifen {
	using System;
	using System.Xml;
	using System.Collections;

	/// <summary>
	/// Ordered list of Guids standing for parameter definitions in a MetadataStore; ids are stored
	/// raw and resolved through Cache.FetchParameter on access. Entries yields the raw Guids, while
	/// enumerating the collection itself hands the Guid enumerator to FilteredEnumerator with this
	/// object as converter, whose Transform does that lookup.
	/// </summary>
	public class EntityIdCollection 
		: System.Collections.IEnumerable 
		, IValueConverter {
		
        public ArrayList  Items = new ArrayList();
        public MetadataStore              Cache = null;
		
		#region Essential Methods
        public EntityIdCollection(MetadataStore cache) {
            Cache = cache;
		}
		#endregion

		#region Geters
		public MetadataStore        Repository{
            get {   return Cache;    }
        }
        public IEnumerable  Entries {
            get { return Items;     }
        }
		#endregion
		#region Operators
		public ExpressionDefinition     GetAt(int index){
            return Cache.FetchParameter( (Guid)Items[index] );
        }
        public void Add(Guid id) {
            // Duplicates are dropped by a linear Contains check; Insert does no such check.
            if (!Items.Contains(id)) Items.Add(id);
        }
		public void Insert(int index,Guid id) {
            Items.Insert(index,id);
		}
		#endregion
		#region Serializers
        public void ReadXml(XmlReader reader) {
            int depth = reader.Depth;
		    // Reads elements until the reader moves above the starting depth; non-element nodes
		    // are skipped.
		    while ( !reader.EOF && reader.Depth >= depth) {
				if (reader.NodeType != XmlNodeType.Element) {
					reader.Skip();
					continue;
				}

				Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
				// A definition is created or updated only when the element has a child, but the id
				// is added either way.
				if (XmlHelper.AdvanceToChild(reader)) {
					ExpressionDefinition entity = Cache.GetOrCreateParameter(id);
					entity.ReadXml(reader);
				}
                Add(id);
				reader.Read();				
			}
		}
		#endregion
		#region IEnumerable Members
		public int Count { 
			get {return Items.Count;}
		}
        public bool IsSynchronized {
            get {return false;}
        }
        public object SyncRoot {
            get {return this;}
        }
        public void CopyTo( System.Array array, int index ) {
            Items.CopyTo(array, index );
        }
        object IValueConverter.Transform( object value ) {
            return Cache.FetchParameter((Guid)value);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return new FilteredEnumerator(Items.GetEnumerator(), (IValueConverter)this);
        }
		#endregion
	}
}
