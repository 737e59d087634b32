using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Summary description for CalendarColumn.
	/// </summary>
	public class CalendarColumn : DataGridViewColumn
	{
        /// <summary>
        /// The quoted dashes are literal, and hh with tt gives a 12-hour clock, e.g. "2024-03-05
        /// 02:30 PM".
        /// </summary>
        public const string DateFormat = "yyyy'-'MM'-'dd hh:mm tt";

		public CalendarColumn() : base(new DateTimeCell())
		{
			this.SortMode = DataGridViewColumnSortMode.Automatic;
		}

		public override DataGridViewCell CellTemplate
		{
		   get
           {
                return base.CellTemplate;
           }
		   set 
		   {
		       // Ensure that the cell used for the template is a CalendarCell.
		       if (value != null && !value.GetType().IsAssignableFrom(typeof(DateTimeCell)))
		       {
		           throw new System.InvalidCastException("Must be a CalendarCell");
		       }
		       base.CellTemplate = value;

		   }
		}
    }
}
