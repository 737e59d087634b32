/*
 * An ordered list of attribute ids whose definitions live in a MetadataStore. ReadXml fills it
 * from XML and registers each attribute in the store when its element has child content.
 * Enumeration goes through a FilteredEnumerator with this list as converter, and Transform fetches
 * the attribute for each id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
	public class ObjectIdList4 : System.Collections.IEnumerable, IValueConverter
	{
		public ArrayList GuidList = new ArrayList();
		public MetadataStore CacheStore = null;

		public ObjectIdList4(MetadataStore cache)
		{
			CacheStore = cache;
		}

		public MetadataStore Cache {get {return CacheStore;}}
		public IEnumerable Guids {get {return GuidList;}}

		/// <summary>
		/// Index must be within Count. The id is resolved through the store on every call.
		/// </summary>
		public AttributeDef GetObject(int index)
		{
			return CacheStore.FetchAttribute((Guid)GuidList[index]);
		}

		public void AddGuid(Guid id)
		{
			// Duplicates are skipped by a linear search. InsertGuid makes no such check, so it can
			// add an id twice.
			if(!GuidList.Contains(id)) GuidList.Add(id);
		}

		public void InsertGuid(int index, Guid id)
		{
			GuidList.Insert(index, id);
		}

		/// <summary>
		/// Reads each element at the reader's starting depth and below, until the depth drops back
		/// or the input ends; non-element nodes are skipped. Every element's id is added even when
		/// the element has no child content, in which case the store is not touched. After each
		/// element the reader moves on one node.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;
			while(!reader.EOF && reader.Depth >= depth)
			{
				if(reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
				}
				else
				{
					Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
					string type = reader.GetAttribute("type");
					if(XmlHelper.AdvanceToChild(reader))
					{
						AttributeDef attribute = CacheStore.GetOrCreateAttribute(id, type);
						attribute.ReadXml(reader);
					}
					this.AddGuid(id);
					reader.Read();
				}
			}
		}
		#region ICollection Members
		public int Count {get {return GuidList.Count;}}
		public bool IsSynchronized {get {return false;}}
		public object SyncRoot {get {return this;}}
		public void CopyTo(Array array, int index) {GuidList.CopyTo(array, index);}
		#endregion

		#region IEnumerable Members
		object IValueConverter.Transform(object value)
		{
			return CacheStore.FetchAttribute((Guid)value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new FilteredEnumerator(GuidList.GetEnumerator(), this);
		}
		#endregion
	}
}
