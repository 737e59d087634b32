namespace Zalvifen {
    /// <summary>
    /// Binds a date-time design editor to a member of a domain object chosen through the cell
    /// factory's DefaultStyle.
    /// </summary>
    public class DateTimeCellBinding : DateTimeControl
        , IPanelHost 
        , IExtendedPanelHost{
        public FormDesignControl        Form;
        public EditorFactory DateTimeCell;

		
        #region Essential Methods
        public DateTimeCellBinding(FormDesignControl cform, EditorFactory datetimeCell) {
			this.Form         = cform;
			this.DateTimeCell = datetimeCell;
        }
        #endregion
        #region Calculation
        /// <summary>
        /// Loads the member into the editor and clears the modified flag, so Attach writes nothing
        /// back until the value is changed again.
        /// </summary>
        public void Detach(DomainObject dr) {
            this.DateValue = new DateTimeValue(dr.ReadMember(this.DateTimeCell.DefaultStyle));
            Modified                  = false;
        }
        /// <summary>
        /// Writes back only after a change; otherwise the object is left as it is.
        /// </summary>
        public void Attach(DomainObject dr) {
            if (Modified) {
                IDataHolder y = DateValue;

                dr.WriteMember(this.DateTimeCell.DefaultStyle,y == null ? null : y.Data);
            }
        }
        #endregion
    }
}
