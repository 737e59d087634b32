/*
 * Edits a grid's columns in a WinForms control: a column list fills the left panel of a split
 * container, and a toolbar and property grid sit in the right, fixed-width panel. Selecting a
 * column shows it, wrapped with the grid, in the property grid, and a layout change refreshes that
 * view the same way. The Add split button opens a drop-down, built on load from the grid's entity;
 * picking an attribute creates a text column at the end and selects it. Delete clears the property
 * view, passes the selected column's key to the workspace's Refresh, and clears the selection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zalvifen {

    public class GridDesigner : System.Windows.Forms.UserControl {

        public ModelWorkspace Commands;
        public GridWrapper Grid;
        public ListViewColumnManager ItemView;
        public ItemDropDownMenu ColumnPicker;

        public System.Windows.Forms.SplitContainer SplitPanel;
        public System.Windows.Forms.ToolStrip ToolBar;
        public System.Windows.Forms.ToolStripButton DeleteButton;
        public System.Windows.Forms.PropertyGrid PropertyView;
		public System.Windows.Forms.ToolStripSplitButton AddButton;
		public IContainer Components = null;
		
        public GridDesigner(GridWrapper oGrid) {

			// InitializeComponent runs first because it creates SplitPanel, which the list is
			// added to below.
			InitializeComponent();
            Grid = oGrid; 
            // Deletion goes through this workspace, so it must be set before any toolbar button
            // can be used.
            Commands = oGrid.BusinessObject.Workspace;

			// The list is built here rather than in InitializeComponent because it needs the grid
			// passed in.
			ItemView = new ListViewColumnManager(oGrid);

			ItemView.Dock = DockStyle.Fill;
            ItemView.SelectionChanged += new EventHandler(OnItemSelected);
            ItemView.LayoutChanged += new System.EventHandler(OnItemChanged);
			SplitPanel.Panel1.Controls.Add(ItemView);

        }
		
        /// <summary>
        /// With no selection the property grid is emptied; otherwise a new wrapper is built on
        /// every call, even for the same column.
        /// </summary>
        public void OnItemSelected(object sender, EventArgs e) {
			if(ItemView.SelectedColumn != null) {
				GridColumnWrapper wrapper = new GridColumnWrapper(Grid, ItemView.SelectedColumn);
				PropertyView.SelectedObject = wrapper;
			}
			else {
		        PropertyView.SelectedObject = null;
			}
        }

        /// <summary>
        /// A layout change can alter the selected column, so the property view is rebuilt the same
        /// way as on selection.
        /// </summary>
        public void OnItemChanged(object sender, EventArgs e) {
            this.OnItemSelected(sender, e);
        }

        protected override void OnLoad(EventArgs e) {

            base.OnLoad(e);

            Entity entity = Grid.Entity;
            // The menu needs Grid.Entity, so it is built on load rather than in the constructor.
            ColumnPicker = new ItemDropDownMenu(entity, 1025);
            ColumnPicker.ItemSelected += new ItemSelectedHandler(this.AddColumn);
			AddButton.DropDown = ColumnPicker;
        }

        public void AddColumn(object sender, CompositeAttributeEventArgs e) {

			// The count is read before the column is created, so a grid with three columns gives
			// the new one order 3, placing it last.
			int order = Grid.Columns.Count;
			// The new column is named after the last part of the picked attribute, and 100 and 0
			// are passed to CreateTextColumn as given.
			TypedBusinessObject column = Grid.CreateTextColumn(e.Attribute.Last.Name, 100, 0, e.Attribute);
			column.ColumnType = "text";
			column.Order = order;

			// Clearing first leaves the new column as the only selected one.
			ItemView.ClearSelection();
			ItemView.SelectColumn(column.Id);
        }
    
        public void OnPropertyViewClick(object sender, EventArgs e) {
        }
        public void OnAddClicked(object sender, EventArgs e) {
            // Clicking the button part opens the same drop-down as the arrow.
            AddButton.ShowDropDown();
        }
        public void OnDeleteClicked(object sender, EventArgs e) {

			if(ItemView.SelectedColumn != null) {

				// The property view is cleared before the refresh so it never shows a column being
				// removed.
				PropertyView.SelectedObject = null;
				// With no column selected, the delete button does nothing.
				Commands.Refresh(new EntityKey(Commands.Model.Types["gridcolumn"], ItemView.SelectedColumn.Column.Id));
				ItemView.ClearSelection();
			}
		}
		protected override void Dispose(bool disposing) {
			// Components is disposed only on an explicit Dispose and only if it was set.
			if (disposing && Components != null) {
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
    
        /// <summary>
        /// Layout is suspended on the split panel, toolbar and control while children are set up,
        /// then resumed at the end, and PerformLayout applies the pending layout of Panel2 and the
        /// toolbar.
        /// </summary>
        public void InitializeComponent() {

            SplitPanel = new System.Windows.Forms.SplitContainer();
            PropertyView = new System.Windows.Forms.PropertyGrid();
            ToolBar = new System.Windows.Forms.ToolStrip();
            AddButton = new System.Windows.Forms.ToolStripSplitButton();
            DeleteButton = new System.Windows.Forms.ToolStripButton();
            SplitPanel.Panel2.SuspendLayout();
            SplitPanel.SuspendLayout();
            ToolBar.SuspendLayout();
            this.SuspendLayout();
            SplitPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            SplitPanel.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            SplitPanel.Location = new System.Drawing.Point(0, 0);
            SplitPanel.Name = "splitPanel";        SplitPanel.Panel2.Controls.Add(this.PropertyView);
            SplitPanel.Panel2.Controls.Add(this.ToolBar);
            SplitPanel.Size = new System.Drawing.Size(415, 272);
            SplitPanel.SplitterDistance = 265;
            SplitPanel.TabIndex = 0;
            PropertyView.Dock = System.Windows.Forms.DockStyle.Fill;
            PropertyView.Location = new System.Drawing.Point(0, 77);
            PropertyView.Name = "propertyGrid";        PropertyView.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            PropertyView.Size = new System.Drawing.Size(146, 195);
            PropertyView.TabIndex = 1;            PropertyView.ToolbarVisible = false;
            PropertyView.Click += new System.EventHandler(this.OnPropertyViewClick);
            ToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            ToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            AddButton,
            DeleteButton});
            ToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            ToolBar.Location = new System.Drawing.Point(0, 0);
            ToolBar.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            ToolBar.Name = "toolStrip";            ToolBar.Padding = new System.Windows.Forms.Padding(0, 10, 1, 0);
            ToolBar.Size = new System.Drawing.Size(146, 77);
            ToolBar.TabIndex = 0;
            ToolBar.Text = "toolStrip1";

            AddButton.Image = global::Zalvifen.Pim.Properties.Resources.new16;
            AddButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            AddButton.Name = "tbtnAdd";
            AddButton.Size = new System.Drawing.Size(144, 20);
            AddButton.Text = "Add";
            AddButton.ButtonClick += new System.EventHandler(this.OnAddClicked);
            // tbtnDelete
            DeleteButton.Image = global::Zalvifen.Pim.Properties.Resources.delete;
            DeleteButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            DeleteButton.Name = "tbtnDelete";
            DeleteButton.Size = new System.Drawing.Size(144, 20);
            DeleteButton.Text = "Delete";
            DeleteButton.Click += new System.EventHandler(this.OnDeleteClicked);
            // GridDesigner
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SplitPanel);
            this.Name = "GridDesigner";
            this.Size = new System.Drawing.Size(415, 272);
            SplitPanel.Panel2.ResumeLayout(false);
            SplitPanel.Panel2.PerformLayout();
            SplitPanel.ResumeLayout(false);
            ToolBar.ResumeLayout(false);
            ToolBar.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
