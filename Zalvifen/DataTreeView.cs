/*
 * Lists data views as nodes of a TreeView, draws their labels itself, and gives a right-click menu
 * to create an item, save the active view, or hide a view. On Load, LoadTree clears the tree,
 * builds a fresh image list, adds one top-level node for each non-hidden view of every data group,
 * and records the views in ItemList. Each node's Tag holds its ViewDefinition, which drawing,
 * selection, editing, hiding and unhiding read back. Selection and focus changes are passed to the
 * hosting MainForm. The four drag handlers share IsDragging, DragSourceNode and DropTargetNode:
 * the selection is set aside when a drag enters and put back on drop or leave.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace Zalvifen
{
    public class DataTreeView : UserControl
    {
        //
        // class constants
        //
        public const int NodeHeight = 20;
        public const int DefaultPadding = 10;
        public const int TextPadding = 2;
        public const bool AllowDragRefresh = false;
        //
        // design data members
        //
        public TreeView NodeTree;
        /// <summary>
        /// Shown by ShowContextMenu only after a right-click lands on a node; it holds the New,
        /// Refresh and Hide items.
        /// </summary>
        public ContextMenuStrip NodeMenu;
        /// <summary>
        /// ShowContextMenu stores the selected view's entity in this item's Tag, and OnNewItemClick
        /// reads it back from there.
        /// </summary>
        public ToolStripMenuItem NewItemMenuItem;
        public ToolStripMenuItem RefreshMenuItem;
        /// <summary>
        /// Tag receives the right-clicked node, but OnHideClick acts on SelectedItem, which the
        /// same right-click has just set to that node.
        /// </summary>
        public ToolStripMenuItem HideMenuItem;
        //
        // class data members
        //
        public Color AccentColor = Color.BlueViolet;
        /// <summary>
        /// Text colour given to every node by CreateNode, and restored on a node once the drag
        /// highlight leaves it.
        /// </summary>
        public Color NodeForeColor = Color.Blue;
        /// <summary>
        /// Node currently shown in highlight colours under a drag, or null when no node is
        /// highlighted.
        /// </summary>
        public TreeNode DropTargetNode = null;
        /// <summary>
        /// Selection taken away by HandleDragEnter, and put back by HandleDragDrop and
        /// HandleDragLeave.
        /// </summary>
        public TreeNode DragSourceNode = null;
        /// <summary>
        /// True from DragEnter until a drop or leave; while it is set, OnNodeSelected reports the
        /// selection change but does not activate the item.
        /// </summary>
        public bool IsDragging = false;
        /// <summary>
        /// Holds the views of all data groups in load order, hidden ones included, but leaves out
        /// the view whose entity matches AppConstants.RootItem. UnhideItem uses this order to place
        /// a restored node.
        /// </summary>
        public ArrayList ItemList = new ArrayList();

        /// <summary>
        /// Owns the context menu, and is disposed in Dispose.
        /// </summary>
        public IContainer Components = null;

        /// <summary>
        /// ctor
        /// </summary>
        public DataTreeView()
        {
            // InitializeComponent must run first because it creates NodeTree; the next two lines
            // then replace the row height and the font it set.
            InitializeComponent();

            NodeTree.ItemHeight = NodeHeight;
            NodeTree.Font = UiTheme.DefaultFont;
        }

        /// <summary>
        /// LoadedItems
        /// </summary>
        public ArrayList LoadedItems
        {
            // Returns ItemList itself, so callers see it cleared and refilled by each later
            // LoadTree.
            get { return ItemList; }
        }

        /// <summary>
        /// SelectedItem
        /// </summary>
        public ViewDefinition SelectedItem
        {
            get
            {
                // Null both when nothing is selected and when the selected node's Tag is not a
                // ViewDefinition.
                return NodeTree.SelectedNode == null ? null : NodeTree.SelectedNode.Tag as ViewDefinition;
            }
        }

        /// <summary>
        /// OpenForm
        /// </summary>
        /// <param name="content"></param>
        public void OpenForm(Entity content)
        {
            // The form is always given an empty controller array.
            List<IFolderController> pieces = new List<IFolderController>();

            PimObjectForm contentView = new PimObjectForm(content, pieces.ToArray());
            contentView.Show();
        }

        /// <summary>
        /// Font
        /// </summary>
        public void SetFont(Font font)
        {
            // The control's font and the tree's font are kept the same because DrawNode measures
            // and draws with this.Font while the tree lays out rows with its own font.
            Font = font;
            NodeTree.Font = font;
        }

        /// <summary>
        /// ClearSelection
        /// </summary>
        public void ClearSelection()
        {
            NodeTree.SelectedNode = (TreeNode)null;
        }

        /// <summary>
        /// LoadTree
        /// </summary>
        public void LoadTree(object sender, EventArgs e)
        {
            // Nothing is built at design time, since the body reads application state that exists
            // only at run time.
            if (DesignMode) return;

            // build the tree
            NodeTree.Nodes.Clear();
            // A new image list is made on every load; CreateNode appends icons to it, so image
            // indexes from an earlier load are not reused. Views without a data group use the
            // "folder" key.
            ImageList imageList = new ImageList();
            imageList.ImageSize = new Size(16, 16);
            Icon icon = ShellUtilities.Registry.GetIcon(
                AppConstants.ActiveEntity.Entities["folder"], 16, 16);
            if (icon != null) imageList.Images.Add("folder", icon);
            NodeTree.ImageList = imageList;
            NodeTree.ImageList.ColorDepth = ColorDepth.Depth32Bit;

            // BeginUpdate and EndUpdate stop the tree from redrawing while many nodes are added.
            NodeTree.BeginUpdate();
            // Clearing ItemList together with the nodes keeps a repeated load from listing views
            // twice.
            ItemList.Clear();
            foreach (DataViewDefinition List in AppConstants.ActiveEntityInfo.DataGroups)
            {
                // Every view goes into the top-level collection, so the tree is flat.
                AddNodes(List.DataViews,
                    NodeTree.Nodes);
            }

            NodeTree.EndUpdate();

            // Add eventhandler
            NodeTree.GotFocus += new EventHandler(this.HandleGotFocus);
        }

        /// <summary>
        /// HandleGotFocus
        /// </summary>
        public void HandleGotFocus(object obj, EventArgs e)
        {
            // The host must be a MainForm. Every focus reports a selection change, but activation
            // happens only when a node is selected.
            MainForm bf = this.FindForm() as MainForm;
            bf.OnSelectionChanged(obj, e);
            if (NodeTree.SelectedNode != null)
            {
                bf.OnItemActivated(this, e);
            }
        }

        /// <summary>
        /// AddNodes
        /// </summary>
        public void AddNodes(GuidList4 List, TreeNodeCollection Nodes)
        {
            // A hidden view gets no node but is still recorded in ItemList, so UnhideItem can
            // later find its position.
            foreach (ViewDefinition Item in List)
            {
                if (!Item.IsHidden)
                {
                    // Create the Node
                    TreeNode Node = CreateNode(Item);
                    // Add the node to the tree
                    Nodes.Add(Node);
                }

                // The root view can still get a node if it is not hidden; it is only kept out of
                // ItemList.
                if (Item.DataViewEntity.Id != AppConstants.RootItem.Id)
                    this.ItemList.Add((object)Item);
            }
        }

        /// <summary>
        /// CreateNode
        /// </summary>
        public TreeNode CreateNode(ViewDefinition item)
        {
            // The node starts with the tree's back colour and NodeForeColor. These are the colours
            // the drag highlight later swaps out and restores.
            TreeNode node = new TreeNode(ShellUtilities.GetDisplayName(item));
            node.BackColor = NodeTree.BackColor;
            node.ForeColor = NodeForeColor;

            // Views that belong to a data group get their own icon. Views without one fall back to
            // the "folder" image added by LoadTree.
            if (DataViewDefinition.IsNotSameAs(item.DataGroup, null))
            {
                Icon icon = null;
                // The recycle bin and last-visited views use built-in resource icons; all other
                // views ask the shell registry for their entity's icon.
                if (ShellUtilities.IsRecycleBin(item)) icon = new Icon(
                    Zalvifen.Pim.Properties.Resources.recycle, new Size(16, 16));
                else if (ShellUtilities.IsLastVisited(item)) icon = new Icon(
                    Zalvifen.Pim.Properties.Resources.mrm, new Size(16, 16));
                else icon = ShellUtilities.Registry.GetIcon(item.DataViewEntity, 16, 16);

                if (icon != null)
                {
                    // Each icon is appended, so its index is Count - 1 after the add. For example,
                    // with three images already in the list, the new one takes index 3.
                    NodeTree.ImageList.Images.Add((Image)icon.ToBitmap());
                    node.ImageIndex = NodeTree.ImageList.Images.Count - 1;
                    node.SelectedImageIndex = NodeTree.ImageList.Images.Count - 1;
                }
            }
            else
            {
                node.ImageKey = "folder";
                node.SelectedImageKey = "folder";
            }

            // The Tag is what every handler uses to map a node back to its view.
            node.Tag = item;

            return node;
        }

        /// <summary>
        /// FindNode
        /// </summary>
        public TreeNode FindNode(ViewDefinition data, TreeNodeCollection nodes)
        {
            // Depth-first search that compares with data.Equals against each Tag. It returns the
            // first match, or null when no node matches.
            foreach (TreeNode child in nodes)
            {
                if (data.Equals(child.Tag))
                    return child;
                TreeNode tmp = FindNode(data, child.Nodes);
                if (tmp != null) return tmp;
            }
            return null;
        }

        /// <summary>
        /// DrawNode, for custom color selection and text drawing
        /// </summary>
        public void DrawNode(DrawTreeNodeEventArgs e)
        {
            // Text is drawn left-aligned, centred vertically and on one line, and is never clipped
            // to the node bounds.
            StringFormat sf = new StringFormat();

            sf.Alignment = StringAlignment.Near;

            sf.LineAlignment = StringAlignment.Center;

            sf.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;

            ViewDefinition d = e.Node.Tag as ViewDefinition;

            Font font1;
            Brush foreColor = new SolidBrush(e.Node.ForeColor);
            Font fontBold = null;

            // A node whose Tag is not a ViewDefinition is drawn in a bold copy of the control
            // font, which is disposed at the end.
            if (d == null)
            {
                fontBold = new Font(this.Font,
                    FontStyle.Bold);
                font1 = fontBold;
            }
            else font1 = this.Font;

            PointF location = new PointF(e.Node.Bounds.Left,
                (float)e.Node.Bounds.Top);
            SizeF size = e.Graphics.MeasureString(e.Node.Text,
                font1,
                location,
                sf);

            Rectangle nodeReactangle = e.Node.Bounds;
            // The fill is as wide as the larger of the measured text plus 2 and the node bounds.
            // For example, text measuring 57.6 gives 59, which replaces a bounds width of 50, so
            // long labels are not cut off by the fill.
            int textWidth = (int)size.Width + 2;
            nodeReactangle.Width = textWidth > nodeReactangle.Width ?
                textWidth : nodeReactangle.Width;

            Rectangle selectReactangle = nodeReactangle;
            // Inflate(0, -2) removes 2 pixels from the top and from the bottom. A 20-pixel row
            // gets a 16-pixel band, with a strip of the tree's back colour above and below it.
            selectReactangle.Inflate(0, -2);
            Brush Brush1 = new SolidBrush(NodeTree.BackColor);

            // Three cases: a node in the Selected state gets highlight colours; the tree's
            // SelectedNode without that state gets control colours; any other node gets its own
            // colours, which HandleDragOver changes to show the drop target.
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                // The whole widened row is painted with the tree's back colour first, so nothing
                // left from the previous paint shows around the band.
                e.Graphics.FillRectangle(Brush1, nodeReactangle);

                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Highlight,
                    selectReactangle);

                // draw node text
                e.Graphics.DrawString(e.Node.Text,
                    font1,
                    System.Drawing.SystemBrushes.HighlightText,
                    (RectangleF)selectReactangle,
                    sf); // rect gets converted to RectangleF type
            }
            else if (NodeTree.SelectedNode == e.Node)
            {
                e.Graphics.FillRectangle(Brush1, nodeReactangle);

                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Control,
                    selectReactangle);

                // draw node text
                e.Graphics.DrawString(e.Node.Text,
                    font1,
                    System.Drawing.SystemBrushes.MenuText,
                    (RectangleF)selectReactangle,
                    sf); // rect gets converted to RectangleF type
            }
            else
            {
                e.Graphics.FillRectangle(Brush1, nodeReactangle);
                SolidBrush backcolor = new SolidBrush(e.Node.BackColor);
                e.Graphics.FillRectangle(backcolor,
                    selectReactangle);

                // draw node text
                e.Graphics.DrawString(e.Node.Text,
                    font1,
                    foreColor,
                    (RectangleF)selectReactangle,
                    sf);
                backcolor.Dispose();
            }

            // Brushes made for this paint are disposed on every call.
            foreColor.Dispose();
            Brush1.Dispose();

            if (fontBold != null) fontBold.Dispose();
        }

        /// <summary>
        /// ShowContextMenu
        /// </summary>
        public void ShowContextMenu(MouseEventArgs e, TreeNode node)
        {
            // HandleMouseDown selects the clicked node just before calling this, so SelectedItem
            // is the view under the pointer.
            ViewDefinition item = SelectedItem;
            // File and task views get no New entry, and file views get no Hide entry.
            bool canCreate = !AppConstants.IsFile(item.DataViewEntity) && !AppConstants.IsTask(item.DataViewEntity);
            NewItemMenuItem.Tag = item.DataViewEntity;
            NewItemMenuItem.Visible = canCreate;

            if (canCreate)
            {
                Icon icon = ShellUtilities.Registry.GetIcon(item.DataViewEntity, 16, 16);
                if (icon != null) NewItemMenuItem.Image = (Image)icon.ToBitmap();
                // The entry's text is "New A " followed by the node's label.
                NewItemMenuItem.Text = "New A " + NodeTree.SelectedNode.Text;
            }

            HideMenuItem.Tag = node;
            HideMenuItem.Visible = !AppConstants.IsFile(item.DataViewEntity);
            NodeMenu.Show(NodeTree, e.X, e.Y);
        }

        /// <summary>
        /// HandleMouseDown
        /// </summary>
        public void HandleMouseDown(object sender, MouseEventArgs e)
        {
            // Left and right clicks both select the node under the pointer, and only a right click
            // opens the menu. A click on empty space changes nothing.
            if (e.Button == MouseButtons.Left)
            {
                // Node selection with left mouse button
                TreeViewHitTestInfo hitTest = this.NodeTree.HitTest(e.Location);
                if (hitTest.Node != null)
                {
                    this.NodeTree.SelectedNode = hitTest.Node;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Node selection with right mouse button
                TreeViewHitTestInfo hitTest = this.NodeTree.HitTest(e.Location);
                if (hitTest.Node != null)
                {
                    this.NodeTree.SelectedNode = hitTest.Node;
                    TreeNode t = hitTest.Node;
                    ShowContextMenu(e, t);
                }
            }
        }

        /// <summary>
        /// HandleDrawNode
        /// </summary>
        public void HandleDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Needed because DrawMode is OwnerDrawText, so the tree raises DrawNode for each
            // label.
            DrawNode(e);
        }

        /// <summary>
        /// OnNodeSelected
        /// </summary>
        public void OnNodeSelected(object sender, TreeViewEventArgs e)
        {
            MainForm bf = this.FindForm() as MainForm;
            bf.OnSelectionChanged(this, e);

            // During a drag the selection is cleared and then put back, and each change fires
            // AfterSelect; skipping activation here keeps those changes from opening the item.
            if (!this.IsDragging)
                bf.OnItemActivated(this, e);
        }

        /// <summary>
        /// HandleLabelEdit
        /// </summary>
        public void HandleLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label is null when nothing was typed; in that case, or when the Tag is not a view,
            // the edit is cancelled and the old text stays. Otherwise the new name is written to
            // the "dataview" entity with the view's id in a "form" workspace, which is then
            // closed.
            if (e.Node.Tag is ViewDefinition && e.Label != null)
            {
                ViewDefinition item = e.Node.Tag as ViewDefinition;

                ModelWorkspace c = new ModelWorkspace(MetadataStore.ModelIndex["form"]);
                EntityKey dataView = new EntityKey(c.Model.Entities["dataview"], item.Id);

                c[dataView]["name"] = e.Label;
                c.Close();
            }
            else
            {
                e.CancelEdit = true;
            }
        }

        /// <summary>
        /// HandleDragEnter
        /// </summary>
        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            // The selection is remembered and cleared so the drop-target highlight is the only
            // coloured row while dragging.
            IsDragging = true;

            if (NodeTree.SelectedNode != null)
            {
                this.DragSourceNode = NodeTree.SelectedNode;
                NodeTree.SelectedNode = (TreeNode)null;
            }
        }

        /// <summary>
        /// HandleDragOver
        /// </summary>
        public void HandleDragOver(object sender, DragEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            // Drag coordinates are in screen space and must be converted to tree client space
            // before the node lookup.
            Point p1 = NodeTree.PointToClient(point);
            TreeNode treeNode = NodeTree.GetNodeAt(p1);

            // Only a file drop over a node whose view's entity has the logical name "file" (in any
            // letter case) is accepted; every other case shows no drop effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && treeNode != null)
            {
                ViewDefinition selData = treeNode.Tag as ViewDefinition;
                if (selData.DataViewEntity.LogicalName.ToLower() == "file")
                {
                    // Bit 8 of KeyState is the Ctrl key, which turns a move into a copy. A drag
                    // that allows no move (from another program under Mono) gets a copy too.
                    if ((e.KeyState & 8) != 0 || (e.AllowedEffect & DragDropEffects.Move) == 0) // Ctrl key is pressed, or no move allowed
                    {
                        e.Effect = DragDropEffects.Copy;
                    }
                    else
                    {
                        e.Effect = DragDropEffects.Move;
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            // The highlight follows the pointer: the old target gets its normal colours back, and
            // the new one gets highlight colours. Moving off all nodes clears the target.
            if (treeNode != null)
            {
                if (treeNode != DropTargetNode)
                {
                    if (DropTargetNode != null)
                    {
                        DropTargetNode.BackColor = NodeTree.BackColor;
                        DropTargetNode.ForeColor = NodeForeColor;
                    }

                    DropTargetNode = treeNode;
                    treeNode.BackColor = SystemColors.Highlight;
                    treeNode.ForeColor = SystemColors.HighlightText;
                }
            }
            else
            {
                if (DropTargetNode != null)
                {
                    DropTargetNode.BackColor = NodeTree.BackColor;
                    DropTargetNode.ForeColor = NodeForeColor;
                    DropTargetNode = (TreeNode)null;
                }
            }
        }

        /// <summary>
        /// HandleDragDrop
        /// </summary>
        public void HandleDragDrop(object sender, DragEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            Point p1 = NodeTree.PointToClient(point);
            TreeNode treeNode = NodeTree.GetNodeAt(p1);
            // The node under the drop point gets its normal colours back before the files are
            // handled.
            treeNode.BackColor = NodeTree.BackColor;
            treeNode.ForeColor = NodeForeColor;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] folders = (string[])e.Data.GetData(DataFormats.FileDrop);
                // One directory anywhere in the drop rejects the whole drop with a warning. In
                // that case, and after the order dialog for plain files, the saved selection is
                // restored and IsDragging is cleared.
                foreach (string folder in folders)
                {
                    if (Directory.Exists(folder))
                    {
                        NodeTree.SelectedNode = this.DragSourceNode;
                        IsDragging = false;
                        MessageBox.Show(Zalvifen.Pim.Properties.Resources.DragFoldersToFileDataViewWarning);
                        return;
                    }
                }

                FileHelper.ShowOrderDialog(folders);
                NodeTree.SelectedNode = this.DragSourceNode;
                IsDragging = false;
            }
        }

        /// <summary>
        /// HandleDragLeave
        /// </summary>
        public void HandleDragLeave(object sender, EventArgs e)
        {
            // Clears the highlight, restores the saved selection and ends the drag state, just as
            // a finished drop does.
            if (DropTargetNode != null)
            {
                DropTargetNode.BackColor = NodeTree.BackColor;
                DropTargetNode.ForeColor = NodeForeColor;
                DropTargetNode = (TreeNode)null;
            }

            if (this.DragSourceNode != null)
            {
                NodeTree.SelectedNode = this.DragSourceNode;
            }

            IsDragging = false;
        }

        /// <summary>
        /// HandleGiveFeedback
        /// </summary>
        public void HandleGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Lets the system show its standard drag cursors.
            e.UseDefaultCursors = true;
        }

        /// <summary>
        /// EditItem
        /// </summary>
        public void EditItem(object sender, EventArgs e)
        {
            ModelWorkspace dataBase = new ModelWorkspace(MetadataStore.ModelIndex["form"]);

            // Loads the selected view's "dataview" tree in a "form" workspace, with 15 as the
            // depth argument, and wraps it for the grid editor.
            ViewWrapper dataView = ViewWrapper.FromItem(dataBase.GetTree(dataBase.Model.Entities["dataview"],
                SelectedItem.Id, 15));

            GridEditorForm propertiesForm = new GridEditorForm(dataView);

            // The workspace is closed only on OK. After that, the view is reloaded into the cache,
            // the control's Text takes the new name, and MainForm is told to activate the item.
            if (propertiesForm.ShowDialog() == DialogResult.OK)
            {
                dataBase.Close();

                SelectedItem.Cache.RequireDataView(SelectedItem.Id);

                Text = dataView.Name;
                MainForm bf = this.FindForm() as MainForm;
                bf.OnItemActivated(this, e);
            }
        }

        /// <summary>
        /// OpenDetails
        /// </summary>
        public void OpenDetails(object sender, EventArgs e)
        {
            TreeNode treeItem = this.NodeTree.SelectedNode;
            ViewDefinition dataListItem;
            Entity category;

            // Does nothing when no node is selected or its Tag is not a view; otherwise it opens
            // the editor for the view's entity as a modal dialog.
            if (treeItem != null)
            {
                dataListItem = treeItem.Tag as ViewDefinition;
                if (dataListItem != null)
                {
                    category = dataListItem.DataViewEntity;
                    FormEditor categoryForm =
                        new FormEditor(category);
                    categoryForm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// CreateItem
        /// </summary>
        public void CreateItem(object sender, EventArgs e)
        {
            TreeNode treeItem = this.NodeTree.SelectedNode;
            if (treeItem == null) return;

            ViewDefinition dataListItem = treeItem.Tag as ViewDefinition;
            if (dataListItem != null)
            {
                // The editor is opened for the selected view's data group.
                FormEditor categoryForm = new FormEditor(dataListItem.DataGroup.Id);
                categoryForm.ShowDialog();

                // After the editor closes, the data group is fetched again and searched for the
                // view with the editor's CurrentViewId. If that view is found, a node is added
                // beside the selected one.
                if (categoryForm.IsClosed)
                {
                    DataViewDefinition catGory = MetadataStore.Current.RequireDataGroup(
                        dataListItem.DataGroup.Id);

                    Guid viewId = categoryForm.CurrentViewId;
                    ViewDefinition newData = null;
                    foreach (ViewDefinition view in catGory.DataViews)
                    {
                        if (view.Id == viewId)
                        {
                            newData = view;
                            break;
                        }
                    }

                    if (newData != null)
                    {
                        TreeNode newNode = CreateNode(newData);
                        // A top-level selected node has no parent, so the tree's own nodes are
                        // used then; AddNodes puts every node at the top level.
                        (treeItem.Parent == null ? this.NodeTree.Nodes : treeItem.Parent.Nodes).Add(newNode);
                    }
                }
            }
        }

        /// <summary>
        /// OnNewItemClick
        /// </summary>
        public void OnNewItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem tmni = sender as ToolStripMenuItem;

            // The entity is the one ShowContextMenu put in the Tag.
            Entity d = tmni.Tag as Entity;

            OpenForm(d);
        }

        /// <summary>
        /// OnRefreshClick
        /// </summary>
        public void OnRefreshClick(object sender, EventArgs e)
        {
            MainForm bf = this.FindForm() as MainForm;

            // The Refresh entry saves MainForm's active view.
            IEditorView sb = bf.ActiveView;
            
            sb.Save();
        }

        /// <summary>
        /// OnHideClick
        /// </summary>
        public void OnHideClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            TreeNode treeNode = mi.Tag as TreeNode;
            ViewDefinition item = this.SelectedItem;

            HideItem(this, item);
        }

        /// <summary>
        /// UnhideItem
        /// </summary>
        public void UnhideItem(object sender, ViewDefinition item)
        {
            // Unhiding clears the flag both on the in-memory view and in the stored dataview, then
            // puts a node back in the tree.
            item.IsHidden = false;

            // Apply the changes
            ModelWorkspace category = new ModelWorkspace(MetadataStore.ModelIndex["form"]);
            ViewWrapper dataView = ViewWrapper.FromItem(category.GetTree(category.Model.Entities["dataview"], item.Id, 15));
            dataView.IsHidden = false;
            category.Close();

            // Lay down in the list
            ViewDefinition sitem = null;
            // Walks ItemList up to the item and keeps the last visible view before it. For
            // example, with ItemList [A, B (hidden), C], unhiding C gives A.
            foreach (ViewDefinition d in ItemList)
            {
                if (d.Id == item.Id) break;
                if (!d.IsHidden) sitem = d;
            }

            // Add to the view
            TreeNode node = CreateNode(item);

            // When no earlier view is visible, the node goes in at index 1.
            if (sitem == null)
                this.NodeTree.Nodes.Insert(1, node);
            else
            {
                int nodePosition = 0;
                // Counts top-level nodes up to the predecessor's node and inserts right after it.
                // For example, with A at index 0, C goes to index 1.
                foreach (TreeNode n in this.NodeTree.Nodes)
                {
                    ViewDefinition d = n.Tag as ViewDefinition;
                    if (d.Id == sitem.Id)
                        break;
                    nodePosition++;
                }
                this.NodeTree.Nodes.Insert(nodePosition + 1, node);
            }
        }

        /// <summary>
        /// HideItem
        /// </summary>
        public void HideItem(object sender, ViewDefinition item)
        {
            // Hiding sets the flag in memory and in the stored dataview, then removes the first
            // top-level node with the same id. The loop stops right after that removal.
            item.IsHidden = true;

            // Retrieve the dataview
            ModelWorkspace category = new ModelWorkspace(MetadataStore.ModelIndex["form"]);
            ViewWrapper dataView = ViewWrapper.FromItem(category.GetTree(category.Model.Entities["dataview"], item.Id, 15));
            dataView.IsHidden = true;
            category.Close();

            // Remove from the view
            foreach (TreeNode node in this.NodeTree.Nodes)
            {
                ViewDefinition d = node.Tag as ViewDefinition;
                if (d.Id == item.Id)
                {
                    this.NodeTree.Nodes.Remove(node);
                    break;
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, which owns the context menu, before the base class
            // disposes the control.
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tree and its menu, sets OwnerDrawText so DrawNode paints the labels,
        /// connects every handler, and runs LoadTree on Load.
        /// </summary>
        public void InitializeComponent()
        {
            this.Components = new System.ComponentModel.Container();
            this.NodeTree = new System.Windows.Forms.TreeView();
            this.NodeMenu = new System.Windows.Forms.ContextMenuStrip(this.Components);
            this.NewItemMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NodeMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // NodeTree
            // 
            this.NodeTree.AllowDrop = true;
            this.NodeTree.BorderStyle = BorderStyle.None;
            this.NodeTree.Dock = DockStyle.Fill;
            this.NodeTree.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.NodeTree.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NodeTree.ItemHeight = NodeHeight;
            this.NodeTree.LabelEdit = true;
            this.NodeTree.Location = new System.Drawing.Point(0, 0);
            this.NodeTree.Name = "treeView1";
            this.NodeTree.ShowLines = false;
            this.NodeTree.Size = new System.Drawing.Size(150, 150);
            this.NodeTree.TabIndex = 0;
            this.NodeTree.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDragDrop);
            this.NodeTree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.HandleDrawNode);
            this.NodeTree.DragOver += new System.Windows.Forms.DragEventHandler(this.HandleDragOver);
            this.NodeTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.HandleLabelEdit);
            this.NodeTree.DragLeave += new System.EventHandler(this.HandleDragLeave);
            this.NodeTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnNodeSelected);
            this.NodeTree.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.HandleGiveFeedback);
            this.NodeTree.DragEnter += new System.Windows.Forms.DragEventHandler(this.HandleDragEnter);
            this.NodeTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
            // 
            // NodeMenu
            // 
            this.NodeMenu.Items.AddRange(new ToolStripItem[] {
            this.NewItemMenuItem,
            this.RefreshMenuItem,
            this.HideMenuItem});
            this.NodeMenu.Name = "ctxMenuDataList";
            this.NodeMenu.Size = new System.Drawing.Size(113, 70);
            // 
            // NewItemMenuItem
            // 
            this.NewItemMenuItem.Image = Zalvifen.Pim.Properties.Resources.new16;
            this.NewItemMenuItem.Name = "tmniNewItem";
            this.NewItemMenuItem.Size = new System.Drawing.Size(112, 22);
            this.NewItemMenuItem.Text = "New";
            this.NewItemMenuItem.Click += new System.EventHandler(this.OnNewItemClick);
            // 
            // RefreshMenuItem
            // 
            this.RefreshMenuItem.Image = global::Zalvifen.Pim.Properties.Resources.refresh16;
            this.RefreshMenuItem.Name = "tmniRefresh";
            this.RefreshMenuItem.Size = new System.Drawing.Size(112, 22);
            this.RefreshMenuItem.Text = "Refresh";
            this.RefreshMenuItem.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // HideMenuItem
            // 
            this.HideMenuItem.Name = "tmniHide";
            this.HideMenuItem.Size = new System.Drawing.Size(112, 22);
            this.HideMenuItem.Text = "Hide";
            this.HideMenuItem.Click += new System.EventHandler(this.OnHideClick);
            // 
            // DataTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.NodeTree);
            this.Name = "DataList";
            this.Load += LoadTree;
            this.NodeMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
