/*
 * Drives a list view used to edit a grid layout. The grid is parsed from the wrapper's XML code;
 * the user selects, resizes and reorders columns, and those changes are written back to the
 * backend gridcolumn records. One selected column index, -1 for none, is shared by the click,
 * reorder, resize and drawing handlers, which repaint the header outline and raise
 * SelectionChanged. Width and order changes also raise LayoutChanged. Column 0 is held fixed by
 * both handlers that edit the layout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Zalvifen
{
	public class ListViewColumnManager : GridBaseControl
	{
		public EventHandler selectionChangedHandler;
		public EventHandler layoutChangedHandler;
		public GridWrapper GridObject;
		/// <summary>
		/// Index into ItemListView.Columns of the highlighted column; -1 means none.
		/// </summary>
		public int selectedColumnIndex = -1;

		public ListViewColumnManager (GridWrapper gridObject) : base (CreateRoot (gridObject))
		{
			GridObject = gridObject;
		}

		//READOBSERVABLE PROPERTIES-----------------------------------------------//

		public event EventHandler SelectionChanged
		{
			// Synchronized accessors lock on this instance while a handler is combined into or
			// removed from the delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { selectionChangedHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { selectionChangedHandler -= value; }
		}

		public virtual void OnSelectionChanged ()
		{	
			if (selectionChangedHandler != null)
				selectionChangedHandler (this, EventArgs.Empty);
		}

		//-----------------------------------------------READOBSERVABLE PROPERTIES//

		//READOBSERVABLE PROPERTIES-----------------------------------------------//

		public event EventHandler LayoutChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { layoutChangedHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { layoutChangedHandler -= value; }
		}

		public virtual void OnLayoutChanged ()
		{	
			if (layoutChangedHandler != null)
				layoutChangedHandler (this, EventArgs.Empty);
		}

		//-----------------------------------------------READOBSERVABLE PROPERTIES//

		
		public static Grid CreateRoot (GridWrapper gridObject)
		{
			// Runs before the instance exists, because the base constructor needs the Grid, so it
			// parses into a fresh CacheClone rather than an existing store.
			MetadataStore cache = new CacheClone ();
			Grid result = cache.ReadGrid (XmlStringReader.ToXmlReader (new XmlStringReader (gridObject.Code)));
			return result;
		}
		
		/// <summary>
		/// After the base builds the view, turns on user column reordering and wires the resize,
		/// reorder, click, mouse and owner-draw handlers.
		/// </summary>
		public override void BuildListView ()
		{		
			base.BuildListView ();

			ItemListView.AllowColumnReorder = true;
			ItemListView.ColumnWidthChanged += this.OnColumnWidthChanged;
			ItemListView.ColumnReordered += this.OnColumnReordered;
			ItemListView.MouseDown += this.OnListViewMouseDown;
			
			ItemListView.DrawItem += this.OnDrawItem2;
			ItemListView.DrawSubItem += this.OnDrawSubItem2;
			ItemListView.DrawColumnHeader += this.OnDrawColumnHeader2;
			ItemListView.ColumnClick += this.OnColumnClick;
		}
		
		public void ClearSelection ()
		{
			MetadataStore cache = Grid.Cache; 
			Grid grid_rs = cache.ReadGrid (XmlStringReader.ToXmlReader (new XmlStringReader (GridObject.Code)));
			
			// Re-reading the same XML through the grid's own cache is expected to return the very
			// Grid this control already shows.
			DebugAssert.AssertTrue (object.ReferenceEquals (grid_rs, Grid));
			
			this.selectedColumnIndex = -1;
			
			this.BuildColumns ();
		}
	
		public void SelectColumn (Guid grid_id)
		{
			MetadataStore cache = Grid.Cache;
			GridColumn entity = cache.FindGridColumn (grid_id);
			
			// An id not found in the cache leaves the selection unchanged and raises nothing.
			if (entity == null) 
				return;
			
			BoundColumnHeader gridColumn = ColumnMap [entity] as BoundColumnHeader;
			
			selectedColumnIndex = gridColumn.Index;
			
			OnSelectionChanged ();
			
			ItemListView.Invalidate (true);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BoundColumnHeader SelectedColumn
		{
			get
			{
				// Index 0 yields null here, as -1 does.
				return (selectedColumnIndex > 0) ? ((BoundColumnHeader) ItemListView.Columns [selectedColumnIndex]) : null;
			}
			
			set
			{
				selectedColumnIndex = value == null ? -1 : value.Index;
				
				ItemListView.Invalidate (true);
			}
		}
		
		
		public void OnColumnReordered (object sender, ColumnReorderedEventArgs e)
		{

			// NEVER CHANGE THE FIRST COLUMN POSITION SINCE IT IS THE ENTITY 
			// COLUMN WHICH GIVES TEH DEFAULT COLUMNS FOR THE GRID
			
			if (e.Header.Index == 0 || e.OldDisplayIndex == 0 || e.NewDisplayIndex == 0)
				e.Cancel = true;
			else
			{
				
				// Reaching here means neither the column nor either position is 0, and the moved
				// column becomes the selection.
				selectedColumnIndex = e.Header.Index;

				OnSelectionChanged ();

				WorkingCollectionBase columns = EntityCollectionWrapper.ToCollection (GridObject.Columns);
				
				// Renumbers the order field of the affected backing columns. Moving from display 2
				// to 4 sets columns[2] to 1 and columns[3] to 2, and then the statement below sets
				// columns[1] to 3.
				for (int n = e.OldDisplayIndex; n < e.NewDisplayIndex; n++)
					columns [n] ["order"] = n - 1;
				
				for (int n = e.NewDisplayIndex; n < e.OldDisplayIndex; n++)
					columns [n - 1] ["order"] = n;
				
					columns [e.OldDisplayIndex - 1] ["order"] = e.NewDisplayIndex - 1;
				
				// Re-sorts the working collection by the order attribute before LayoutChanged
				// fires.
				columns.AddGroupBy (columns.WorkingSet.Model.Entities ["gridcolumn"].Attributes ["order"]);
				OnLayoutChanged ();
			}
		}

		// This event handler fires after every column width change.
		public void OnColumnWidthChanged (object sender, ColumnWidthChangedEventArgs e)
		{
			// The first column's width is never stored.
			if (e.ColumnIndex == 0)
				return;

			ModelWorkspace cache = GridWrapper.ToBusinessObject (GridObject).Session;
			BoundColumnHeader gridColumn = (BoundColumnHeader) ItemListView.Columns [e.ColumnIndex];
			// Finds the backend gridcolumn record by the header's column id and stores the new
			// width as its MinWidth.
			TypedBusinessObject backendGridColumn = TypedBusinessObject.FromBusinessObject (cache [new EntityKey (cache.Model.Entities ["gridcolumn"], gridColumn.Column.Id)]);

			backendGridColumn.MinWidth = gridColumn.Width;

			selectedColumnIndex = e.ColumnIndex;
			
			ItemListView.Invalidate (true);

			OnSelectionChanged ();
			OnLayoutChanged ();
		}

		public void OnListViewMouseDown (object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}
		
		public void OnDrawColumnHeader2 (Object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawBackground ();
			
			if (e.ColumnIndex == selectedColumnIndex)
			{
				// The highlight outline sits inside the header bounds, two pixels short at right
				// and bottom. It is drawn between background and text so the text stays on top.
				Rectangle rect = e.Bounds;
				rect.Height -= 2;
				Pen p = Highlight2.Pen;
				e.Graphics.DrawRectangle (p, rect.Left, rect.Top, rect.Width - 2, rect.Height);
			}
			
			e.DrawText ();
		}

		public void OnDrawItem2 (Object sender, DrawListViewItemEventArgs e)
		{
			// Only headers are custom drawn; items and subitems use default painting.
			e.DrawDefault = true;
		}
		
		public void OnDrawSubItem2 (Object sender, DrawListViewSubItemEventArgs e)
		{
			e.DrawDefault = true;
		}
		
		public void OnColumnClick (Object sender, ColumnClickEventArgs e)
		{
			selectedColumnIndex = e.Column;

			OnSelectionChanged ();

			ItemListView.Invalidate (true);
		}
	}
}
