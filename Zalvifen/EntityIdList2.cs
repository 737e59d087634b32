/*
 * Keeps an ordered list of rule ids and resolves them to rules through a shared metadata store.
 * ReadXml records the id attribute of each sibling element. When an element has child content, it
 * also fetches or creates the store's rule for that id and fills it from the XML. Enumeration
 * wraps the raw ids in a FilteredEnumerator and passes this list as its converter; Transform maps
 * each id to its rule.
 */
namespace Zalvifen
{
    using System;
    using System.Collections;
    using System.Xml;

    public class EntityIdList2 : System.Collections.IEnumerable, IValueConverter
    {

        public ArrayList ids = new ArrayList();
        public MetadataStore cache = null;

        public EntityIdList2(MetadataStore cache)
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

        public Rule GetItem(int index)
        {
            // The stored value is unboxed as a Guid, and an out-of-range index throws from the
            // ArrayList.
            return cache.FetchRule((Guid)ids[index]);
        }

        public void AddId(Guid id)
        {
            // Duplicate ids are skipped here, but InsertId does no such check.
            if (!ids.Contains(id))
                ids.Add(id);
        }

        public void InsertId(int index, Guid id)
        {
            ids.Insert(index, id);
        }

        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            // Reads the element at the starting depth and its following siblings. It stops at end
            // of file or when the reader climbs above that depth, and skips any node that is not
            // an element.
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                }
                else
                {
                    Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                    // The rule body is read only when the element has children; in every case the
                    // id is still recorded.
                    if (XmlHelper.AdvanceToChild(reader))
                    {
                        Rule rule = cache.GetOrCreateRule(id);
                        rule.ReadXml(reader);
                    }
                    AddId(id);
                    // Moves past the current node so the next pass reads the following sibling.
                    reader.Read();
                }
            }
        }

        public int Count
        {
            get { return ids.Count; }
        }
        public bool IsFixedSize
        {
            get { return false; }
        }
        public object SyncRoot
        {
            get { return this; }
        }
        public void CopyIdsTo(Array array, int index)
        {
            ids.CopyTo(array, index);
        }


        object IValueConverter.Transform(object x)
        {
            return cache.FetchRule((Guid)x);
        }

        #region Implements Interface IEnumerable
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(ids.GetEnumerator(), this);
        }
        #endregion
    }
}
