namespace Zalvifen
{
	/// <summary>
	/// Pick-list editor used inside a grid cell; it reads and writes the value at the cell's path
	/// on a record.
	/// </summary>
	public class PicklistCellEditor : PicklistDesignControl, IPanelHost, IExtendedPanelHost
	{
		public FormDesignControl Form;						// Template.
		public FieldControlFactory Cell;			// Cell description.

		public PicklistCellEditor(FormDesignControl cform, FieldControlFactory picklistCell) {
			Form = cform;
			Cell = picklistCell;
			Source = picklistCell.Field;
		}

		///
		/// Retrieve data when a record is shown.
		///
		public void Detach(DomainObject record) {
			// Loads the current value and clears the dirty flag, so merely showing a record never
			// counts as an edit.
			EnumValue group = new EnumValue(Source, record.ReadPath(Cell.AttributePath));
			SelectedValue = group;
			IsDirty = false;
		}

		///
		/// Save data when a record is saved.
		///
		public void Attach(DomainObject record) {
            // Writes back only when the user changed the selection, leaving untouched records
            // unchanged.
            if (IsDirty)
            {
                IDataHolder control = SelectedValue;
                record.WritePath(Cell.AttributePath, control.Data);
            }
		}
	}
}
