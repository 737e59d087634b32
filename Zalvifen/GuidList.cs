/*
 * Ordered list of ids whose entries resolve to model views in the shared metadata store.
 * Enumeration passes the stored Guids through this class's Transform, which fetches the view for
 * each id. ReadXml fills the list from XML elements and also updates cached views from any nested
 * content.
 */
namespace Zalvifen
{
    using System;
    using System.Xml;
	using System.Collections;



	/// <summary>
	/// GuidList represents an ordered list of item-ids.
	/// </summary>
	public class GuidList : System.Collections.IEnumerable, IValueConverter
	{
		//fields---------------------------------------------------
		public ArrayList guids = new ArrayList();
		public MetadataStore cache = null;
		//---------------------------------------------------------
		public GuidList(MetadataStore cache) 
		{
			this.cache = cache;
		}
		public MetadataStore Cache 
		{
			get {
				return cache;
			}
		}
		//fields--------------------------------
		public IEnumerable Ids 
		{
			get {
				return guids;
			}
        }
        //--------------------------------------
        public ModelView GetItem(int index)
		{
			return cache.FetchModelView((Guid)guids[index]);
		}
		public void Add(Guid id)
		{
			// Add ignores an id already present; Insert makes no such check.
			if(!guids.Contains(id))
				guids.Add(id);
		}
		public void Insert(int index, Guid id)
		{
			guids.Insert(index, id);
			
		}
		public void ReadXml(XmlReader reader)
		{
			// Loops over nodes at the starting depth or deeper until the reader leaves that depth
			// or hits end of file, skipping non-element nodes.
			int depth = reader.Depth;
			while(!reader.EOF && reader.Depth >= depth)
			{
				if(reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));//should always exists
				// Only elements with child content create or update a cached view. An element
				// without children still adds its id.
				if(XmlHelper.AdvanceToChild(reader))
				{// read items that are already in the cache, to have values of cached items updated
					ModelView view = cache.GetOrCreateModelView(id);
					view.ReadXml(reader);
				}
				this.Add(id);
				reader.Read();
			}
		}
		//fields-----------------------
		public int Count 
		{
			get {
				return guids.Count;
			}
		}
		//-----------------------------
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
			guids.CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			// Wraps the raw id enumerator with this list as its converter.
			return new FilteredEnumerator(guids.GetEnumerator(), this);
		}

		#region IValueConverter - list element converter

		object IValueConverter.Transform(object id)
		{
			return cache.FetchModelView((Guid)id);
		}

		#endregion IValueConverter - list element converter
	}
}
