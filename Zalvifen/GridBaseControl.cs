/*
 * A user control that shows the records of a Grid in an owner-drawn details ListView, with one
 * list column per grid column plus a narrow leading blank column. The control is built in a set
 * order: designer setup, storing the grid, then creating the list view and its columns, because
 * the columns are read from the grid. Subclasses can replace the list view, the item type and the
 * drawing handlers through the virtual members; the base handlers draw with default styling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalvifen
{
    public class GridBaseControl : UserControl
	{
        public const int DefaultIndex = 0;

        public ListView ItemListView;
        public System.Collections.IList SelectedItems { get { return ItemListView.SelectedItems; } }

        /// <summary>
        /// Disposed together with the control in Dispose.
        /// </summary>
        public System.ComponentModel.Container components = null;

        /// <summary>
        /// Maps each GridColumn to the header created for it, filled by BuildColumns.
        /// </summary>
        public Hashtable ColumnMap = new Hashtable();

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        public  void InitializeComponent()
        {
            this.SuspendLayout();
             
            // 
            // GridBaseControl
            // 
            this.DoubleBuffered = true;
            this.Name = "GridBaseControl";
            this.ResumeLayout( false );

        }
        #endregion

        public Grid GridSource = null;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Grid Grid { get { return GridSource; } }

        /// <summary>
        /// The grid has to be stored before BuildListView runs, since BuildColumns reads its
        /// columns.
        /// </summary>
        public GridBaseControl(Grid grid) 
        {
            InitializeComponent();
            GridSource = grid;                                     
            BuildListView();   
        }
        /// <summary>
        /// Returns a double-buffered list view by default.
        /// </summary>
        public virtual ListView CreateListView() 
        {
            return new DoubleBufferedListView();
        }

        public virtual GridListItem CreateItem(DomainObject record)
        {
            GridListItem item = new GridListItem(GridSource, record);           
            return item;
        }         
        /// <summary>
        /// Suspends layout of both the list and this control while configuring, and resumes both
        /// only after columns and draw handlers are attached.
        /// </summary>
        public virtual void BuildListView()
        {              
            ItemListView = CreateListView();
            ItemListView.SuspendLayout();
            this.SuspendLayout();
            // Supplies the control name suffix ("lvw100") and the tab index 100.
            int i = 100;
            ItemListView.Font = UiTheme.DefaultFont;
            ItemListView.SmallImageList = new ImageList();
            ItemListView.SmallImageList.ImageSize = new System.Drawing.Size(24, 24);
            ItemListView.Anchor =  System.Windows.Forms.AnchorStyles.Top |
							System.Windows.Forms.AnchorStyles.Bottom |
							System.Windows.Forms.AnchorStyles.Left |
							System.Windows.Forms.AnchorStyles.Right;
            ItemListView.BorderStyle = BorderStyle.None;
            ItemListView.Location = new System.Drawing.Point(0, 0);
            ItemListView.Name = "lvw" + i;
            // Sized to the client area at build time; the anchors on all four sides then keep it
            // filling the control on resize.
            ItemListView.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            ItemListView.View = System.Windows.Forms.View.Details;
            ItemListView.HideSelection = false;
            ItemListView.FullRowSelect = true;
            // With OwnerDraw on, the three handlers attached below do all the painting.
            ItemListView.OwnerDraw = true;
            ItemListView.GridLines = true;
            ItemListView.TabIndex = i++;

            BuildColumns();

            ItemListView.DrawItem += new DrawListViewItemEventHandler(OnDrawItem);
            ItemListView.DrawSubItem += new DrawListViewSubItemEventHandler(OnDrawSubItem);
            ItemListView.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(OnDrawColumnHeader);

            this.Controls.Add(ItemListView);
            ItemListView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The first list column is a 20-pixel blank column, so grid column n appears at list
        /// column n + 1; each bound column starts at the grid column's minimum width.
        /// </summary>
        public void BuildColumns()
        {
            ItemListView.Columns.Clear();
            var c0 = new ColumnHeader();
            c0.Text = string.Empty;
            c0.Width = 20;
            ItemListView.Columns.Add(c0);
            foreach (GridColumn column in GridSource.Columns)
            {
                BoundColumnHeader cs = new BoundColumnHeader(column); 
                cs.Text = column.Label;  cs.Width = column.MinWidth;
                ItemListView.Columns.Add(cs);
                this.ColumnMap[column] = cs;
            }
        }

        public void AddToParent(System.Windows.Forms.Control parent, string name, int tabIndex)
        {
            parent.SuspendLayout();
            this.Dock = DockStyle.Fill;
            this.Name = name;            
            this.TabIndex = tabIndex;
            parent.Controls.Add(this);
            parent.ResumeLayout();
        }

        public virtual QueryPlan BuildQuery()
        {
            return GridSource.BuildQuery();
        }

        /// <summary>
        /// Appends one item per record inside BeginUpdate and EndUpdate so the list redraws once at
        /// the end; existing items are kept.
        /// </summary>
        public virtual void LoadItems(WorkingCollectionBase items)
        {
            ItemListView.BeginUpdate();
            foreach (DomainObject record in items)
            {
                GridListItem item = CreateItem(record);               
                ItemListView.Items.Add(item);
            }
            ItemListView.EndUpdate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.Invalidate(); //重画
        }
                
        /// <summary>
        /// The gradient fill is painted only while no grid is attached, from white in the top-left
        /// to the back colour.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if(GridSource == null){
                Rectangle rect = this.ClientRectangle;
                LinearGradientBrush brush = new LinearGradientBrush(rect, Color.White, this.BackColor, LinearGradientMode.ForwardDiagonal);
                e.Graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }           
            
            base.OnPaint(e);
        }

        public virtual void OnDrawColumnHeader(object sender, System.Windows.Forms.DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
        }

        /// <summary>
        /// Draws nothing; in details view each cell, including the first, is painted by
        /// OnDrawSubItem.
        /// </summary>
        public virtual void OnDrawItem(object sender, System.Windows.Forms.DrawListViewItemEventArgs e)
        {

        }

        public virtual void OnDrawSubItem(object sender, System.Windows.Forms.DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
        }
    }
}
