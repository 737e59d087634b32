using System;
using System.Windows.Forms;

namespace Zalvifen
{
	public class DateTimeCell : DataGridViewTextBoxCell
	{
		public DateTimeCell ()
		{
			// Uses a 12-hour clock with an AM/PM marker, for example 2024-03-05 01:30 PM.
			this.Style.Format = "yyyy'-'MM'-'dd hh:mm tt";
		}

		public override void InitializeEditingControl (int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl (rowIndex, initialFormattedValue, dataGridViewCellStyle);

			DateTimeEditingControl control = this.DataGridView.EditingControl as DateTimeEditingControl;

			// A null cell opens the editor at the current local time. Mono's base call swaps in its
			// own text box, which edits the formatted text; Windows' gives the EditType control.
			if (control != null)
				control.Value = this.Value == null ? DateTime.Now : (DateTime) this.Value;
		}

		public override Type EditType
		{
			get
			{
				return typeof (DateTimeEditingControl);
			}
		}

		public override Type ValueType
		{
			get
			{
				return typeof (DateTime);
			}
		}

		public override object DefaultNewRowValue
		{
			get
			{
				return DateTime.Now;
			}
		}
	}
}
