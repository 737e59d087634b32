/*
 * Shows one view definition as a panel: a record grid, a right-hand group-by panel, a search box
 * in the caption bar and a filter view above the grid. The constructor first runs
 * InitializeComponent5 to create the host panels and filter view, then picks the grid kind and
 * wires the children; OnLoad loads the grid and attaches most event handlers. Filtering flows from
 * the search box or the filter view through ActiveDataSource into RefreshData, which rebuilds the
 * grid's constraints and adds the group-by criteria while that panel is shown. Many public methods
 * just forward to the grid, such as Clear opening its print dialog.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Zalvifen
{
    /// <summary>
    /// Summary description for DataViewControl.
    /// </summary>
    public class DataViewControl : CaptionPanel, IEditorView {
		#region designObject

		public DataViewControl(ViewDefinition dataView) : base(){
			// Must run first: it creates SearchHostPanel, GridPanel and FilterBox, which the rest
			// of the constructor uses.
			this.InitializeComponent5();
			DataView = dataView;
			// switch(true) always enters the true case, and each break acts as an early exit, so
			// the first match wins: recycle bin, then last visited, else an async-loading grid.
			switch(true){
				case true:
					if(ShellUtilities.IsRecycleBin(dataView)){
						this.GridView = new RecycleBinGrid(dataView.MainGrid, new IFolderController[0]);
						break;
					}
					if(ShellUtilities.IsLastVisited(dataView)){
						this.GridView = new RecentItemsGrid(dataView.MainGrid, new IFolderController[0]);
						break;
					}
					this.GridView = new AsyncLoadGrid(dataView.MainGrid, new IFolderController[0]);
					break;

				default:break;
			}

			// Layout is suspended while children are added and resumed with one PerformLayout at
			// the end, so docking is computed once.
			this.GridPanel.SuspendLayout();
			this.CaptionBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// GridView
			// 
			this.GridView.Dock = DockStyle.Fill;
			this.GridView.Margin = new Padding(0);
			this.GridView.TabIndex = 0;
			this.DoubleBuffered = true;
			this.GridPanel.Controls.Add(GridView);
			// 
			// PreviewPanel
			// 
			this.PreviewPanel = new GroupByControl(dataView.DataViewEntity, this);
			this.PreviewPanel.Margin = new Padding(3);
			this.PreviewPanel.Dock = DockStyle.Right;
			this.PreviewPanel.SelectionChanged += new System.EventHandler(this.OnPreviewOpened);
			this.PreviewPanel.TabIndex = 1;
			this.PreviewPanel.Visible = false;
			this.GridPanel.Controls.Add(PreviewPanel);
			// 
			// CaptionBar
			// 
			this.CaptionBar.Height = DisplayStyles.RowHeight;
			// Constraints the grid came with are dropped; RefreshData rebuilds them later from the
			// active source.
			this.GridView.Constraints.Clear();
			// 
			// SidePanel
			// 
			this.SidePanel = new SearchBox();
			this.SidePanel.Dock = DockStyle.Right;

			this.CaptionBar.Controls.Add(this.SidePanel);
			SidePanel.Source = dataView;
			// 
			// FilterBox
			// 
			this.FilterBox.Model = dataView.DataViewEntity;
			this.FilterBox.MenuItems.Add(new ConditionCheckSet(dataView.DataViewEntity));
			this.FilterBox.MenuItems.Add(new CheckFoldersStep(dataView.DataViewEntity));
			this.FilterBox.MenuItems.Add(new ConditionGroup(this.FilterBox.MenuItems));
			this.FilterBox.MenuItems.Add(new OrCondition2(this.FilterBox.MenuItems));
			// 
			// panelGrid
			// 
			this.Controls.SetChildIndex(SearchHostPanel, 0);
			this.Controls.SetChildIndex(GridPanel, 0);

			this.GridPanel.ResumeLayout(false);
			this.CaptionBar.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
			GridView.PreviewKeyDown += new PreviewKeyDownEventHandler(OnPreviewKeyDown);
		}
		public PaneCaption ToolBar{
			get{ return CaptionBar;}
		}
		public bool IsPreviewVisible{
			get{ return PreviewPanel.Visible;}
		}

		public bool IsFilterVisible{
			get{ return FilterBox.Visible;}
		}

		public ViewDefinition DataViewSource {
			get{ return DataView;}
		}
		#endregion

		#region override methods...
		public override string ToString(){
			return ShellUtilities.GetDisplayName(DataView);
		}
		public void OnSidePanelRefresh(object sender, System.EventArgs e){
			Save();
		}
		public void OnPreviewKeyDown(Object sender, PreviewKeyDownEventArgs e){
		}
		/// <summary>
		/// Returns false for F1 to F24, any chord with Ctrl or Alt, Backspace, Enter and Tab; a
		/// plain letter or arrow returns true, while Ctrl+A returns false.
		/// </summary>
		public bool IsNavigationKey(PreviewKeyDownEventArgs e){
			if(e.KeyCode >= Keys.F1 && e.KeyCode <= Keys.F24){
				return false;
			}
			if(e.Control || e.Alt){
				return false;
			}
			if(e.KeyCode == Keys.Back){return false;}
			if(e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab){return false;}

			return true;
		}
		#endregion
		protected override void OnLoad(System.EventArgs e){
			base.OnLoad(e);
			// Data loads here rather than in the constructor, and the handlers attached below only
			// fire from this point on.
			this.GridView.Reload();
			this.PreviewPanel.Width = 150;
			this.PreviewPanel.Caption.CloseClicked += new MouseClickHandler(this.OnPreviewClosed);
			this.GridView.GroupByRequested += new System.EventHandler(this.OnGridItemSelected);
			this.SidePanel.SearchRequested += new System.EventHandler(this.OnSidePanelRefresh);
			this.SidePanel.SelectionChanged += new System.EventHandler(this.OnSidePanelChanged);
			this.FilterBox.FilterChanged += new System.EventHandler(this.OnFilterApplied);
			this.FilterBox.AddRequested += new System.EventHandler(this.OnFilterRefresh);
			this.FilterBox.MouseActivated += new System.EventHandler(this.OnFilterClosed);
		}
		
		public void OnSidePanelChanged(object sender, EventArgs e){
			// Expanding the search box shows the filter view seeded with its selected items and
			// source, which makes ActiveDataSource read the filter view; collapsing hides it and
			// clears its filter, so the search box's items apply again.
			if (this.SidePanel.Expanded){
				this.FilterBox.Visible = true;
				this.FilterBox.Conditions = this.SidePanel.SelectedItems;
				this.FilterBox.SelectedFilter = this.SidePanel.SelectedSource;
				this.FilterBox.FilterSet = this.DataView;
			}
			else{
				this.FilterBox.Visible = false;
				this.FilterBox.FilterSet = null;
				this.FilterBox.SelectedFilter = null;
			}
		}

		#region Public methods & Properities ...
		public IEditorProvider GetView(){
			return new ViewItem(this);
		}

		/// <summary>
		/// Depends only on the selection: true whenever one or more grid rows are selected.
		/// </summary>
		public bool HasChanges(){
			return GridView.SelectedItems.Count > 0;
		}
		public Entity GetToolbar(){
			return GridView.DataModel.GridEntity;
		}

		public  EntityGridView GetSelectionRange(){
			return GridView;
		}


		public LayoutStyle GetStatusBar(){
			return GridView.DisplayMode;
		}

		public void Undo(){
			// Shows a PimObjectForm for the grid's entity with an empty folder array; nothing
			// opens when AppConstants.IsTask accepts the entity.
			if(AppConstants.IsTask(GridView.DataModel.GridEntity)) return;
			System.Collections.Generic.List <IFolderController> folders = new System.Collections.Generic.List<IFolderController>();
			PimObjectForm form = new PimObjectForm(GridView.DataModel.GridEntity, folders.ToArray());
			form.Show();
		}


		public void Redo(){
			this.GridView.DeleteItems();
		}
		
		/// <summary>
		/// Rebuilds the grid's constraints and then rebinds the group-by panel; search requests and
		/// the filter view's add request both end up here.
		/// </summary>
		public void Save(){
			this.RefreshData();
			this.RefreshPreview();
		}
  
		public void RefreshData(){
			// Constraints are cleared first so repeated refreshes don't stack conditions; the
			// group-by criteria are added only while that panel is visible and has a selection.
			this.GridView.ClearConstraints();
			this.GridView.AddConstraints(this.ActiveDataSource);
			if(this.PreviewPanel.Visible && this.PreviewPanel.SelectedCriteria!=null) this.GridView.AddConstraint(this.PreviewPanel.SelectedCriteria);
			this.GridView.Refresh();
		}

		public void RefreshPreview(){
			this.PreviewPanel.Rebind();
		}

		/// <summary>
		/// Clear, Reset and Refresh open the grid's print dialog, print preview and page setup
		/// respectively.
		/// </summary>
		public void Clear(){
			this.GridView.ShowPrintDialog();
		}
        
		public void Reset(){
			this.GridView.ShowPrintPreview();
		}

		/// <summary>
		/// This hides Control.Refresh rather than overriding it, so a call made through a Control
		/// reference still repaints instead of opening page setup.
		/// </summary>
		public void Refresh(){
			this.GridView.ShowPageSetup();
		}
 
		/// <summary>
		/// Each of these key handlers passes its sender and key to the grid's matching handler
		/// (added, removed, related, replaced, updated); NotifyValueChanged does nothing.
		/// </summary>
		public void BindClick(object sender, EntityKey key){
			this.GridView.HandleItemAdded(sender, key);
		}
  
		public void BindOpen(object sender, EntityKey key){
			this.GridView.HandleItemRemoved(sender, key);
		}
		public void NotifyValueChanged(object sender, EntityKey key){
		}

		public void RemoveLink(object sender, EntityKey key){
			this.GridView.HandleItemRelated(sender, key);
		}

		public void BindResize(object sender, EntityKey key){
			this.GridView.HandleItemReplaced(sender, key);
		}
        
		public void BindClose(object sender, EntityKey key){
			this.GridView.HandleItemUpdated(sender, key);
		}

		public void SetFont(Font font){
			this.Font = font;
			this.GridView.Font = font;
			this.FilterBox.Font = font;
		}
		/// <summary>
		/// The filter view's conditions win while it is visible; otherwise the search box's
		/// selected items are used.
		/// </summary>
		public ConstraintList ActiveDataSource{
			get
			{
				if (FilterBox.Visible)
					return FilterBox.Conditions;
				else
					return SidePanel.SelectedItems;
			}
		}
		public MainForm ParentWindow{
			get{ return this.ParentForm as MainForm;}
		}
		#endregion
		#region event handlers 

		public void OnPreviewOpened(object sender, EventArgs e){
			// Records that group-by criteria were applied, so closing that panel later triggers
			// another refresh to drop them.
			this.HasPendingChange = true;
			this.RefreshData();

		}
 
		public void OnPreviewClosed(object sender, System.Windows.Forms.MouseEventArgs e){
			// Hidden before refreshing, so RefreshData leaves the group-by criteria out.
			this.PreviewPanel.Visible = false;
			if(this.HasPendingChange) this.RefreshData();
		}

		public void OnGridItemSelected(object sender, EventArgs e){
			// Only a GridColumn sender is handled; the panel is shown if needed and set to that
			// column's attribute.
			GridColumn column = sender as GridColumn;
			if(column == null) return;

			if(!PreviewPanel.Visible) PreviewPanel.Visible = true;
			PreviewPanel.SelectAttributeByColumn(column);
		}
 
		public void OnFilterClosed(object sender, EventArgs e){
			// Mouse activation of the filter view collapses the search box.
			this.SidePanel.Expanded = false;
		}
    
		public void OnFilterApplied(object sender, EventArgs e){
			this.SidePanel.LoadItems();
		}


		public void OnFilterRefresh(object sender, EventArgs e){
			this.Save();
		}

        #endregion
		#region base codes ...
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing ) {
			// Only the designer container is disposed here; child controls are disposed by the
			// base Control.
			if( disposing && (Components5 != null) ){
				Components5.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Base data ...

		/// <summary>
		/// Set once group-by criteria have been applied and checked when the group-by panel is
		/// closed.
		/// </summary>
		public bool HasPendingChange = false;
		#endregion

		#region Data Members ...
 
		public System.Windows.Forms.Panel SearchHostPanel;
		public System.Windows.Forms.Panel GridPanel;
		public FilterView FilterBox;
		#endregion
		#region Component Designer generated code ...
         
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		public System.ComponentModel.IContainer Components5 = null;
        
		/// <summary>
		/// Builds the host panels: FilterBox sits inside SearchHostPanel, which docks top and grows
		/// or shrinks with it, and the filter starts hidden with no filter set.
		/// </summary>
		public void InitializeComponent5(){
            this.SearchHostPanel = new System.Windows.Forms.Panel();
            this.FilterBox = new FilterView();
            this.GridPanel = new System.Windows.Forms.Panel();
            this.SearchHostPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.CaptionBar.Location = new System.Drawing.Point(1, 1);
            this.CaptionBar.Size = new System.Drawing.Size(508, 25);
            // 
            // panelSearch
            // 
            this.SearchHostPanel.AutoSize = true;
            this.SearchHostPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.SearchHostPanel.Controls.Add(this.FilterBox);
            this.SearchHostPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.SearchHostPanel.Location = new System.Drawing.Point(1, 26);
            this.SearchHostPanel.Name = "panelSearch";
            this.SearchHostPanel.Size = new System.Drawing.Size(508, 126);
            this.SearchHostPanel.TabIndex = 3;
            // 
            // filterBox2 
            // 
            this.FilterBox.SelectedFilter = null;
            this.FilterBox.FilterSet = null;
            this.FilterBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilterBox.Location = new System.Drawing.Point(0, 0);
            this.FilterBox.Name = "filterBox";
            this.FilterBox.Padding = new System.Windows.Forms.Padding(1);
            this.FilterBox.CaptionVisible = true;
            this.FilterBox.Active = true;
            this.FilterBox.Size = new System.Drawing.Size(508, 126);
            this.FilterBox.TabIndex = 2;
            this.FilterBox.Visible = false;
            // 
            // panelGrid
            // 
            this.GridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridPanel.Location = new System.Drawing.Point(1, 152);
            this.GridPanel.Name = "panelGrid";
            this.GridPanel.Size = new System.Drawing.Size(508, 295);
            this.GridPanel.TabIndex = 0;
            // 
            // DataViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridPanel);
            this.Controls.Add(this.SearchHostPanel);
            this.Name = "DataViewControl";
            this.Size = new System.Drawing.Size(510, 448);
            this.Controls.SetChildIndex(this.CaptionBar, 0);
            this.Controls.SetChildIndex(this.SearchHostPanel, 0);
            this.Controls.SetChildIndex(this.GridPanel, 0);
            this.SearchHostPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
		public EntityGridView GridView;
		public GroupByControl PreviewPanel;
		public ViewDefinition DataView;
		public SearchBox SidePanel;
		/// <summary>
		/// The editor counts as dirty whenever this control or any of its children has focus.
		/// </summary>
		bool IEditorView.IsDirty => this.ContainsFocus;
	}
}
