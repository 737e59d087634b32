/*
 * An ordered list of entity Guids that are resolved to entities through the MetadataStore only
 * when asked for, by GetAt or Transform. ReadXml fills the list from sibling elements, creating an
 * entity in the store when an element has child content. Enumeration wraps the id enumerator in a
 * FilteredEnumerator, with this list as its converter.
 */
namespace Zalvifen
{

    using System;
	using System.Xml;

     public class ObjectIdList : System.Collections.IEnumerable, IValueConverter
    {
        public System.Collections.ArrayList Ids = new System.Collections.ArrayList();

        public MetadataStore CacheStore = null;

        public ObjectIdList(MetadataStore cache)
        {
           CacheStore = cache;
        }

		public MetadataStore Cache
		{
			get
			{
				return CacheStore;
			}
		}
        public System.Collections.IEnumerable Items
        {
            get
            {
                return this.Ids;
            }
        }

        public Entity GetAt(int n)
        {
            // Ids holds boxed Guids, and the unboxing cast relies on that.
            return CacheStore.FetchEntity((System.Guid)Ids[n]);
        }

        public void AddId(Guid id)
        {
            // AddId ignores a Guid already present, using a linear scan; InsertId below does no
            // such check.
            if (!Ids.Contains(id))
            Ids.Add(id);
        }
        public void InsertId(int index,Guid value)
        {
            Ids.Insert(index, value);
        }

		public void ReadXml(System.Xml.XmlReader xmlreader)
		{
			int d = xmlreader.Depth;
			// Reads siblings at the starting depth or deeper and stops at EOF or when the reader
			// rises above that depth; nodes that are not elements are skipped.
			while (!xmlreader.EOF && xmlreader.Depth >= d)
			{
                
				if (xmlreader.NodeType != System.Xml.XmlNodeType.Element)
					xmlreader.Skip();
				else
				{
					Guid id = DataTypeUtil.ToGuid(xmlreader.GetAttribute("id"));
					string t = xmlreader.GetAttribute("type");

					// An entity is created and read only when the element has child content, but
					// the id is added either way.
					if (XmlHelper.AdvanceToChild(xmlreader))
					{
						Entity oc = CacheStore.CreateEntity(id,t);
                    
						oc.ReadXml(xmlreader);
					}

					AddId(id);

					xmlreader.Read();
				}
			}

		}

        public int Count
        {
            get
            {
                return Ids.Count;
            }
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

        public void CopyTo(System.Array array, int index)
        {
            Ids.CopyTo(array, index);
        }

        object IValueConverter.Transform(object value)
        {
            return CacheStore.FetchEntity((System.Guid)value);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(Ids.GetEnumerator(), this);
        }
    }
}
