using System;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// A saved filter ("datafilter") of a data view: its name and the conditions held as XML in
	/// its "filterexpr" value.
	/// </summary>
	public class SavedSearch
	{
		public string Name = null;
		public Guid DataViewId = Guid.Empty;
		public ConstraintList Conditions = new ConstraintList();
		public Guid FilterId = Guid.Empty;
		public MetadataStore CacheStore = null;

		[Marker]
		internal SavedSearch(Guid id, MetadataStore cache)
		{
			FilterId = id;
			CacheStore = cache;
		}

		public Guid Id
		{
			get { return FilterId; }
		}

		public MetadataStore Cache
		{
			get { return CacheStore; }
		}

		public ConstraintList Filter
		{
			get { return Conditions; }
		}

		public ViewDefinition DataView
		{
			get { return Cache.FetchDataView(DataViewId); }
		}

		/// <summary>
		/// Reads child elements until the reader leaves the starting depth; unknown elements are
		/// skipped.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			int depth = reader.Depth;
			while (!reader.EOF && reader.Depth >= depth)
			{
				if (reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				switch (reader.LocalName)
				{
					case "name":
						string name = reader.ReadElementString();
						Name = string.IsNullOrEmpty(name) ? null : (string)DataTypeUtil.ParseValue("string", name);
						break;
					case "filterexpr":
						// The conditions are stored as the XML text that ConstraintList.WriteXml
						// gives; an empty value means no conditions.
						string expression = reader.ReadElementString();
						Conditions = string.IsNullOrEmpty(expression)
							? new ConstraintList()
							: new ConstraintList(XmlStringReader.ToXmlReader(new XmlStringReader(expression)), CacheStore);
						break;
					case "dataview":
						// Only the id is kept; the view is looked up in the store when needed.
						DataViewId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						reader.Skip();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		/// <summary>
		/// Both null counts as equal; one null counts as different; otherwise only ids are compared.
		/// </summary>
		public static bool AreEqual(SavedSearch left, SavedSearch right)
		{
			if (object.ReferenceEquals(left, right)) return true;
			if (object.ReferenceEquals(left, null) || object.ReferenceEquals(right, null)) return false;
			return left.Id == right.Id;
		}

		public static bool AreNotEqual(SavedSearch left, SavedSearch right)
		{
			return !AreEqual(left, right);
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
