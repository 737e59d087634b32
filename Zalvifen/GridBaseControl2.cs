/*
 * A DataGridView bound to a Grid model, where each row carries a GridCell in its Tag. The
 * constructor applies fixed display settings, stores the model and then calls the OnInitialize
 * hook, so overrides of the hook can use Model. LoadRows appends a row for each DomainObject that
 * IndexOf does not report as present, tags it with the GridCell from CreateRow and notifies
 * OnRowAdded; SelectedItems reads those tags back. SetCellValue converts a value to suit its
 * column's type, and AttachTo docks the grid into a parent.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections;

namespace Zalvifen
{
	//
	// Summary:
	//     Represents a base model for DataGridView controls in Windows Forms.
	public class GridBaseControl2: System.Windows.Forms.DataGridView 
	{

		public const int DefaultRowIndex = 0;
		/// <summary>
		/// Disposed together with the grid when Dispose runs with disposing set.
		/// </summary>
		public System.ComponentModel.Container Components = null;

		public Grid Model = null;
		#region Constructors
		public GridBaseControl2(Grid grid)
		{
			InitializeGrid();
			Model = grid;
			OnInitialize();
		}
		#endregion

		#region Properties
		public System.Collections.IList SelectedItems
		{
			get
			{
				if ( SelectedRows.Count > 0 )
				{
					GridCell[] items = new GridCell[ SelectedRows.Count];
					for( int i = 0 ; i<SelectedRows.Count ; i++ )
					{
						// Uses "as", so a row whose Tag is not a GridCell gives a null entry.
						items[i] = SelectedRows[i].Tag as GridCell;
					}
					return items ;
				}
				else
				{
					// With no selection the result is an empty array, not null.
					System.Collections.IList empty= new GridCell[0] ;
					return empty;
				} 
			}
		}

		//
		// Summary:
		//     Gets or sets the font to use when the System.Windows.Forms.DataGridViewCell
		//     Value is displayed as text.
		//
		// Returns:
		//     A System.Drawing.Font to use for the System.Windows.Forms.DataGridViewCell.Value
		//     content of a cell.
		/// <summary>获取或者设置 字体 </summary>
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// Column headers follow the grid font in bold.
				ColumnHeadersDefaultCellStyle.Font =new System.Drawing.Font(value , FontStyle.Bold) ;
				base.Font = value;
			}
		}
		#endregion


		#region Methods
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
                if(Components != null)
				{
                    Components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code from designer

		#region Component Designer generated code
        public void InitializeGrid()
		{
			this.DoubleBuffered = true ;
			this.Name = "GridBaseControl";
			this.AutoSizeColumnsMode =  System.Windows.Forms.DataGridViewAutoSizeColumnsMode.None ;
			this.AutoSizeRowsMode =  System.Windows.Forms.DataGridViewAutoSizeRowsMode.None ;
			this.SelectionMode =   System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect ;

			this.BorderStyle =  System.Windows.Forms.BorderStyle.None ;
			this.BackgroundColor = System.Drawing.Color.White ;
        }
		#endregion

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
        
            base.OnMouseDown(e);
            DataGridView.HitTestInfo hti = this.HitTest(e.X, e.Y);


            // Double buffering is off while a column header is pressed; OnMouseUp turns it back on
            // after any release.
            if (hti.Type == DataGridViewHitTestType.ColumnHeader)
                this.DoubleBuffered = false;
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (this.DoubleBuffered == false)
                this.DoubleBuffered = true;
        }

		#endregion    

		#region Add new interface for bosslist
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid DataModel
        {
            get { return Model; }
        }
		public virtual GridCell CreateRow( DomainObject item )
		{
            // Overrides can supply their own GridCell type for each item.
            return new GridCell( Model, item);

		}
		virtual public void OnInitialize()
		{
		}

        /// <summary>
        /// 增加父控件
        /// </summary>
        public void AttachTo(Control parent, string name, int tabIndex)
        {
            // Layout is suspended so that docking, naming and adding take effect in one layout
            // pass.
            parent.SuspendLayout();

            this.Dock = DockStyle.Fill;
            this.Name = name;
            this.TabIndex = tabIndex;

            parent.Controls.Add(this);
            parent.ResumeLayout();
        }

        public virtual QueryPlan CreateQuery()
        {
            return Model.BuildQuery();
        }
        
        /// <summary>
        /// The base version reports every item as absent, so LoadRows adds all of them; an override
        /// that returns an index of zero or more makes LoadRows skip that item.
        /// </summary>
        virtual public int IndexOf( EntityKey tag )
        {
            return -1;
        }
        public virtual void LoadRows(WorkingCollectionBase items)
        {
            foreach (DomainObject d in items)
            {            
                if ( IndexOf( DomainObject.GetId(d)) < 0 )
                {
                    Rows.Add();                        
                    GridCell itemListRow = CreateRow(d);
                    // The row just added is taken to be the last one, and its index is passed on
                    // to OnRowAdded.
                    int nrow = Rows.Count-1;
                    Rows[nrow].Tag = itemListRow;

                    OnRowAdded( d , nrow );
                }
            }
        }

        public void SetCellValue(int rowIndex, int columnIndex, Object value)
        {
            // Null clears the cell; calendar columns get a local-time DateTime, integer columns an
            // Int32, and all other columns a string that defaults to empty.
            if (value == null)
                Rows[rowIndex].Cells[columnIndex].Value = null;
            else if (Columns[columnIndex] is CalendarColumn)
                Rows[rowIndex].Cells[columnIndex].Value = DataTypeUtil.ToDateTime(value).ToLocalTime();
            else if (Columns[columnIndex] is IntegerColumn)
                Rows[rowIndex].Cells[columnIndex].Value = DataTypeUtil.ToInt32(value);
            else
                Rows[rowIndex].Cells[columnIndex].Value = DataTypeUtil.ToStringOrDefault(value, string.Empty);
        }
		public virtual void OnRowAdded( DomainObject item  , int rowIndex  )
		{
		}
        public void AddItemRow(GridCell row)
        {
            Rows.Add(row);
        }   
		#endregion
        #endregion
	}
}
