/*
 * Decides which attributes of a grid's entity may be offered when building a column filter, using
 * a query node rooted at the grid's entity and the columns the grid already shows.
 */
namespace Zalvifen
{
    internal class ColumnFilter : ITreeNode
    {
        public Grid Grid;
            
        public QueryNode Filter;

        public ColumnFilter(Grid grid)
        {
            Grid = grid;
            // The filter starts as a query node over the grid's entity, created with the flag
            // value 0x401.
            Filter = new QueryNode(grid.GridEntity, 0x401);
        }

        public Entity FilterTarget
        {
            get { return Filter.Entity; }
        }
        Entity ITreeNode.ParentNode { get { return FilterTarget; } }

        /// <summary>
        /// Rejects hidden attributes, predefined classified ones, classified ones whose data kind
        /// is "image" or "memo", and any attribute already shown as the last attribute of a grid
        /// column; only what is left goes to the filter node's own check.
        /// </summary>
        public bool HasChild(AttributeDef attribute)
        {
            if (attribute.Hidden) return false;
            if (attribute is ClassifiedAttribute)
            {
                var classified = (ClassifiedAttribute)attribute;
                if (classified.IsPredefined) return false;
                switch (classified.DataKind)
                {                    
                    case "image": return false;
                    case "memo": return false;                    
                }
            }
            foreach (GridColumn column in Grid.Columns)
            {
                if (AttributeDef.IsSameAs(column.ColumnDefinition.Last, attribute)) return false;
            }
            return Filter.HasChild(attribute);
        }
    }
}
