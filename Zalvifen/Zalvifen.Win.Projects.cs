/*
 * Keeps an ordered list of Guid ids and resolves each id to a ConstraintEntry through the
 * MetadataStore given to the constructor; the list holds only the keys and the store holds the
 * entries. ReadXml fills the list from XML elements that carry an id attribute and lets the store
 * create or update entries from their child content. Enumeration wraps the raw id enumerator in a
 * FilteredEnumerator with this list as its converter, and Transform looks each id up in the store.
 */
using System;
using System.Xml;
using System.Collections;

namespace Zalvifen {
    public class ObjectIdList3 : System.Collections.IEnumerable, Zalvifen.IValueConverter
    {
        public System.Collections.ArrayList Items = new System.Collections.ArrayList();
        
        public Zalvifen.MetadataStore Cache2 = null;

        public ObjectIdList3(Zalvifen.MetadataStore cache)
        {
            Cache2 = cache;
        }

        public Zalvifen.MetadataStore Cache
        {
            get
            {
                return Cache2;
            }
        }

        public System.Collections.IEnumerable Ids
        {
            get
            {
                return Items;
            }
        }

        public Zalvifen.ConstraintEntry GetItem(int index)
        {
            return Cache2.FetchConstraintAttribute((System.Guid) Items[index]);
        }

        /// <summary>
        /// An id already in the list is not added again; Contains compares boxed Guids by value.
        /// InsertId does no such check.
        /// </summary>
        public void AddId(System.Guid id)
        {
            if (!Items.Contains(id)) Items.Add(id);
        }

        public void InsertId(int index, System.Guid id)
        {
            Items.Insert(index, id);
        }

        /// <summary>
        /// Reads elements at the reader's starting depth until it moves above that level or reaches
        /// the end. Non-element nodes are skipped. When an element has child content, that content
        /// is read into the store's entry for the id before the id is added.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                System.Guid id = Zalvifen.DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                if (Zalvifen.XmlHelper.AdvanceToChild(reader))
                {
                    Zalvifen.ConstraintEntry entry = Cache2.GetOrCreateConstraintAttribute(id);
                    entry.ReadXml(reader);
                }
                AddId(id);
                reader.Read();
            }
        }

        public int Count
        {
            get
            {
                return Items.Count;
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
            Items.CopyTo(array, index);
        }

        object Zalvifen.IValueConverter.Transform(System.Object value)
        {
            return Cache2.FetchConstraintAttribute((System.Guid) value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new Zalvifen.FilteredEnumerator(Items.GetEnumerator(), this);
        }
    }
}
