/*
 * Keeps an ordered list of Guid ids and resolves each one to a data view definition through the
 * shared MetadataStore only when it is asked for. ReadIds fills both sides from XML: it merges
 * each element's child content into the cache entry for its id and then adds the id to the list.
 * Enumeration hands the raw list enumerator to FilteredEnumerator together with this object, whose
 * Transform maps a Guid to its cached definition.
 */
using System;
using System.Xml;
using System.Web;
using System.Collections;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for GuidCollection.
	/// </summary>
	public class GuidCollection : IEnumerable, IValueConverter
	{    
		public GuidCollection(MetadataStore cache)
		{
			this.cache = cache;
		}

		public System.Collections.ArrayList items = new System.Collections.ArrayList();
		public MetadataStore cache = null;
		public MetadataStore Cache 
		{
			get{
				return cache;
			}
		}


		public System.Collections.IEnumerable Items 
		{
			get
			{
				return items;
			}
		}

		public DataViewDefinition GetItem( int index )
		{
			// Unboxes the Guid stored at index; an index outside 0 to Count-1 throws from
			// ArrayList.
			return cache.FetchDataGroup((Guid)items[index]);
		}

		public void AddId( Guid id )
		{
			// Contains compares boxed Guids by value, so adding the same id twice keeps one entry;
			// each check scans the whole list.
			if( ! items.Contains( id ) )
				items.Add( id );
		}

		public void InsertId( int index, Guid id )
		{
			// Unlike AddId, this does no duplicate check, so the same id can end up in the list
			// twice.
			items.Insert( index, id );
		}

		public void ReadIds( XmlReader reader )
		{
			// The starting depth bounds the loop, which stops at end of file or once the reader
			// climbs above the level it started on.
			int i = reader.Depth;
			
			while( ! reader.EOF && reader.Depth >= i )
			{
				if( reader.NodeType != System.Xml.XmlNodeType.Element )
				{
					// Text, comments and end tags are skipped rather than read as entries.
					reader.Skip();
					continue;
				}

				Guid id = DataTypeUtil.ToGuid( reader.GetAttribute( "id" ) );

				// merge xml data into cache

				if( XmlHelper.AdvanceToChild( reader ) )
				{
					// Only elements that have a child create or update their cache entry; an
					// element carrying just an id attribute still has its id added below.
					DataViewDefinition group = cache.GetOrCreateDataGroup( id );
					group.ReadXml( reader );
				}

				this.AddId( id );		

				reader.Read();
			}
		}



		#region ICollection Members

		public int Count
		{
			get
			{
				return items.Count;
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

		public void CopyTo(Array array, int index)
		{
			items.CopyTo( array, index );
		}
		#endregion

		#region IValueConverter Members
		object IValueConverter.Transform(object value)
		{
			return cache.FetchDataGroup( (Guid)value );
		}
		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new FilteredEnumerator( items.GetEnumerator(), this );
		}

		#endregion
	}
}
