/*
 * Describes a model view by id. ReadXml fills its ids and child collections, which live in the
 * MetadataStore given to the constructor. Folder fetches the grid by FolderGridId from the store
 * on each call. Equality, both operators and the hash code compare only Id, so two instances with
 * the same id count as equal.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace Zalvifen
{
	public class ModelView
	{
		public Guid ModelViewModelId = System.Guid.Empty;
		public Guid FolderGridId = System.Guid.Empty;
		public ChildEntity2 DataGroupSet = null; 
		public ChildCollection DataViewSet = null; 
		
		public Guid Id2 = System.Guid.Empty;
		public MetadataStore Cache2 = null;
		[MarkerAttribute]
		internal ModelView(Guid id, MetadataStore cache)
		{
			this.Id2 = id;
			this.Cache2 = cache;
		}
		public Guid Id
		{
			get {return Id2;}
		}
		public MetadataStore Cache
		{
			get {return Cache2;}
		}
		
        public void ReadXml(System.Xml.XmlReader reader)
        {
            int depth = reader.Depth;
            // Loops over elements at the starting depth or deeper, handling the known element
            // names and skipping anything else together with its subtree.
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                switch (reader.LocalName)
                {
                    case "modelviewmodel":
                        ModelViewModelId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        reader.Skip();
                        break;
                    case "foldergrid":
                        FolderGridId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            // Grid content is read only for a non-empty id, since the store keys
                            // the grid by that id.
                            if (FolderGridId != System.Guid.Empty)
                            {
                                Grid grid = Cache2.GetOrCreateGrid(FolderGridId);
                                grid.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    case "datagroups":
                        // The collection is obtained from the store by this view's Id whether or
                        // not the element has children.
                        DataGroupSet = Cache2.GetDataGroups(Id);
                        if (XmlHelper.AdvanceToChild(reader))
                            DataGroupSet.ReadIds(reader);
                        reader.Read();
                        break;
                    case "dataviews":
                        DataViewSet = Cache2.GetDataViews(Id);
                        if (XmlHelper.AdvanceToChild(reader))
                            DataViewSet.ReadXml(reader);
                        reader.Read();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }
		/// <summary>
		/// Two nulls or the same reference are equal, one null against an instance is not, and
		/// otherwise the ids decide.
		/// </summary>
		static public bool operator ==(ModelView left, ModelView right)
		{
			if (object.ReferenceEquals(left, right)) return true;
			if (!object.ReferenceEquals(left, null) && !object.ReferenceEquals(right, null))
				return left.Id == right.Id;
			return false;
		}
		
		
		static public bool operator !=(ModelView left, ModelView right)
		{
			if (object.ReferenceEquals(left, right)) return false;
			if (!object.ReferenceEquals(left, null) && !object.ReferenceEquals(right, null))
				return left.Id != right.Id;
			return true;
		}
		
		
		public override string ToString()
		{
			// The B format writes the id as hex digits and hyphens wrapped in braces.
			return Id.ToString("B");
		}
		
		public override bool Equals(object other)
		{
			// Compares ids only, matching the operators and GetHashCode, so views with equal ids
			// hash alike as dictionary keys.
			return (((other is ModelView)) && ((ModelView)other).Id == Id);
		}


		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		public Grid Folder
		{
			get {return Cache2.FetchGrid(FolderGridId);}
		}
		public ChildEntity2 DataGroups
		{
			get {return DataGroupSet;}
		}
		public ChildCollection DataViews
		{
			get {return DataViewSet;}
		}
		/// <summary>
		/// Views is another name for DataViews.
		/// </summary>
		public ChildCollection Views { get {return DataViews;} }

	}
}
