/*
 * A duplicate-free list of entity Guids backed by a metadata cache. ReadXml loads ids, and any
 * nested entity definitions, into the cache. Enumeration hands the raw id enumerator and this
 * object, as the converter, to FilteredEnumerator. Transform turns a Guid into its cached
 * EntityModel.
 */
using System.Collections;
using System.Xml;
using System;

namespace Zalvifen {
    public class GuidList3 : System.Collections.IEnumerable, IValueConverter {
        public ArrayList Items = new ArrayList();
        public MetadataStore cache = null;

        public GuidList3(MetadataStore cache) {
            this.cache = cache;
        }

        public MetadataStore Cache {
            get {
                return this.cache;
            }
        }

        public IEnumerable Ids {
            get {
                return Items;
            }
        }

        public EntityModel GetEntry(int index) {
            return cache.FetchModel((Guid)Items[index]);
        }

        /// <summary>
        /// Duplicates are skipped by a linear Contains, so each add costs O(n); InsertId performs
        /// no such check.
        /// </summary>
        public void AddId(Guid id) {
            if (!Items.Contains(id))
                this.Items.Add(id);
        }

        public void InsertId(int index, Guid id) {
            this.Items.Insert(index, id);
        }

        /// <summary>
        /// Walks elements from the starting depth until it leaves that level or reaches EOF. Each
        /// element's id attribute is parsed. If XmlHelper.AdvanceToChild finds child content, the
        /// cache's model for that id is created or reused and reads it.
        /// </summary>
        public void ReadXml(XmlReader reader) {
            int initialLevel = reader.Depth;

            while (!reader.EOF && reader.Depth >= initialLevel) {
                if (reader.NodeType != XmlNodeType.Element) {
                    reader.Skip();
                    continue;
                }

                Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));

                if (XmlHelper.AdvanceToChild(reader)) {
                    EntityModel entity = cache.GetOrCreateModel(id);
                    entity.ReadXml(reader);
                }

                // The id is recorded whether or not the element carried an entity definition.
                AddId(id);

                // Moves past the current node before the next pass, whereas non-element nodes are
                // skipped whole above.
                reader.Read();
            }
        }

        public int Count {
            get {
                return this.Items.Count;
            }
        }

        public bool IsSynchronized {
            get {
                return false;
            }
        }

        public object SyncRoot {
            get {
                return this;
            }
        }

        public void CopyTo(System.Array array, int index) {
            Items.CopyTo(array, index);
        }

        /// <summary>
        /// Values must be boxed Guids, or the unboxing cast fails.
        /// </summary>
        object IValueConverter.Transform(object value) {
            return cache.FetchModel((Guid)value);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new FilteredEnumerator(this.Items.GetEnumerator(), this);
        }
    }
}
