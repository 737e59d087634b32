/*
 * Describes one grid column read from XML and turns its column expression into a query path.
 * ReadXml fills the label, type, integer settings and expression text from child elements. For the
 * grid element it passes the nested content to a grid fetched from the shared MetadataStore.
 * ColumnDefinition builds an AttributePath over the grid's entity on first use and keeps it.
 * ApplyTo uses that path to add nodes and links to a QueryPlan. Equality and hashing use only the
 * column's Guid.
 */
using System;
using System.Xml;

namespace Zalvifen {
	public class GridColumn {

		#region Fields
		public string LabelText = null;
		public string ColumnTypeName = null;
		public int ColumnCode = 0;
		public int OrderValue = 0; 
		public int MinimumWidth = 0; 
		public int FillRatioValue = 0; 
		public string ColumnExpression = null;
		public string SampleText = null;
		public Guid GridId = Guid.Empty;
		public Guid ColumnId = Guid.Empty;
		public MetadataStore cache = null;
		/// <summary>
		/// Stays null until ColumnDefinition first builds it.
		/// </summary>
		public AttributePath columnSettings = null;
		#endregion
		[Marker]
		internal GridColumn(Guid id, MetadataStore cache) {
			ColumnId = id;
			this.cache = cache;
		}

		public Guid Id { get{ return ColumnId;}}
		public MetadataStore Cache { get { return cache;}}

		public void ReadXml(System.Xml.XmlReader reader) 
		{
			// Handles sibling elements until the input ends or the reader moves above the starting
			// depth.
			int depth = reader.Depth; 
			
			while(!reader.EOF && reader.Depth >= depth)
			{
				// Anything that is not an element, such as whitespace or an end tag, is skipped.
				if(reader.NodeType != XmlNodeType.Element)
				{
					reader.Skip();
					continue;
				}
				
				string value;
				Grid grid;
				
				switch(reader.LocalName)
				{
					case "label":
						value = reader.ReadElementString();
						LabelText = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
					
					case "columntype":
						value = reader.ReadElementString();
						ColumnTypeName = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("enum", value);
						break;
					
					case "columncode":
						value = reader.ReadElementString();
						// Empty text gives 0. Otherwise the parsed object is unboxed to int, so
						// the parser must return an Int32 for "integer".
						ColumnCode = string.IsNullOrEmpty((string)value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
						break;
					
					case "order":
						value = reader.ReadElementString();
						OrderValue = string.IsNullOrEmpty((string)value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
						break;
					
					case "minwidth":
						value = reader.ReadElementString();
						MinimumWidth = string.IsNullOrEmpty((string)value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
						break;
					
					case "fillratio":
						value = reader.ReadElementString();
						FillRatioValue = string.IsNullOrEmpty((string)value) ? 0 : (int)DataTypeUtil.ParseValue("integer", value);
						break;
					
					case "columnexpr":
						value = reader.ReadElementString();
                        // Kept as memo text; ColumnDefinition later parses it as a path over the
                        // grid's entity.
                        ColumnExpression = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("memo", value);
						break;
					
					case "sampletext":
						value = reader.ReadElementString();
						SampleText = string.IsNullOrEmpty((string)value) ? null : (string)DataTypeUtil.ParseValue("string", value);
						break;
						
					case "grid":
						// The id is kept even when the nested grid is empty. Nested content is
						// read only when it exists and the id is not empty.
						GridId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
						if(XmlHelper.AdvanceToChild(reader) && GridId != Guid.Empty)
						{
							grid = cache.GetOrCreateGrid(GridId);
							grid.ReadXml(reader);
						}
						// Moves past the grid element whether or not its content was read.
						reader.Read();
						break;
					
					default:
						// Unknown elements are skipped along with their descendants.
						reader.Skip();
					break;
				}
			}
		}

		#region Operator overload
		public static bool operator ==(GridColumn left, GridColumn right)
		{
			// Two nulls are equal and one null side gives false. Otherwise columns with the same
			// Id are equal.
			if(Object.ReferenceEquals(left, right))
				return true;
			if(Object.ReferenceEquals(left, null)
				|| Object.ReferenceEquals(right, null))
				return false;
			return left.Id == right.Id;
		}
		
		public static bool operator !=(GridColumn left, GridColumn right)
		{
			if(Object.ReferenceEquals(left, right))
				return false;
			if(Object.ReferenceEquals(left, null)
				|| Object.ReferenceEquals(right, null))
				return true;
			return left.Id != right.Id;
		}

		#endregion

		public override string ToString()
		{
			// This may be null when no label element was read or it was empty.
			return LabelText;
		}

        public override bool Equals(object obj)
        {
            return obj is GridColumn && ((GridColumn)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            // The hash follows Id, so ColumnId must stay unchanged while the column is in a hashed
            // collection.
            return Id.GetHashCode();
        }

		#region Properties
		public int SortOrder { get{return OrderValue;} set{OrderValue = value;}}
		public int MinWidth { get{return MinimumWidth;} set{MinimumWidth = value;}}
		public int FillRatio { get{return FillRatioValue;}}
		public string Label{
			get{
				return LabelText;
			}
		}
		public string SampleTextValue{
			get{
				return SampleText;
			}
		}
		
		public string ColumnType{
			get{
				return ColumnTypeName;
			}
		}
		
		public Grid Grid{
			get {
				// Guid.Empty gives null. Any other id is looked up in the store on every access.
				return (GridId != Guid.Empty ? cache.FetchGrid(GridId) : null);
			}
		}
		
		public IRowCollection ColumnDefinition{
			get{
				// The path is built on first read and reused after that. Grid must resolve here,
				// because its GridEntity is the root the expression is parsed against.
				if(columnSettings == null) {
					Entity gridEntity = Grid.GridEntity;
					// Interlocked.Exchange stores the new path atomically.
					System.Threading.Interlocked.Exchange(
						ref columnSettings,
						new AttributePath(
							gridEntity,
							ColumnExpression,
							new string[0]
					));
				}

				return columnSettings;
			}
		}
		/// <summary>
		/// 根据指定参数创建GridColumn实例
		/// </summary>
		public static GridColumn Create(Guid id, string typeName, MetadataStore cache){
			// Sets only the id and store; the other fields come from a later ReadXml.
			return new GridColumn(id, cache);
		}
		public void ApplyTo(QueryPlan plan)
		{
			// Makes sure the plan's context has nodes for the whole path, then links the path's
			// final attribute to the returned node.
			QueryNode node = plan.Context.EnsurePath(this.ColumnDefinition);
			node.AddLink(this.ColumnDefinition.Last);
			
			// When the final attribute is a branch or row selector, a child node is also added
			// with option value 256. Other attribute kinds get only the link.
			if(this.ColumnDefinition.Last is BranchSelector)
			{
				BranchSelector branch = this.ColumnDefinition.Last as BranchSelector;
				node.EnsureChildWithOptions(branch, 256);
			}
			else if(this.ColumnDefinition.Last is RowSelector)
			{
				RowSelector rows = this.ColumnDefinition.Last as RowSelector;
				node.EnsureChildWithOptions(rows, 256);
			}
		}
		#endregion	
	}
}
