/*
 * Keeps an ordered list of Guids and resolves them to MembershipUser2 objects through a
 * MetadataStore. Enumerating the list yields users, while Ids exposes the raw Guids; ReadXml fills
 * both the list and the store from XML elements.
 */
using System;
using System.Collections; 
using System.Xml; 

namespace Zalvifen {

public class EntityIdList : IEnumerable, IValueConverter {
	public ArrayList ids = new ArrayList();
	public MetadataStore cache = null;

	public EntityIdList(	MetadataStore cache)
	{
		this.cache = cache;
	}
	
	public MetadataStore Cache {
		get{return cache;}
	}
	public IEnumerable Ids {
		get { return this.ids; }
	}

	public MembershipUser2 GetEntity(int index) {
		return this.cache.FetchUser( (Guid)this.ids[index] );
	}
	
	/// <summary>
	/// An id already in the list is ignored, so a repeated XML entry keeps its first position.
	/// </summary>
	public void AddId(Guid id)
		{if(! this.ids.Contains(id) ) this.ids.Add(id);}
		
	/// <summary>
	/// Unlike AddId, this inserts without checking for an existing copy.
	/// </summary>
	public void InsertId(int index,Guid id)
		{this.ids.Insert(index,id);}
		
	public void ReadXml(XmlReader node){
		int depath = node.Depth;
		// Stops at end of input or once the reader climbs above the depth it started on, which
		// means it has left that level.
		while(!(node.EOF || node.Depth<depath))
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				node.Skip();
				continue;
			}
			
			Guid id = DataTypeUtil.ToGuid(node.GetAttribute("id"));
			// Only elements with child content update the cached user; the id is recorded either
			// way.
			if(XmlHelper.AdvanceToChild(node)) {
				MembershipUser2 wbo = this.cache.GetOrCreateUser(id);
				wbo.ReadXml(node);
			}
			AddId(id);
			
			node.Read();
		}
	} 
	public int Count
		{get{return this.ids.Count;}}

	public bool IsSynchronized
		{get{return false;}}

	public object SyncRoot
		{get{return this;}}

	public void CopyTo(Array array, int index)
		{this.ids.CopyTo(array,index);}
	
	object IValueConverter.Transform(object data)
		{return this.cache.FetchUser( (Guid)data );}
	
	/// <summary>
	/// Passes this object in as the converter, whose Transform looks each Guid up in the store.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
		{return new FilteredEnumerator(this.ids.GetEnumerator(),(IValueConverter)this);}
}

}
