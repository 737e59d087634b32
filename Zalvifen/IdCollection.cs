/*
 * Holds an ordered list of relationship Guids and resolves each one to a Relationship through the
 * MetadataStore. ReadXml fills both the store and the list from sibling XML elements that carry
 * "id" and "type" attributes. Enumeration wraps the raw Guid enumerator in a FilteredEnumerator
 * and passes this collection as its converter; the converter's Transform turns an id into its
 * Relationship.
 */
using System;
using System.Collections;
using System.Xml;


namespace Zalvifen
{
	/// <summary>
	/// A list of relationship ids resolved through the metadata store.
	/// </summary>
	public class IdCollection: IEnumerable, IValueConverter
	{
        public System.Collections.ArrayList Ids = new System.Collections.ArrayList();



        public MetadataStore cache = null;

        public IdCollection(MetadataStore cache)
        {
            this.cache = cache;
        }//end constructor


        public MetadataStore Cache 
        { get { return cache; } }

        public System.Collections.IEnumerable Items 
        { get { return Ids; } }


        public Relationship GetItem(int index)
        {
            return cache.FetchRelation((Guid)Ids[index]);
        }//end method


        public void AddId(System.Guid id)
        {
            // AddId ignores an id that is already in the list. InsertId does not check for
            // duplicates.
            if (!Ids.Contains(id))
                Ids.Add(id);
        }//end method


        public void InsertId(int index, System.Guid id)
        {
            Ids.Insert(index, id);
        }//end method


        public void ReadXml(System.Xml.XmlReader reader)
        {
            var depth = reader.Depth;

			// The loop stops once the reader climbs above the depth at which it started, so it
			// reads only the elements at this level and below.
			while(!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip(); 
					continue;
				}

				

				// The id is added to the list whether or not the element has content. Only an
				// element with child content creates or updates its relationship in the store.
				Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
				string type = reader.GetAttribute("type");

				if (XmlHelper.AdvanceToChild(reader))
				{
					Relationship relation = cache.GetOrCreateRelation(id, type);
					relation.ReadXml(reader);
				}

				AddId(id);

                // Moves to the next node before the depth check runs again.
                reader.Read();

			}//loop



        }//end method



        public int Count
        {
            get { return Ids.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }


        public void CopyTo(System.Array array, int index)
        {
            // Copies the raw Guids into the array, not the resolved relationships.
            Ids.CopyTo(array, index);
        }//end method

        object IValueConverter.Transform(object value)
        {
            return cache.FetchRelation((Guid)value);
        }

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new FilteredEnumerator(Ids.GetEnumerator(), this);
		}//end method



		#endregion

    }//end class
}//end namespace
