/*
 * Keeps an ordered list of GUIDs whose AttributeMetadata lives in a shared MetadataStore, and
 * resolves a GUID to its metadata on demand through FetchEnum. ReadXml fills both the store and
 * the list from sibling XML elements. Enumeration passes the raw GUID enumerator, together with
 * this object as the converter, to FilteredEnumerator.
 */
using System;
using System.Collections;
using System.Xml;

namespace Zalvifen
{
	public class CachedGuidList : System.Collections.IEnumerable, IValueConverter
	{
		public ArrayList Guids = new ArrayList();
		public MetadataStore CacheStore = null;

		public CachedGuidList (MetadataStore cache)
		{
			this.CacheStore = cache;
		}

		public MetadataStore Cache
		{
			get
			{
				return CacheStore;
			}
		}

		public IEnumerable Items
		{
			get
			{
				return Guids;
			}
		}

		public AttributeMetadata GetItemAt(int index)
		{
			return CacheStore.FetchEnum((Guid)Guids[index]);
		}

		/// <summary>
		/// Duplicates are dropped here, while InsertAt adds without checking.
		/// </summary>
		public void AddUnique(Guid id)
		{
			if (!Guids.Contains(id))
				Guids.Add(id);
		}

		public void InsertAt(int index, Guid id)
		{
			Guids.Insert(index, id);
		}

		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;

			// Reads sibling nodes until the reader leaves the starting depth. An element's
			// metadata is read into the store only when it has child content, but its id is
			// recorded either way.
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
				}
				else
				{
					Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));

					if (XmlHelper.AdvanceToChild(reader))
					{
						AttributeMetadata item = CacheStore.GetOrCreateEnum(id);
						item.ReadXml(reader);
					}

					AddUnique(id);
					reader.Read();
				}
			}
		}

		public int Count
		{
			get
			{
				return Guids.Count;
			}
		}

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

		public void CopyItemsTo(Array array, int n)
		{
			Guids.CopyTo(array, n);
		}

		object IValueConverter.Transform(object id)
		{
			return CacheStore.FetchEnum((Guid)id);
		}

		IEnumerator IEnumerable.GetEnumerator() 
		{
			return new FilteredEnumerator(Guids.GetEnumerator(), this);
		}
	}
}
