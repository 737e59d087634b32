/*
 * A DataGridView column whose template cell is an IntegerTextBoxCell, with automatic sorting.
 */
using System;
 using System.Windows.Forms;

namespace Zalvifen {
	public class IntegerColumn : DataGridViewColumn {
		public IntegerColumn() {
			this.CellTemplate = new IntegerTextBoxCell();
			this.SortMode = DataGridViewColumnSortMode.Automatic;
		}

		public override DataGridViewCell CellTemplate {
			get {
				return base.CellTemplate;
			}
			set {
				// Ensure that the cell used for the template is an IntegerTextBoxCell.
				if (value != null) {
					if (!value.GetType().IsAssignableFrom(typeof(IntegerTextBoxCell)))
						throw new InvalidCastException("Must be a IntegerCell");
				}
				base.CellTemplate = value;

			}
		}
	}
}
