using System.Web;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for GridRowView.
	/// </summary>
	public class GridRowView : LookupBinding
	{
		/// <summary>
		/// Adds nothing to its base; it only gives the binding its own type.
		/// </summary>
		public GridRowView(Grid grid, DomainObject wo) : base(grid, wo)
		{
		}
	}
}
