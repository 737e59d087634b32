/*
 * A captioned panel that shows one folder's contents in a FolderItemGrid and serves as an
 * IEditorView. The constructor computes the folder's display name once by loading the folder into
 * a separate workspace, and Text and ToString return that name. The interface members forward to
 * grid operations that differ from their names. Redo deletes the selected items and Save refreshes
 * the grid. Clear, Reset and Refresh open the print dialog, print preview and page setup. The Bind
 * methods relay item added, removed, replaced and updated events.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen {
    public class FolderView : CaptionPanel, IEditorView {

        public EntityKey currentFolder = null;

        public string folderName = null;
        public FolderItemGrid folderTree;
        public IContainer components = null;

        public FolderView(LinkedEntity intersectEntity, EntityKey folder) {
            // Layout and scaling are set before the grid is added and docked to fill the panel.
            InitializeComponent6();
            this.currentFolder = folder;
            folderTree = new FolderItemGrid(folder);
            folderTree.AllowDrop = true;
            folderTree.Dock = DockStyle.Fill;
            folderTree.Margin = new Padding(0);
            folderTree.TabIndex = 0;
            base.Controls.Add(folderTree);
            CaptionBar.Height = DisplayStyles.RowHeight;
            ModelWorkspace _wbo = new ModelWorkspace(folder.Entity.Model);
            // Loads the folder into a throwaway workspace with depth 256 only to read its display
            // name.
            _wbo.GetAtDepth(folder, 256);
            folderName = _wbo[folder].ToString();
            this.DoubleBuffered = true;
        }



        public EntityKey Folder {
            get { return this.currentFolder; }
        }
        public PaneCaption ViewHeader {
            get { return CaptionBar; }
        }
        public override string Text {
            get {
                return folderName;
            }
            set {
                folderName = value;
            }
        }
        public override string ToString() { return folderName; }

        public void ShowDetails(Entity intersectEntity) {
            System.Collections.Generic.List<IFolderController> commands = new System.Collections.Generic.List<IFolderController>();
            // When the entity has an itembase attribute, the form receives a value-list expression
            // along the path itembase then folders, carrying the grid's current folder.
            if (intersectEntity.Attributes.Contains("itembase")) {
                commands.Add(new ValueListExpression(new AttributePath(intersectEntity, "itembase", new string[] { "folders" }), new object[] { folderTree.Folder }));
            }
            PimObjectForm dlg = new PimObjectForm(intersectEntity, commands.ToArray());
            dlg.Show();
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // The grid's contents are reloaded each time the panel loads, not at construction.
            folderTree.Reload();
        }

        public IEditorProvider GetView() { return new FolderViewItem(this); }
        /// <summary>
        /// Reports changes whenever any row is selected.
        /// </summary>
        public bool HasChanges() { return folderTree.SelectedItems.Count > 0; }
        public EntityGridView GetSelectionRange() { return folderTree; }
        public Entity GetToolbar() { return folderTree.DataModel.GridEntity; }
        public void Undo() {
            // With exactly one selected row, opens a details form for the entity of that row's
            // linked item; otherwise asks the main form's folder list to refresh its selection.
            if (folderTree.SelectedItems.Count == 1) {
                ItemLinkRow icon = folderTree.SelectedItems[0] as ItemLinkRow;
                ShowDetails(icon.ToItem.Entity);
            } else {
                MainForm frm = this.FindForm() as MainForm;
                frm.FolderListView.RefreshSelection();
            }
        }
        public void Redo() {
            folderTree.DeleteItems();
        }
        public void Save() {
            folderTree.Refresh();
        }
        public void Clear() {
            folderTree.ShowPrintDialog();
        }
        public void Reset() {
            folderTree.ShowPrintPreview();
        }
        public void Refresh() {
            folderTree.ShowPageSetup();
        }
        public void BindClick(object owner, EntityKey association) {
            folderTree.HandleItemAdded(owner, association);
        }
        public void BindOpen(object sender, EntityKey link) {
            folderTree.HandleItemRemoved(sender, link);
        }
        public void BindResize(object owner, EntityKey link) {
            folderTree.HandleItemReplaced(owner, link);
        }
        public void BindClose(object sender, EntityKey link) {
            folderTree.HandleItemUpdated(sender, link);
        }

        public void SetFont(Font font) {
            this.Font = font; folderTree.Font = font;
        }
        public LayoutStyle GetStatusBar() { return folderTree.DisplayMode; }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public void InitializeComponent6() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderView));
            this.SuspendLayout();
            // 
            // FolderViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "FolderViewControl";
            this.Size = new System.Drawing.Size(412, 319);
            this.ResumeLayout(false);

        }

        bool IEditorView.IsDirty {
            // Counts as dirty whenever the panel or one of its children holds focus.
            get { return this.ContainsFocus; }
        }
    }
}
