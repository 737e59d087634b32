/*
 * Hosts a DateTimePicker as a DataGridView cell editor. Values go in and out as strings in one
 * fixed custom format, and each value change marks the control dirty and tells the owning grid.
 * The public fields DataGrid, RowIndex and Dirty back the interface members through the public
 * wrapper properties.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen {
	internal class DateTimeEditingControl : DateTimePicker, IDataGridViewEditingControl {
		public DateTimeEditingControl() {
			this.Format = DateTimePickerFormat.Custom;
			this.CustomFormat = "yyyy'-'MM'-'dd hh:mm tt";
		}

		/// <summary>
		/// The getter uses the same pattern as CustomFormat. The setter ignores non-string values,
		/// and a string that DateTime.Parse cannot read throws FormatException.
		/// </summary>
		public object FormattedValue {
			get { return this.Value.ToString("yyyy'-'MM'-'dd hh:mm tt"); }
			set {
				string s = value as string;
				if(s != null) {
					this.Value = DateTime.Parse(s);
				}
			}
		}
		#region IDataGridViewEditingControl Members
		object IDataGridViewEditingControl.EditingControlFormattedValue {
			get { return this.FormattedValue; }
			set { this.FormattedValue = value; }
		}

		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) {
			return this.FormattedValue;
		}

		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle) {
			this.Font = dataGridViewCellStyle.Font;
			this.CalendarForeColor = dataGridViewCellStyle.ForeColor;
			this.CalendarMonthBackground = dataGridViewCellStyle.BackColor;
		}

		public int EditingRowIndex { get { return RowIndex; } set { RowIndex = value; } }

		int IDataGridViewEditingControl.EditingControlRowIndex { get { return EditingRowIndex; } set { EditingRowIndex = value; } }

		/// <summary>
		/// Masking with Keys.KeyCode drops modifiers, so Shift+Left also stays with the picker;
		/// every other key returns false and goes to the grid.
		/// </summary>
		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) {
			// Let the DateTimePicker handle the keys listed.
			switch(keyData & Keys.KeyCode) {
			case Keys.PageUp:
			case Keys.PageDown:
			case Keys.End:
			case Keys.Home:
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
				return true;
			default:
				return false;
			}
		}

		public void PrepareEditingControlForEdit(bool selectAll) {}

		public bool RepositionOnScroll  { get { return false; } }

		/// <summary>
		/// The grid is not asked to move the editor when its value changes.
		/// </summary>
		bool IDataGridViewEditingControl.RepositionEditingControlOnValueChange { get { return RepositionOnScroll; } }

		public DataGridView GridOwner { get { return DataGrid; } set { DataGrid = value; } }

		DataGridView IDataGridViewEditingControl.EditingControlDataGridView { get { return GridOwner; } set { GridOwner = value; } }

		public bool EditingControlDirty { get { return Dirty; } set { Dirty = value; }}

		bool IDataGridViewEditingControl.EditingControlValueChanged { get { return EditingControlDirty; } set { EditingControlDirty = value; } }

		public Cursor EditingCursor { get { return this.Cursor; } }

		Cursor IDataGridViewEditingControl.EditingPanelCursor { get { return EditingCursor; } }
		#endregion

		/// <summary>
		/// GridOwner is dereferenced without a check, so the grid must be assigned before any value
		/// change reaches this override.
		/// </summary>
		protected override void OnValueChanged(EventArgs eventargs) {

			// Notify the DataGridView that the contents of the cell have changed.
			Dirty = true;
			this.GridOwner.NotifyCurrentCellDirty(true);
			base.OnValueChanged(eventargs);
		}
		public DataGridView DataGrid;
		public int RowIndex;

		public bool Dirty = false;
	}
}
