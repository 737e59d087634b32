/*
 * An ordered list of tab ids that reads tab definitions from XML into a shared metadata cache and
 * returns tabs by looking their ids up in that cache. The collection keeps only Guids; enumeration
 * wraps the id list with this object as the converter, whose Transform turns each id into the
 * cached tab.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

namespace Zalvifen
{
    public class ObjectIdCollection : System.Collections.IEnumerable, IValueConverter
    {
        public ObjectIdCollection(MetadataStore cache)
        {
            this.Cache = cache;
        }

        /// <summary>
        /// Holds boxed Guids in reading or insert order; AddId keeps them unique, InsertId does not
        /// check.
        /// </summary>
        public ArrayList Ids = new ArrayList();

        public MetadataStore CacheStore
        {
            get { return Cache; }
        }
        public MetadataStore Cache = null;
        
        public IEnumerable IdItems
        {
            get { return Ids; }
        }

        /// <summary>
        /// ArrayList indexing throws ArgumentOutOfRangeException for a bad index; the tab itself
        /// comes from the cache.
        /// </summary>
        public Section GetItem(int index)
        {
            return Cache.FetchTab((Guid)Ids[index]);
        }

        public void AddId(Guid id)
        {
            if (!Ids.Contains(id)) Ids.Add(id);
        }

        public void InsertId(int index, Guid id)
        {
            Ids.Insert(index, id);
        }

        /// <summary>
        /// Each element at this depth contributes its id, and its children, if any, are read into
        /// the cache's tab for that id.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                }
                else
                {
                    // ToGuid is given the raw attribute value, so an element lacking "id" depends
                    // on how ToGuid treats null.
                    Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                    if (XmlHelper.AdvanceToChild(reader))
                    {
                        var section = this.Cache.GetOrCreateTab(id);
                        section.ReadXml(reader);
                    }
                    // The id is registered even when the element has no children, and a repeated
                    // id keeps its first position.
                    this.AddId(id);
                    reader.Read();
                }
            }
        }

        public int Count{ get{return Ids.Count;}} 

        public bool IsReadOnly {get{return  false;}}

        public object SyncRoot{get{return this;}}

        public void CopyTo(Array array, int index)
        {
            Ids.CopyTo(array, index);
        }

        /// <summary>
        /// Receives each Guid from the enumerator and returns the cached tab for it.
        /// </summary>
        object IValueConverter.Transform(object value)
        {
            return Cache.FetchTab((Guid)value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new FilteredEnumerator(Ids.GetEnumerator(), (IValueConverter)this);
        }
    }
}
