/*
 * Binds a check-state control to one attribute path of a domain object. Detach loads the value at
 * that path and clears Dirty, while Attach writes CheckState back to the item only when Dirty is
 * set, then clears it.
 */
namespace Zalvifen
{
    public class BooleanCellControl : BooleanControl, IPanelHost,
		IExtendedPanelHost
    {
		public FormControl Form;

		public RadioButtonDefinition BooleanCell;
		
		/// <summary>
		/// Creates a new instance of BooleanCellControl.
		/// </summary>
		/// <param name="cform"></param>
		/// <param name="booleanCell"></param>
		public BooleanCellControl
		(FormControl cform, RadioButtonDefinition booleanCell)
        {
			Form = cform;
			BooleanCell = booleanCell;
		}

		public void Detach(DomainObject item)
		{
			BooleanValue value = new
				BooleanValue(item.ReadPath(BooleanCell.AttributePath));
			this.CheckState = value;
			this.Dirty = false;
		}
		
		public void Attach(DomainObject item)
		{
			// Skipping clean controls avoids writing unchanged values back to the item.
			if (this.Dirty == true)
			{
				IDataHolder holder = this.CheckState;

				item.WritePath(BooleanCell.AttributePath, holder.Data);
				this.Dirty = false;
			}
		}
	}
}
