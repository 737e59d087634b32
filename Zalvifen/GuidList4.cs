/*
 * Ordered list of ids that resolves each id to a ViewDefinition through the metadata store.
 * Enumerating it passes the stored ids through FilteredEnumerator and Transform, so callers get
 * ViewDefinitions. ItemCount and CopyItemsTo work on the raw ids.
 */
using System;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
    public class GuidList4 : IEnumerable, IValueConverter
    {
        public ArrayList Ids = new ArrayList();
        public MetadataStore CacheStore = null;

        public GuidList4(MetadataStore cache)
        {
            this.CacheStore = cache;
        }

        public MetadataStore Cache
        {
            get { return this.CacheStore; }
        }

        public IEnumerable IdSequence
        {
            get
            {
                return Ids;
            }
        }

        public ViewDefinition ItemAt(int index)
        {
            return this.CacheStore.FetchDataView((System.Guid) Ids[index]);
        }

        public void AddIfAbsent(Guid id)
        {
            // Contains compares boxed Guids by value, so an id is stored once. InsertAt below does
            // no such check.
            if(!Ids.Contains(id)) Ids.Add(id);
        }

        public void InsertAt(int index, Guid id)
        {
            Ids.Insert(index, id);
        }

        /// <summary>
        /// Reads sibling elements from the reader's current depth until the stream ends or the
        /// depth drops below it. Each element's id attribute is kept. If the element has child
        /// content, the matching ViewDefinition is fetched or created and reads that content; an
        /// element with no children only registers its id. Non-element nodes are skipped.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int c = reader.Depth;
            while (!(reader.EOF || (reader.Depth < c)))
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                }
                else
                {
                    Guid d = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                    if (XmlHelper.AdvanceToChild(reader))
                    {
                        ViewDefinition e = this.CacheStore.GetOrCreateDataView(d);
                        e.ReadFromXml(reader);
                    }

                    this.AddIfAbsent(d);
                    reader.Read();
                }
            }
        }

        #region Collection Members

        public int ItemCount
        {
            get
            {
                return this.Ids.Count;
            }
        }

        #endregion

        #region Collection Members

        public void CopyItemsTo(Array array, int index)
        {
            this.Ids.CopyTo(array, index);
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public object SyncTarget
        {
            get { return this; }
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Called for each stored id during enumeration, so the value must be a boxed Guid.
        /// </summary>
        object IValueConverter.Transform(object value)
        {
            return (ViewDefinition)this.CacheStore.FetchDataView((System.Guid)value);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(this.Ids.GetEnumerator(), this);
        }
        #endregion
    }
}
