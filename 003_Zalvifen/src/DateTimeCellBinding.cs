namespace Zalvifen {
    /// <summary>
    /// Binds a date-time design editor to a member of a domain object chosen through the cell
    /// factory's DefaultStyle.
    /// </summary>
    public class DateTimeCellBinding : DateTimeDesignControl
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
        /// Loads the member into the editor and clears the validated flag, so Attach writes nothing
        /// back until validation happens again.
        /// </summary>
        public void Detach(DomainObject dr) {
            this.HostPanel = new DateTimeValue(dr.ReadMember(this.DateTimeCell.DefaultStyle));
            IsValidated               = false;
        }
        /// <summary>
        /// Writes back only after validation; otherwise the object is left as it is.
        /// </summary>
        public void Attach(DomainObject dr) {
            if (IsValidated) {
                IDataHolder y = HostPanel;

                dr.WriteMember(this.DateTimeCell.DefaultStyle,y.Data);
            }
        }
        #endregion
    }
}
