using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Column header bound to a grid column.
	/// </summary>
	public class BoundColumnHeader : ColumnHeader
	{
		#region Member Fields
		public GridColumn BoundColumn = null;
		#endregion

		#region Ctor
		public BoundColumnHeader(GridColumn column)
		{
			BoundColumn = column;
		}
		#endregion

		#region Properties
		public GridColumn Column 
		{
			get 
			{
				return BoundColumn;
			}
		}
		#endregion
	}
}
