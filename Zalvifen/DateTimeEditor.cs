/*
 * Editor control that moves a date-time value between a DomainObject and itself along the
 * attribute path of its EditorFactory.
 */
namespace Zalvifen
{
	public class DateTimeEditor : DateTimeControl, IPanelHost, IExtendedPanelHost
	{
		public FormControl Form;
		public EditorFactory DateTimeCell;
		public DateTimeEditor(FormControl cform, EditorFactory datetimeCell)
		{
			Form = cform;
			DateTimeCell = datetimeCell;
		}

		/// <summary>
		/// Despite its name this loads the item's value into the control, clears Modified and
		/// disables editing when the attribute is read-only.
		/// </summary>
		public void Detach(DomainObject item)
		{
			DateTimeValue value = new DateTimeValue(item.ReadPath(DateTimeCell.AttributePath));
			this.DateValue = value;
			this.Modified = false;
			AttributeDef attribute = item.Schema.Attributes[DateTimeCell.AttributePath.Title];
			this.Enabled = !attribute.IsReadOnly;
		}
		public void Attach(DomainObject item)
		{
			// Writes back only edited values, and a null DateValue writes null to the item.
			if (Modified)
			{
				IDataHolder holder = this.DateValue;
				item.WritePath(DateTimeCell.AttributePath, holder == null ? null : holder.Data);
				Modified = false;
			}			
		}
	}
}
