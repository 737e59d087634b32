/*
 * Keeps an ordered list of Guids and turns each one into a FormCell through the MetadataStore
 * given to the constructor. ReadXml fills the list from sibling elements that carry "id" and
 * "type" attributes, creating or filling the matching cell when an element has child content.
 * Enumeration wraps the id enumerator in a FilteredEnumerator, and IValueConverter.Transform maps
 * a single id to its cell.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;

namespace Zalvifen
{
    public class IdCollection2: IEnumerable, IValueConverter
    {
        public ArrayList Ids = new ArrayList();
        public MetadataStore cache = null;

        public IdCollection2(MetadataStore cache)
        {
            this.cache = cache;
        }

        public MetadataStore Cache
        {
            get { return cache; }
        }

        public IEnumerable Identifiers
        {
            get { return Ids; }
        }

        public FormCell GetItem(int index)
        {
            // The index selects an id, which is then resolved through the store, so each call
            // fetches the cell again.
            return cache.FetchCell((Guid)Ids[index]);
        }

        public void AddId(Guid guid)
        {
            // AddId ignores an id that is already listed, but InsertId does not check, so only
            // InsertId can create duplicates.
            if (!Ids.Contains(guid))
                Ids.Add(guid);
        }

        public void InsertId(int index, Guid guid)
        {
            Ids.Insert(index, guid);
        }

        public void ReadXml(XmlReader xmlReader)
        {
            int depth = xmlReader.Depth;
            // Reads until the reader rises above the starting depth or reaches the end, skipping
            // every node that is not an element.
            while (!xmlReader.EOF && xmlReader.Depth >= depth)
            {
                if (xmlReader.NodeType != XmlNodeType.Element)
                {
                    xmlReader.Skip();
                    continue;
                }

                string idText = xmlReader.GetAttribute("id");
                Guid id = DataTypeUtil.ToGuid(idText);

                string typeName = xmlReader.GetAttribute("type");

                // The id is listed even when the element has no child content and no cell is read.
                if (XmlHelper.AdvanceToChild(xmlReader))
                {
                    FormCell data = cache.GetOrCreateCell(id, typeName);
                    data.ReadXml(xmlReader);
                }

                AddId(id);
                xmlReader.Read();
            }
        }

        public int Count
        {
            get { return Ids.Count; }
        }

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
            // Copies the ids, not the cells they resolve to.
            Ids.CopyTo(array, index);
        }

        object IValueConverter.Transform(object id)
        {
            return cache.FetchCell((Guid)id);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(Ids.GetEnumerator(), this);
        }
    }
}
