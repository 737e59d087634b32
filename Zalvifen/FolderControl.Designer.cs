namespace Zalvifen
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zalvifen.Pim;

    public partial class FolderControl : FolderBrowser
    {

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components2 != null)
            {
                components2.Dispose();
            }
            base.Dispose(disposing);
        }
        public void InitializeComponent9()
        {
            this.components2 = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FolderControl));
            this.treeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components2);
            this.propertiesItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separatorItem = new System.Windows.Forms.ToolStripSeparator();
            this.emptyContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components2);
            this.createFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createTopFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zeroCreateTopFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zeroRefreshItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeContextMenu.SuspendLayout();
            this.emptyContextMenu.SuspendLayout();
            this.SuspendLayout();
            this.Tree.AllowDrop = true;
            this.Tree.LabelEdit = true;
            this.Tree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.Tree.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnTreeDragDrop);
            this.Tree.DragOver += new System.Windows.Forms.DragEventHandler(this.OnTreeDragOver);
            this.Tree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.OnAfterLabelEdit);
            this.Tree.DragLeave += new System.EventHandler(this.OnTreeDragLeave);
            this.Tree.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.OnGiveFeedback);
            this.Tree.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnTreeDragEnter);
            this.Tree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.OnItemDrag);
            this.Tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.Tree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.treeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createFolderItem,
            this.deleteFolderItem,
            this.propertiesItem,
            this.separatorItem,
            this.createTopFolderItem,
            this.refreshItem});
            this.treeContextMenu.Name = "ctxmnuFolder";
            this.treeContextMenu.Size = new System.Drawing.Size(162, 142);
            this.propertiesItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.customAttribute));
            this.propertiesItem.Name = "tmniFolderProperties";
            this.propertiesItem.Size = new System.Drawing.Size(161, 22);
            this.propertiesItem.Text = "Properties";
            this.propertiesItem.Click += new System.EventHandler(this.OnPropertiesClick);
            this.separatorItem.Name = "toolStripSeparator1";
            this.separatorItem.Size = new System.Drawing.Size(158, 6);
            this.emptyContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zeroCreateTopFolderItem,
            this.zeroRefreshItem});
            this.emptyContextMenu.Name = "ctxmnuZeroFolders";
            this.emptyContextMenu.Size = new System.Drawing.Size(162, 48);
            this.createFolderItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.new16));
            this.createFolderItem.Name = "tmniCreateFolder";
            this.createFolderItem.Size = new System.Drawing.Size(161, 22);
            this.createFolderItem.Text = "Create";
            this.createFolderItem.Click += new System.EventHandler(this.OnCreateFolderClick);
            this.deleteFolderItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.delete));
            this.deleteFolderItem.Name = "tmniDeleteFolder";
            this.deleteFolderItem.Size = new System.Drawing.Size(161, 22);
            this.deleteFolderItem.Text = "Delete";
            this.deleteFolderItem.Click += new System.EventHandler(this.OnDeleteClick);
            this.createTopFolderItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.new16));
            this.createTopFolderItem.Name = "tmniCreateTopFolder";
            this.createTopFolderItem.Size = new System.Drawing.Size(161, 22);
            this.createTopFolderItem.Text = "Create Top Folder";
            this.createTopFolderItem.Click += new System.EventHandler(this.OnCreateTopFolderClick);
            this.refreshItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.refresh16));
            this.refreshItem.Name = "tmniRefresh";
            this.refreshItem.Size = new System.Drawing.Size(161, 22);
            this.refreshItem.Text = "Refresh";
            this.refreshItem.Click += new System.EventHandler(this.OnRefreshClick);
            this.zeroCreateTopFolderItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.new16));
            this.zeroCreateTopFolderItem.Name = "tmniZeroCreateTopFolder";
            this.zeroCreateTopFolderItem.Size = new System.Drawing.Size(161, 22);
            this.zeroCreateTopFolderItem.Text = "Create Top Folder";
            this.zeroCreateTopFolderItem.Click += new System.EventHandler(this.OnCreateTopFolderClick);
            this.zeroRefreshItem.Image = ((System.Drawing.Image)(Zalvifen.Pim.Properties.Resources.refresh16));
            this.zeroRefreshItem.Name = "tmniZeroRefresh";
            this.zeroRefreshItem.Size = new System.Drawing.Size(161, 22);
            this.zeroRefreshItem.Text = "Refresh";
            this.zeroRefreshItem.Click += new System.EventHandler(this.OnZeroRefreshClick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "FolderControl";
            this.treeContextMenu.ResumeLayout(false);
            this.emptyContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #region Fields
        public System.Drawing.Color OriginalBackColor;
        public System.Drawing.Color OriginalForeColor;
        public FolderTreeNode highlightedNode;
        public FolderTreeNode draggedNode;
        public FoldersUpdatedHandler dropCompleted;
        public ContextMenuStrip treeContextMenu;
        public ToolStripMenuItem createFolderItem;
        public ToolStripMenuItem deleteFolderItem;
        public ToolStripMenuItem propertiesItem;
        public ToolStripSeparator separatorItem;
        public ToolStripMenuItem createTopFolderItem;
        public ToolStripMenuItem refreshItem;
        public ContextMenuStrip emptyContextMenu;
        public ToolStripMenuItem zeroCreateTopFolderItem;
        public ToolStripMenuItem zeroRefreshItem;
        public bool dragInProgress = false;
        public System.ComponentModel.IContainer components2 = null;
        #endregion
        public event FoldersUpdatedHandler DropCompleted
        {
            add
            {
                dropCompleted += value;
            }
            remove
            {
                dropCompleted -= value;
            }
        }

    }
}
