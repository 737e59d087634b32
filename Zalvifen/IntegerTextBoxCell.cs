/*
 * Grid text cell for int values that edits through NumericEditingControl, formats with the "D"
 * integer format and starts new rows at 0.
 */
namespace Zalvifen
{
	using System;
	using System.Windows.Forms;

	public class IntegerTextBoxCell : DataGridViewTextBoxCell
	{

		public IntegerTextBoxCell()
		{
			Style.Format = "D";
		}


		public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
		{
			base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

			NumericEditingControl dtgv = DataGridView.EditingControl as NumericEditingControl;

			// A null value shows as 0 in the editor; any other value must be a boxed int for the
			// cast.
			int number = (Value == null) ? 0 : (int)Value;

			dtgv.Text = number.ToString("D");
		}

		public override Type EditType
		{
			get
			{
				return typeof(NumericEditingControl);
			}
		}

		public override Type ValueType
		{
			get
			{
				return typeof(int);
			}
		}

		public override object DefaultNewRowValue
		{
			get
			{
				return 0;
			}
		}
	}
}
