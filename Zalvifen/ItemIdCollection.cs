using System;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
    /// <summary>
    /// Keeps an ordered list of section ids and resolves them to report sections through the
    /// metadata store only when they are read. ReadXml fills the list from XML elements and loads
    /// section content into the store. Enumeration and GetItemAt both look each id up in the store,
    /// while CopyTo hands out the raw Guids.
    /// </summary>
    public class ItemIdCollection : IEnumerable, IValueConverter
    {
        public ArrayList Ids = new ArrayList();
        public MetadataStore Store = null;

        public ItemIdCollection(MetadataStore cache) { Store = cache; }

        public MetadataStore Cache
        {
            get { return Store; }
        }

        public IEnumerable IdItems
        {
            get { return Ids; }
        }

        public ReportSection GetItemAt(int index)
        {
            return Store.FetchSection((Guid)Ids[index]);
        }

        public void AddId(Guid id)
        {
            // The duplicate check is a linear search. InsertId does not check, so it can add an id
            // a second time.
            if (!Ids.Contains(id))
                Ids.Add(id);
        }

        public void InsertId(int index, Guid id)
        {
            Ids.Insert(index, id);
        }

        /// <summary>
        /// Reads sibling elements from the reader's starting depth until the reader leaves that
        /// level or reaches the end. Non-element nodes are skipped.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                string type = reader.GetAttribute("type");
                // The section is created or fetched and filled only when the element has a child.
                // The id is added either way.
                if (XmlHelper.AdvanceToChild(reader))
                {
                    ReportSection section = Store.GetOrCreateSection(id, type);
                    section.ReadXml(reader);
                }
                this.AddId(id);
                // Moves past the current node so that the loop goes on to the next sibling.
                reader.Read();
            }
        }

        public int Count
        {
            get { return Ids.Count; }
        }

        /// <summary>
        /// Not synchronized, and SyncRoot is the collection itself, so callers must lock if they
        /// share it across threads.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void CopyTo(Array array, int index)
        {
            Ids.CopyTo(array, index);
        }

        object IValueConverter.Transform(object value)
        {
            return Store.FetchSection((Guid)value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(Ids.GetEnumerator(), this);
        }
    }
}
