/*
 * Keeps an ordered list of form Guids and resolves them to FormItem objects through the
 * MetadataStore, both for indexed access and for enumeration. ReadXml fills the list, and each
 * form that has XML content first reads itself into the cache.
 */
using System;
using System.Collections;
using System.Xml;

namespace Zalvifen {
	public class GuidCollection3 : IEnumerable, IValueConverter {
		public ArrayList Guids = new ArrayList();
		public MetadataStore cache = null;
		public GuidCollection3(MetadataStore cache) {this.cache = cache;}
		public MetadataStore Cache { get {return cache;} }
		public IEnumerable GuidItems { get {return Guids;} }
		public FormItem GetRecord(int index) {return cache.FetchForm((Guid) Guids[index]);}
		/// <summary>
		/// AddGuid skips Guids already present, but InsertGuid does no such check and can add
		/// duplicates.
		/// </summary>
		public void AddGuid(Guid id) {if (Guids.Contains(id) == false ) Guids.Add(id);}
		public void InsertGuid(int index, Guid id) {Guids.Insert(index,id);}
		public void ReadXml(XmlReader reader) {
			int iLevel = reader.Depth;
			// Reads until EOF or until the reader climbs above the starting depth; an element
			// without children still has its Guid added.
			while (!reader.EOF && reader.Depth >= iLevel) {
				if (reader.NodeType != XmlNodeType.Element ) {
					reader.Skip();
					continue;}
				Guid bRid = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
				if (XmlHelper.AdvanceToChild(reader)) {
					FormItem refbo = (FormItem) cache.GetOrCreateForm(bRid);
					refbo.ReadXml(reader);}
				AddGuid(bRid);
				reader.Read();}
		}
		public int Count {get {return Guids.Count;}}
		public bool IsReadOnly {get {return false;}}
		public object SyncRoot {get {return this;}}
		public void CopyTo(Array array, int index){Guids.CopyTo(array,index);}
		object IValueConverter.Transform(object key){return cache.FetchForm((Guid) key);}
		#region IEnumerable Members
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()   	{	return new FilteredEnumerator(Guids.GetEnumerator(),(IValueConverter) this);	}
		#endregion
	}
}
