using System;
using System.Xml;

namespace Zalvifen
{
	/// <summary>
	/// Grid definition read from the metadata XML: the entity it lists and its columns. Identity
	/// comes from Id alone.
	/// </summary>
	public class Grid
	{
		public Guid GridId = Guid.Empty;
		public MetadataStore cache = null;
		public Guid GridEntityId = Guid.Empty;
		public ItemCollection2 ColumnList = null;

		[Marker]
		internal Grid(Guid id, MetadataStore cache)
		{
			GridId = id;
			this.cache = cache;
			ColumnList = new ItemCollection2(cache);
		}

		public Guid Id { get { return GridId; } }
		public MetadataStore Cache { get { return cache; } }

		/// <summary>
		/// Looked up in the store on each read, from the id the XML gave.
		/// </summary>
		public Entity GridEntity
		{
			get { return cache.FetchEntity(GridEntityId); }
		}

		public ItemCollection2 Columns
		{
			get { return ColumnList; }
		}

		/// <summary>
		/// Same reading rules as the other metadata: unknown elements are skipped, and reading
		/// stops when the depth drops below the start.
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
					case "gridentity":
						// Only the id is kept; the entity is read with its model.
						GridEntityId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						reader.Skip();
						break;
					case "columns":
						if (XmlHelper.AdvanceToChild(reader))
							ColumnList.ReadXml(reader);
						reader.Read();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		/// <summary>
		/// A query on the grid entity that loads what every column shows.
		/// </summary>
		public QueryPlan BuildQuery()
		{
			QueryPlan plan = new QueryPlan(GridEntity);
			foreach (GridColumn column in Columns)
				column.ApplyTo(plan);
			return plan;
		}
	}
}
