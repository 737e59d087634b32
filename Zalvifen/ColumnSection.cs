/*
 * Edits where one form section sits in its tab's grid: each section has a Row, a Column of 0 or 1,
 * and spans one or two Columns. BindSection finds the FormSection matching the report section's
 * tab and Id and caches its label and width, and the setters write back to it and raise a state
 * change. Moves, widening and removals rewrite the Row values of sibling sections, and removals,
 * Validate and Refresh end with RenumberRows to close rows left empty in both columns.
 */
namespace Zalvifen {
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class ColumnSection : FormModuleBase
	{
		public string Caption ;
		public bool ShowCaption ;
		public int Columns ;
		public FormSection Data = null ;
		public ColumnSection( ReportSection sectData , FormModel form) : base( form )
		{ 
			BindSection(sectData) ;
		}

		public FormSection GetData(){
			return Data ;
		}

		/// <summary>
		/// Flags: 8 for column 0 or 4 otherwise, unless the mode is "twocolumn"; 1 below the first
		/// row; 2 when any section lies in a later row. A "rightcolumn" section at column 1, row 0,
		/// with sections down to row 2 gives 4 | 2 = 6.
		/// </summary>
		public override int GetPriority ()
		{
			int flags = 0 ;
			int rowCount ;
			if (Data.ColumnMode != "twocolumn" )
				flags = Data.Column == 0 ? flags | 8 : flags | 4 ;

			if ( Data.Row > 0) flags |= 1 ;

			rowCount = -1 ;
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row + 1 > rowCount ) rowCount = section.Row + 1 ;
			}
			if ( Data.Row + 1 < rowCount ) flags |= 2 ;

			return flags ;
		}

		
		/// <summary>
		/// Only the tab with the matching Id is searched, and the outer break ends the search there
		/// whether or not the section Id was found.
		/// </summary>
		public void BindSection ( ReportSection reportSection ) {
			Data = null ;
			foreach ( FormTab tab in Form.Tabs )
			{
				if ( tab.Id == reportSection.Tab.Id)
				{
					foreach ( FormSection section in tab.Sections )
					{
						if ( section.Id == reportSection.Id )
						{
							Data = section ;
							break ;
						}
					}
					break ;
				}
			}
			Caption = Data.Label ;
			ShowCaption = Data.ShowLabel ;
			Columns = (int)Data.Columns ; 
		}


		
		
		[Description("The label of the section" ) ]
		[Category("Appearance")]
		public string Label
		{
			get{ return Caption ; }
			set{
				Caption = value ;
				Data.Label = Caption ;
				if ( ShowLabel )
					RaiseStateChanged() ;
			}
		}

		[Category("Appearance")]
		[Description("Show a section label if true" ) ]
		public bool ShowLabel
		{
			get{ return ShowCaption ; }
			set{ 
				ShowCaption = value ;
				Data.ShowLabel = ShowCaption ;
				RaiseStateChanged() ;
			}
		}

		[Description("Define the number of columns this sect will span. Valid value is one or two" ) ]
		[Category("Appearance")]
		public int ColumnCount{
			get{
				return Columns ;
			}
			set
			{
				// Clamps to 1..2, so 5 becomes 2 and 0 becomes 1; an unchanged count raises no
				// event.
				int count = value ;
				count = count > 2 ? 2 : count ;
				count = count < 1 ? 1 : count ;

				if ( count != Columns )
				{
					if ( count > Columns )
						ExpandToTwoColumns() ; // incease the col span, we need to insert an row
					else 
						ResetToSingleColumn() ;
					Columns = count ;
					RaiseStateChanged() ;
				}
			}
		}


		public void AddColumn( CellWrapper cell )
		{
			// Uses the largest Row + RowSpan among the other cells, so cells at row 0 spanning 1
			// and row 2 spanning 2 put this one at row 4.
			int row = 0 ;
			foreach ( CellWrapper other in Data.Cells )
			{
				if ( other.Id != cell.Id )
				{
					row = row < other.Row + other.RowSpan ? other.Row + other.RowSpan : row ;
				}
			}
			cell.Row = row ;
			cell.Column = 0 ;
			cell.RowSpan = 1 ;
			cell.ColSpan = 1 ;
			Data.Cells.Add( cell );
			RaiseStateChanged() ;
		}

		public void RemoveColumn( CellWrapper cell ) // remove a row cells at all column
		{

			Data.Underlying.Session.Refresh( CellWrapper.ToObjectItem( cell ) ) ;

			RenumberRows();
			RaiseStateChanged() ;
		}

		public void AddSection ( FormSection section ) {
			section.Column = 0 ;
			section.Row = Data.Row + 1 ;
			section.RowSpan = 1 ;
			section.ColumnMode = "twocolumn" ;
			Data.Tab.Sections.Add( section ) ;

			RaiseStateChanged();
		}


		public void RemoveSection ( FormSection section ) // remove a row from current view
		{
			Data.Underlying.Session.Refresh( FormSection.ToHandle( section ) ) ;
			RenumberRows();
			RaiseStateChanged();
		}

		
		/// <summary>
		/// Puts this section in the right column and the first other section on its row in the
		/// left; Load mirrors it.
		/// </summary>
		public override void Unload (){
			FormSection neighbour = null ;
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row == Data.Row && section.Id != Data.Id )
				{
					neighbour = section ;
					break ;
				}
			}
			if ( neighbour != null )
			{
				neighbour.Column = 0 ;
				neighbour.ColumnMode = "leftcolumn" ;
			}
			Data.Column = 1 ;
			Data.ColumnMode = "rightcolumn" ;
			RaiseStateChanged() ;
		}

		public override void Load ()
		{
			FormSection neighbour = null ;
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row == Data.Row && section.Id != Data.Id )
				{
					neighbour = section ;
					break ;
				}
			}
			if ( neighbour != null )
			{
				neighbour.Column = 1 ;
				neighbour.ColumnMode = "rightcolumn" ;
			}
			Data.Column = 0 ;
			Data.ColumnMode = "leftcolumn" ;
			RaiseStateChanged() ;
		}

		public override void Validate ()
		{
			MoveRowUp() ;
			RenumberRows() ;
			RaiseStateChanged() ;
		}

		public override void Refresh ()
		{
			MoveRowDown() ;
			RenumberRows() ;
			RaiseStateChanged() ;
		}

		public void MoveRowUp()
		{
			// Sections are tested as one-row rectangles from Column across Columns, ignoring
			// RowSpan, against the row directly above.
			Rectangle target = new Rectangle( Data.Column , Data.Row - 1 , (int)Data.Columns , 1 ) ;
			FormTab tab = Data.Tab ;
			ArrayList hits = new ArrayList() ;
			foreach ( FormSection section in tab.Sections )
			{
				Rectangle bounds = new Rectangle( section.Column , section.Row , (int)section.Columns , 1 ) ;
				if ( target.IntersectsWith( bounds ) )
					hits.Add( section ) ;
			}

			if ( hits.Count > 0 )
			{
				FormSection first = hits[ 0 ] as FormSection ;
				if ( hits.Count == 1 && first.Columns == Data.Columns )
				{
					first.Row += 1 ;
					Data.Row -= 1 ;
				}
				else
				{
					// One wider hit is pushed below: a two-column section at row 2 over this one
					// at row 3 ends at row 3 with this at 2, and later rows move down one.
					if ( hits.Count == 1 && first.Columns > Data.Columns )
					{
						Data.Row -= 1 ;
						int row = (int)first.Row ;
						foreach ( FormSection section in Data.Tab.Sections )
						{
							if ( section.Row >= row && section.Id != Data.Id )
							{
								section.Row +=1  ;
							}
						}
					}
					else
					{
						// Several hits, or a narrower one, jump past this section: for a
						// two-column section at row 3 below two single ones at row 2, the hits go
						// to row 4, then RenumberRows closes row 2.
						int shift = 1 ;
						int row = (int)Data.Row ;
						foreach ( FormSection section in Data.Tab.Sections )
						{
							if ( section.Row > row )
								section.Row += shift ;
						}
						foreach( FormSection section in hits )
						{
							section.Row += Data.RowSpan + shift ;
						}
					}
				}
			}
			else
				Data.Row -= 1 ;
		}

		public void MoveRowDown()
		{
			Rectangle target = new Rectangle( Data.Column , Data.Row + 1 , (int)Data.Columns , 1 ) ;
			FormTab tab = Data.Tab ;
			ArrayList hits = new ArrayList() ;
			foreach ( FormSection section in tab.Sections )
			{
				Rectangle bounds = new Rectangle( section.Column , section.Row , (int)section.Columns , 1 ) ;
				if ( target.IntersectsWith( bounds ) )
					hits.Add( section ) ;
			}

			if ( hits.Count > 0 )
			{
				FormSection first = hits[ 0 ] as FormSection ;
				if ( hits.Count == 1 && first.Columns == Data.Columns )
				{
					first.Row -= 1 ;
					Data.Row += 1 ;
				}
				else
				{
					// One wider hit below is jumped: rows after it move down one and this section
					// moves two, e.g. from row 1 past a two-column section at row 2 to row 3.
					if ( hits.Count == 1 && first.Columns > Data.Columns )
					{
						int row = (int)first.Row ;
						foreach ( FormSection section in Data.Tab.Sections )
						{
							if ( section.Row > row )
							{
								section.Row +=1  ;
							}
						}
						Data.Row += 2 ;
					}
					else
					{
						// Otherwise all sections from this row down move one, then the hits move
						// back two, so a two-column section at row 1 over hits at row 2 ends at
						// row 2 with the hits at row 1.
						int shift = 1 ;
						int row = (int)Data.Row ;
						foreach ( FormSection section in Data.Tab.Sections )
						{
							if ( section.Row >= row )
								section.Row += shift ;
						}
						foreach( FormSection section in hits )
						{
							section.Row -= ( 1 + shift ) ;
						}
					}
				}
			}
			else
				Data.Row += 1 ;
		}

		
		public void ExpandToTwoColumns()
		{

			//check if there's any object in current view

			FormSection neighbour = null ;
			// A neighbour on this row is moved to a new row below: with this and a neighbour at
			// row 1, row 2 becomes row 3 and the neighbour takes row 2.
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row == Data.Row && section.Id != Data.Id )
				{
					neighbour = section ;
					break ;
				}
			}

			if ( neighbour != null )
			{
				foreach ( FormSection section in Data.Tab.Sections )
				{
					if ( section.Row > Data.Row )
					{
						section.Row +=1  ;
					}
				}
				neighbour.Row += 1 ;

				Data.Columns = 2 ;
			}
			else
				Data.Columns = 2 ;

			
		}

		
		public void ResetToSingleColumn()
		{
			Data.Column = 0 ;
			Data.Columns = 1 ;
			Data.ColumnMode = "leftcolumn" ;
		}

		

		public void RenumberRows()
		{
			// lastRow ends as the highest Row, at least 0. Scanning from the bottom means each
			// shift only moves rows already checked, so sections at rows 0 and 2 end at rows 0 and
			// 1.
			int lastRow = 0 ;
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row + 1 > lastRow )
					lastRow = 1 + (int)section.Row - 1;
			}

			for ( int row = lastRow ; row >= 0 ; row -- ) 
			{
				if ( IsCellFree(row , 0) && IsCellFree(row, 1))
				{
					ShiftRowsUp( row ) ;
				}
			}
		}

		public void ShiftRowsUp( int row )
		{
			foreach ( FormSection section in Data.Tab.Sections )
			{
				if ( section.Row > row )
				{
					section.Row -= 1 ;
				}
			}
		}

		public bool IsCellFree( int row , int column )
		{
			FormTab tab = Data.Tab ;
			foreach( FormSection section in tab.Sections)
			{
				// A section covers only its own Row, ignoring RowSpan, and the columns from Column
				// to Column + Columns - 1.
				if ( row >= section.Row && row < section.Row + 1 && column >= section.Column && column < section.Column + section.Columns)
					return false ;
			} 
			return true ;
		}
	}
}
