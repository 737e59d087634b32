using System;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
	/// summary
	/// bizobject warpper class.
	/// /summary
	public class DocumentWrapper : IFolderSource
	{
		public DomainObject wrapped = null;
		public DocumentWrapper(ModelWorkspace ws)
		{
			this.wrapped = null;
			// Creates a new record of the "file" entity in the given workspace.
			this.wrapped = ws.CreateNew(ws.Model.Entities["file"]);
		}
		public DocumentWrapper(DomainObject wbo)
		{
			this.wrapped = wbo;
		}

		public static EntityKey ToWebItem(DocumentWrapper item)
		{
			// A null wrapper passes a null object on to GetId.
			return DomainObject.GetId(item != null ? item.wrapped : null);
		}

		public static DomainObject ToBusinessObject(DocumentWrapper item)
		{
			return item != null ? item.wrapped : null;
		}

		public static DocumentWrapper FromBusinessObject(DomainObject wbo)
		{
			// A null object maps to a null wrapper, never to a wrapper around null.
			return wbo != null ? new DocumentWrapper(wbo) : null;
		}
		
		/// summary
		/// mime type of the file.
		/// /summary
		public virtual string MimeType
		{
			get {return (string)this.wrapped["mimetype"];}
			set { this.wrapped["mimetype"] = value;}
		}

		/// summary
		/// hash code of the file. this can be used to detect whether if a file addded already exists.
		/// /summary
		public virtual string ContentHash
		{
			get {return (string)this.wrapped["hashcode"];}
			set { this.wrapped["hashcode"] = value;}
		}

		/// summary
		/// file size.
		/// /summary
		public virtual int Size
		{
			// The stored value is unboxed directly, so a null or non-int field throws.
			get {return (int)this.wrapped["size"];}
			set { this.wrapped["size"] = value;}
		}

		/// summary
		/// the content of the file in byte array format.
		/// /summary
		public virtual byte[] Content
		{
			get{return (byte[])this.wrapped["content"];}
			set { this.wrapped["content"] = value;}
		}
		public Folder ItemBase
		{
			// Goes through the "itembase" link field rather than a plain column.
			get{return Folder.FromEntity( this.wrapped.Fields["itembase"]);}
			set{ this.wrapped.Fields["itembase"] = Folder.ToEntity(value);}
		}
		
		public Guid Id
		{
			get{return wrapped.Uuid;}
		}
		public string Name
		{
			get { return wrapped.DebugText;}
		}
		public string Location
		{
			get { return wrapped.FullText;}
		}


		/// simple identity check.
		public override bool Equals(object obj)
		{
			// Two wrappers are equal when their Uuids match, even if they wrap different object
			// instances.
			return obj is DocumentWrapper && ((DocumentWrapper)obj).Id == this.Id;
		}
		public override int GetHashCode()
		{
			// Hashes the same Uuid as Equals, so both agree.
			return this.Id.GetHashCode();
		}

		/// summary
		/// the wrapped business object.
		/// /summary
		public DomainObject Underlying
		{
			get { return wrapped;}
		}

		/// overlod the [] operator.
		public object this[string columnName]
		{
			// Indexes the wrapped object directly with no check of the column name.
			get { return this.wrapped[columnName];}
            set { this.wrapped[columnName] = value; }
        }
	}
	/// summary
	/// collection of saved search ids.
	/// /summary
	public class GuidCollection2 : System.Collections.IEnumerable, IValueConverter
	{
        public System.Collections.ArrayList ids = new System.Collections.ArrayList();
		public MetadataStore cache = null;

		public GuidCollection2(MetadataStore cache)
		{
			this.cache = cache;
		}

		public MetadataStore CurrentCache
		{
			get {return this.cache;}
		}

		/// summary
		/// expose the guid array as a list.
		/// /summary
		public System.Collections.IEnumerable Items
		{
			get{return this.ids;}
		}

		/// summary
		/// get the saved search by index.
		/// /summary
		public SavedSearch GetItem(int index)
		{
			// Each call looks the search up in the cache by id; the index must lie within ids.
			return this.cache.FetchDataFilter( (Guid)ids[index]);
		}

		public void AddId( Guid id)
		{
			// Prevents duplicate ids, but InsertId has no such check.
			if(!this.ids.Contains(id))
				this.ids.Add(id);
		}
		public void InsertId( int index, Guid id)
		{
			ids.Insert(index , id);
		}
		public void ReadXml(System.Xml.XmlReader reader)
		{
			// Reads only siblings at the starting depth or deeper and stops when the reader climbs
			// above it.
			int parentDepth = reader.Depth;
			while(reader.EOF == false && reader.Depth >= parentDepth)
			{
				if(reader.NodeType != System.Xml.XmlNodeType.Element)
				{
					// Anything that is not an element, such as whitespace or comments, is skipped.
					reader.Skip();
					continue;
				}
			  
				Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
				// Search data is read only when the element has child content; otherwise only the
				// id is recorded.
				if(XmlHelper.AdvanceToChild(reader))
				{
					SavedSearch search = this.cache.GetOrCreateDataFilter(id);
					search.ReadXml(reader);
				}

				// The id is added after the search is loaded; AddId ignores it if it is already
				// present.
				this.AddId(id);
				reader.Read();
			}
		}

		public int Count
		{
			get { return this.ids.Count;}
		}

		/// simple value semantic wrapper for enumerator.
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// The enumerator passes this collection along with the raw ids, so items can be
			// converted through Transform.
			return new FilteredEnumerator(this.ids.GetEnumerator(), this);
		}

		public bool IsSynchronized
		{
			get { return false;}
		}

		public object SyncRoot
		{
			get { return this;}
		}

		public void CopyTo(Array array, int index)
		{
			this.ids.CopyTo(array,index);
		}

		object IValueConverter.Transform(object guid)
		{
			return this.cache.FetchDataFilter((Guid) guid);
		}
	}
}
