/*
 * Keeps an ordered list of ruleset ids, each resolved to a RuleSetDef through the shared
 * MetadataStore. ReadXml reads one element per ruleset from its "id" attribute and, when the
 * element has children, lets the cache's ruleset read them. Enumeration wraps the raw id
 * enumerator in a FilteredEnumerator, passing this object as the converter whose Transform maps an
 * id to its ruleset.
 */
using System;
using System.Collections;

namespace Zalvifen
{
    public class ObjectIdList2 : IEnumerable, IValueConverter
    {
        #region Memeber Defination

        public ArrayList Ids = new ArrayList();
        public MetadataStore cache = null;

        #endregion

        public ObjectIdList2(MetadataStore cache)
        {
            this.cache = cache;
        }

        #region Public Position

        public MetadataStore Cache
        {
            get
            {
                return cache;
            }
        }

        public IEnumerable Identifiers
        {
            get
            {
                return Ids;
            }
        }

        public RuleSetDef GetEntry(int index)
        {
            // The stored entry must be a boxed Guid for the cast to succeed.
            return cache.FetchRuleset((Guid)Ids[index]);
        }

        public void AddId(Guid id)
        {
            // Adding an id already present does nothing; InsertId below does not make this check.
            if (!Ids.Contains(id)) Ids.Add(id);
        }

        public void InsertId(int pos, Guid id)
        {
            Ids.Insert(pos, id);
        }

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

                // Every element is expected to carry an "id" attribute that converts to a Guid.
                Guid id = DataTypeUtil.ToGuid(
                    reader.GetAttribute("id")
                );

                if (XmlHelper.AdvanceToChild(reader))
                {
                    // The ruleset is fetched or created in the cache and then reads the element's
                    // children.
                    RuleSetDef ruleset = cache.GetOrCreateRuleset(id);
                    ruleset.ReadXml(reader);
                }

                // An id that appears twice is stored once, but its ruleset is read each time.
                AddId(id);
                reader.Read();
            }
        }

        public int Count
        {
            get
            {
                return Ids.Count;
            }
        }
        #endregion
        #region Wrapper for Synchronization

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

        public void CopyTo(Array array, int index)
        {
            Ids.CopyTo(array, index);
        }

        /// <summary>
        /// Maps a boxed Guid id to its ruleset through the cache.
        /// </summary>
        object IValueConverter.Transform(object id)
        {
            return cache.FetchRuleset((Guid)id);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(Ids.GetEnumerator(), this);
        }
        #endregion
    }
}
