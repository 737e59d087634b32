using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// An MaskedTextBox control used for cell editing in int values mode.
	/// </summary>
	class NumericEditingControl : MaskedTextBox, System.Windows.Forms.IDataGridViewEditingControl
	{
		/// <summary>
		/// An owning data grid view object
		/// </summary>
		public DataGridView ParentGrid;
		/// <summary>
		/// A editing cell row index in the data grid view
		/// </summary>
		public int RowIndex; 
		/// <summary>
		/// Whether the value of the editing control has changed
		/// </summary>
		public bool ValueChanged = false;

		public NumericEditingControl() 
		{			
			// A leading '#' allows a sign or digit, and the 20 '9's allow optional digits. An int
			// still overflows in NumericValue's setter, which casts to int.
			Mask = "#99999999999999999999"; 
			// A space prompt makes unfilled positions show as blanks rather than underscores.
			PromptChar = ' ';
		}

		/// <summary>
		/// Gets/sets the value associated with the control.
		/// </summary>
		public object NumericValue
		{
			get
			{
				// Returns the raw Text, which may contain blanks, so the result is not parsed into
				// a number.
				return Text;
				
			}
			set
			{
				// The value must be a boxed int; any other type makes this cast throw.
				Text = ((int)value).ToString("D");
			}
		}

		object IDataGridViewEditingControl.EditingControlFormattedValue
		{
			get
			{
				return NumericValue;
			}
			set
			{
				NumericValue = value;
			}
		}

		/// <summary>
		/// Determines the formatting to be applied to the cell value
		/// </summary>
		/// <param name="context">One of the DataGridViewDataErrorContexts</param>
		/// <returns>Formatted cell value</returns>
		public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
		{
			return NumericValue;
		}

		/// <summary>
		/// Changes the control's user interface (UI) to be consistent with the specified cell style.
		/// </summary>
		/// <param name="cellStyle">The data grid view cell style to be used for the editing control.</param>
		public void ApplyCellStyleToEditingControl(DataGridViewCellStyle cellStyle)
		{
			this.Font = cellStyle.Font;
			this.ForeColor = cellStyle.ForeColor;
			this.BackColor = cellStyle.BackColor;
		}
	
		/// <summary>
		/// Gets/sets a cell row index within the parent DataGridView control.
		/// </summary>
		public int EditingControlRowIndex 
		{
			get 
			{
				return RowIndex;
			}
			set 
			{ 
				RowIndex = value; 
			}
		}

		/// <summary>
		/// Determines whether the specified key is a regular input key
		/// </summary>
		/// <param name="keyData">One of the Keys values</param>
		/// <param name="dataGridViewWantsInputKey">true if the current cell in the hosting DataGridView is in edit mode; otherwise, false.</param>
		/// <returns>true if the specified key is a regular input key that the editing control should process; otherwise, false. </returns>
		public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
		{
			// Only paging, Home/End and arrow keys stay in the control. Every other key, Enter and
			// Tab included, is left to the grid.
			switch( keyData & Keys.KeyCode )
			{
			case Keys.Prior:
			case Keys.Next:
			case Keys.End:
			case Keys.Home:
			case Keys.Left:
			case Keys.Up:
			case Keys.Right:
			case Keys.Down:
				return true;
			default:
				return false;
			}//switch
		}

		/// <summary>
		/// Prepares the control for editing
		/// </summary>
		public void PrepareEditingControlForEdit( bool selectAll)
		{
			//nothing to do all is already set.
		}

		/// <summary>
		/// Gets whether the control must be repositioned when its value changes.
		/// </summary>
		public bool RepositionEditingControlOnValueChange 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Gets/sets the owning data grid view.
		/// </summary>
		public DataGridView EditingControlDataGridView 
		{
			get 
			{
				return ParentGrid;
			}
			set 
			{
				ParentGrid = value;
			}
		}

		/// <summary>
		/// Gets/sets whether the value of the editing control has changed.
		/// </summary>
		public bool EditingControlValueChanged 
		{
			get 
			{
				return ValueChanged;
			}
			set 
			{
				ValueChanged = value;
			}
		}

		/// <summary>
		/// Represents the cursor shown when the mouse pointer is over the edit control.
		/// </summary>
		public new Cursor DefaultCursor 
		{
			get 
			{
				return Cursor;
			}
		}

		Cursor IDataGridViewEditingControl.EditingPanelCursor
		{
			get
			{
				return DefaultCursor;
			}
		}

		/// <summary>
		/// Any key press marks the cell dirty before the mask processes it, so the grid commits the
		/// edit even if the text does not change.
		/// </summary>
		protected override void OnKeyDown( KeyEventArgs e )
		{
			ValueChanged = true;
			// This requires EditingControlDataGridView to be set first; the grid assigns it when
			// it hosts the control.
			EditingControlDataGridView.NotifyCurrentCellDirty( true );
			base.OnKeyDown (e);
		}

	}
}
