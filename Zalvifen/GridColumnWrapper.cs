/*
 * Pairs a grid column's stored settings object with its on-screen header, so edits to the label
 * and width reach both. The constructor finds the settings by looking up the gridcolumn entity in
 * the grid business object's session, using the header column's id as the key.
 */
namespace Zalvifen
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    public class GridColumnWrapper
    {
        public ModelWorkspace gridRow;
        public GridWrapper grid;
        public TypedBusinessObject column;
        public BoundColumnHeader header;

        public GridColumnWrapper(GridWrapper oGrid, BoundColumnHeader cGridHeader)
        {
            grid = oGrid;
            gridRow = oGrid.BusinessObject.Session;
            header = cGridHeader;
            column = TypedBusinessObject.FromBusinessObject(gridRow[new EntityKey(gridRow.Model.Entities["gridcolumn"], cGridHeader.Column.Id)]);
        }

        public string EntityName
        {
            get
            {
                MetadataStore cache = column.Wrapped.Schema.Cache;
                Entity entity = column.Grid.Entity;
                // Resolves the column expression against the grid's entity and returns the name of
                // the resulting path's Last2 element.
                return new AttributePath(entity, column.ColumnExpression, new string[0]).Last2.Name;
            }
        }

        public String HeaderText
        {
            get { return column.Label; }
            set {
                // The stored label is written first, then the visible header text. Width below
                // follows the same order.
                column.Label = value;
                header.Text = value;
            }
        }

        public int Width
        {
            get { return column.MinWidth; }
            set {
                column.MinWidth = value;
                header.Width = value;
            }
        }
    }
}
