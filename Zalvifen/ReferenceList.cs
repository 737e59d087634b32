/*
 * Keeps an ordered list of condition Guids tied to one MetadataStore and resolves them to
 * ConditionDefinition objects only when read. ReadXml fills the list and the store together.
 * Enumeration converts each Guid through the store via the IValueConverter implementation, so
 * callers get conditions, not ids.
 */
using System;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
    public class ReferenceList : IEnumerable, IValueConverter
    {
        public ArrayList ids = new ArrayList();
        public MetadataStore cache = null;

        public ReferenceList(MetadataStore cache)
        {
            this.cache = cache;
        }

        public MetadataStore Cache
        {
            get { return cache; }
        }

        public IEnumerable Ids
        {
            get { return ids; }
        }

        public ConditionDefinition GetAt(int index)
        {
            return cache.FetchCondition((Guid)ids[index]);
        }

        public void Add(Guid id)
        {
            // Add ignores a Guid already present, but Insert does not check, so Insert can put a
            // duplicate in the list.
            if (!ids.Contains(id))
                ids.Add(id);
        }

        public void Insert(int index, Guid id)
        {
            ids.Insert(index, id);
        }

        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            // Reads sibling elements until the reader leaves the starting depth or the input ends.
            // Each element's id is added even without child content, and only elements with
            // children create or update a condition in the store.
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                    if (XmlHelper.AdvanceToChild(reader))
                    {
                        ConditionDefinition condition = cache.GetOrCreateCondition(id);
                        condition.ReadFromXml(reader);
                    }
                    Add(id);
                    reader.Read();
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        public int Count
        {
            get { return ids.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void CopyTo(Array array, int index)
        {
            ids.CopyTo(array, index);
        }

        object IValueConverter.Transform(object value)
        {
            return cache.FetchCondition((Guid)value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(ids.GetEnumerator(), (IValueConverter)this);
        }
    }
}
