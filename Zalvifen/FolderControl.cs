/*
 * Drives a folder tree's drag-and-drop, right-click menus, in-place renaming and folder creation
 * or deletion, and writes the changes through FolderOps and short-lived ModelWorkspace instances.
 * Drag handling runs OnItemDrag, then OnTreeDragEnter and repeated OnTreeDragOver calls, then
 * OnTreeDragDrop or OnTreeDragLeave. These handlers share draggedNode, highlightedNode,
 * dragInProgress and the saved original node colors. Each drag is dispatched by payload type in a
 * fixed order: file names, EntityKey arrays, FolderTreeNode, then Document2, and the Ctrl key
 * picks copy over move. Virtual checks such as CanDropItems, CanDropDocument and IsDescendantOf
 * let subclasses change which drops are accepted.
 */
using Zalvifen.Pim;
namespace Zalvifen
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data;

    #region FolderControl

    public partial class FolderControl : FolderBrowser
    {
        #region Constructors
        /// <summary>
        /// Public constructor
        /// </summary>
        public FolderControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent9();

            // Both start empty; OnItemDrag or OnTreeDragEnter fills draggedNode and OnTreeDragOver
            // fills highlightedNode.
            highlightedNode = null;
            draggedNode = null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Default way of placing dragged entity keys into a folder; DropItems passes a null key
        /// when the drop lands on empty space below the nodes.
        /// </summary>
        public virtual void MoveItems(EntityKey targetFolder, EntityKey[] items)
        {
            FolderOps.AddItemsToFolder(targetFolder, items);
        }

        /// <summary>
        /// Raises DropCompleted with the given keys; the null check skips the call when nobody has
        /// subscribed.
        /// </summary>
        public void OnDropCompleted(EntityKey[] keys)
        {
            if (dropCompleted != null)
                dropCompleted(this, keys);
        }

        /// <summary>
        /// Marks a drag as running and remembers the selected node so it can be reselected after a
        /// drop or leave. It then computes the first drag effect and highlight straight away
        /// instead of waiting for the first DragOver.
        /// </summary>
        public void OnTreeDragEnter(object sender, DragEventArgs e)
        {
            dragInProgress = true;
            //Remember previously selected node
            if (Tree.SelectedNode != null)
            {
                draggedNode = (FolderTreeNode)Tree.SelectedNode;
                // Mono's TreeView reads the cleared node's bounds on the drag's next mouse move
                // and throws, so the selection is cleared on Windows only.
                if (Type.GetType("Mono.Runtime") == null) Tree.SelectedNode = null;
            }
            OnTreeDragOver(sender, e);
        }

        //This determines if a drop in place is possible
        //and what the default drag effect should be.
        public virtual bool CanMoveBetween(FolderTreeNode parent, FolderTreeNode node)
        {
            // Copy checks reuse the move rules, so a folder can be copied exactly where it could
            // be moved.
            return IsDescendantOf(parent, node);
        }

        //This determines if a drop in place is possible
        //and what the default drag effect should be.
        public virtual bool IsDescendantOf(FolderTreeNode parent, FolderTreeNode node)
        {
            // Returns true when moving node under parent is allowed, where a null parent means the
            // top level. It refuses a drop onto the node itself or onto its current parent, moving
            // a top-level node to the top level, and a drop onto one of its own descendants.
            // Example with A > B > C: dragging A onto C walks up from C, reaches A as B's parent
            // and returns false. Dragging C onto A finds that A is not C's parent B; A has no
            // parent, so the loop is skipped and true is returned.
            bool result = true;
            //1. Cannot drop node onto itself
            //2. Cannot drop ancestor onto child
            if (parent != node.Parent && parent != node)
            {
                //catch root drop
                if (parent == null)
                {
                    //If node is already a root node then cancel
                    result = (node.Parent == null ? false : true);
                }
                else
                {
                    //Loop up thru ancestors cancel if dropnode is an ancestor
                    while (parent.Parent != null)
                    {
                        // A match means the target sits inside the dragged subtree, and moving
                        // there would make the folder its own ancestor.
                        if (parent.Parent.Equals(node))
                        {
                            result = false;
                            break;
                        }
                        parent = parent.Parent as FolderTreeNode;
                    }
                }
            }
            else
                result = false;
            return result;
        }

        public virtual void OnNodeMoved(FolderTreeNode newParent, FolderTreeNode movedNode)
        {
            // Persists a move after the tree nodes have been rearranged; a top-level drop passes
            // null as the parent folder.
            FolderOps.SetParentFolder(newParent == null ? null : newParent.FolderItem, movedNode.FolderItem);
        }

        public virtual void OnNodeDropping(FolderTreeNode targetNode, FolderTreeNode sourceNode, FolderTreeNode oldParent)
        {
        }

        public virtual void OnNodeDropped(FolderTreeNode targetNode, FolderTreeNode sourceNode, FolderTreeNode oldParent)
        {
        }

        /// <summary>
        /// Runs on every mouse move during a drag: it sets the allowed effect for the payload and
        /// moves the highlight to the node under the cursor.
        /// </summary>
        public void OnTreeDragOver(object sender, DragEventArgs e)
        {
            System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
            // DragEventArgs gives screen coordinates, so they are converted to the tree's client
            // coordinates before the hit test.
            System.Drawing.Point targetPoint = Tree.PointToClient(point);
            // Retrieve the node at the drop location.
            FolderTreeNode targetNode = (FolderTreeNode)Tree.GetNodeAt(targetPoint);

            //For a file drop
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Files are accepted anywhere, including empty space, because DropFiles also
                // handles a null folder.
                e.Effect = DragDropEffects.Copy;
            }

            else if (e.Data.GetDataPresent(typeof(EntityKey[])))
            {
                // The base CanDropItems refuses every target, so entity-key drags only show an
                // effect in subclasses that override it.
                bool canDrop = CanDropItems(targetNode, (EntityKey[])e.Data.GetData(typeof(EntityKey[])));
                e.Effect = canDrop ? DragDropEffects.Copy : DragDropEffects.None;
            }
            //For a Folder drop
            else if (e.Data.GetDataPresent(typeof(FolderTreeNode)))
            {

                // Retrieve the node that was dragged.
                FolderTreeNode sourceNode = (FolderTreeNode)e.Data.GetData(typeof(FolderTreeNode));

                // With Ctrl held a folder drag offers a copy, otherwise a move. Ctrl is read from
                // ModifierKeys: Mono's X11 drag always reports KeyState 0, Windows' gives both.
                if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    e.Effect = CanMoveBetween(targetNode,
                        sourceNode) ? DragDropEffects.Copy : DragDropEffects.None;
                }
                else
                {
                    e.Effect = IsDescendantOf(targetNode,
                        sourceNode) ? DragDropEffects.Move : DragDropEffects.None;
                }
            }
            else if (e.Data.GetDataPresent(typeof(Document2)))
            {
                bool isCtrlKeyPressed = (Control.ModifierKeys & Keys.Control) != 0;

                Document2 document = (Document2)e.Data.GetData(typeof(Document2));

                // Example: with Ctrl held over an accepted folder the effect is Copy, without Ctrl
                // it is Move, and a refused target gives None either way.
                e.Effect = CanDropDocument(targetNode, document, isCtrlKeyPressed) ? (isCtrlKeyPressed ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None;
            }

            // Select the node currently under the cursor (only for non empty target node)
            if (targetNode != null)
            {
                // Colors are saved only when the highlight moves to a new node. Otherwise repeated
                // DragOver calls on the same node would overwrite the saved originals with the
                // highlight colors.
                if (targetNode != highlightedNode)
                {
                    if (highlightedNode != null)
                    {
                        // The previous node is restored before the new one is painted, so only one
                        // node is highlighted at a time.
                        highlightedNode.BackColor = OriginalBackColor;
                        highlightedNode.ForeColor = OriginalForeColor;
                    }
                    highlightedNode = targetNode;
                    OriginalForeColor = targetNode.ForeColor;
                    OriginalBackColor = targetNode.BackColor;
                    targetNode.BackColor = System.Drawing.SystemColors.Highlight;
                    targetNode.ForeColor = System.Drawing.SystemColors.HighlightText;
                }
            }
                //For some reason dragging outside the treeview
                //may not respond to the dragleave so highlightedNode isn't
                //reset on drop. This will trap that behavior
            else
            {
                if (highlightedNode != null)
                {
                    highlightedNode.BackColor = OriginalBackColor;
                    highlightedNode.ForeColor = OriginalForeColor;
                    highlightedNode = null;
                }
            }

        }

        /// <summary>
        /// Restores the drop target's saved colors and the pre-drag selection, then hands the file
        /// names to FolderOps, with a null folder when the drop lands on empty space.
        /// </summary>
        public void DropFiles(FolderTreeNode folderNode, string[] fileNames)
        {
            if (folderNode != null)
            {
                folderNode.BackColor = OriginalBackColor;
                folderNode.ForeColor = OriginalForeColor;
            }
            //Put it back!!
            Tree.SelectedNode = draggedNode;

            FolderOps.SendNotification(folderNode == null ? null : folderNode.FolderItem, fileNames);
        }


        public void DropItems(FolderTreeNode targetNode, EntityKey[] items)
        {
            // On refusal only the selection and painting are restored, and no keys are moved.
            if (CanDropItems(targetNode, items) == false)
            {
                Tree.SelectedNode = draggedNode;
                Tree.Invalidate();
                return;
            }
            else
            {
                // A drop on empty space passes a null folder key to MoveItems.
                MoveItems(targetNode == null ? null : targetNode.FolderItem, items);
                if (targetNode != null)
                {
                    targetNode.BackColor = Tree.BackColor;
                    targetNode.ForeColor = Tree.ForeColor;
                    Tree.SelectedNode = draggedNode;
                    Tree.Invalidate();
                }
            }
        }

        /// <summary>
        /// Performs a folder drop. It copies when Ctrl was held and CanMoveBetween allows it, and
        /// moves when Ctrl was not held and IsDescendantOf allows it. Any other case leaves the
        /// tree unchanged.
        /// </summary>
        public void MoveNode(FolderTreeNode targetNode, FolderTreeNode sourceNode, bool copy)
        {
            if (copy && CanMoveBetween(targetNode, sourceNode))
            {
                if (targetNode != null)
                {
                    targetNode.BackColor = Tree.BackColor;
                    targetNode.ForeColor = Tree.ForeColor;
                    Tree.SelectedNode = targetNode;
                }
                else if (highlightedNode != null)
                {
                    highlightedNode.BackColor = Tree.BackColor;
                    highlightedNode.ForeColor = Tree.ForeColor;
                }
                // The copy branch only fills a FolderCopier and hands it to TraceHub.RecordMetric;
                // no tree node is created here.
                FolderCopier copier = new FolderCopier();
                copier.Source = targetNode == null ? null : targetNode.FolderItem;
                copier.Target = sourceNode.FolderItem;
                TraceHub.RecordMetric(copier);
            }
            else if (!copy && IsDescendantOf(targetNode, sourceNode))
            {
                // BeginUpdate and EndUpdate suppress repainting while the node is detached and
                // reattached.
                Tree.BeginUpdate();
                TreeNode oldParent = sourceNode.Parent;
                // The node has to leave its current collection before it is added elsewhere,
                // because a TreeNode can belong to only one collection at a time.
                if (oldParent != null)
                    oldParent.Nodes.Remove(sourceNode);
                else
                    sourceNode.TreeView.Nodes.Remove(sourceNode);

                if (targetNode != null)
                {
                    targetNode.BackColor = Tree.BackColor;
                    targetNode.ForeColor = Tree.ForeColor;
                    Tree.SelectedNode = targetNode;
                    targetNode.Nodes.Add(sourceNode);
                    targetNode.Expand();
                }
                else
                {
                    // A null target means empty space, so the node becomes a top-level node and is
                    // itself selected.
                    Tree.Nodes.Add(sourceNode);
                    Tree.SelectedNode = sourceNode;
                }
                Tree.EndUpdate();
                // The new parent is stored only after the visual move is finished and the update
                // block has closed.
                OnNodeMoved(targetNode, sourceNode);
            }
        }

        /// <summary>
        /// Applies a document drop through MoveDocuments, then resets the target's colors and
        /// restores the pre-drag selection.
        /// </summary>
        public void DropDocument(FolderTreeNode targetNode, Document2 document, bool copy)
        {
            MoveDocuments(targetNode == null ? null : targetNode.FolderItem, document, copy);
            if (targetNode != null)
            {
                targetNode.BackColor = Tree.BackColor;
                targetNode.ForeColor = Tree.ForeColor;
                Tree.SelectedNode = draggedNode;
                Tree.Invalidate();
            }
        }

        /// <summary>
        /// Final step of a drag: it clears dragInProgress and dispatches the payload in the same
        /// order as OnTreeDragOver, so the type that chose the effect also chooses the action.
        /// </summary>
        public void OnTreeDragDrop(object sender, DragEventArgs e)
        {
            System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
            System.Drawing.Point targetPoint = Tree.PointToClient(point);
            dragInProgress = false;
            // Retrieve the node at the drop location.
            FolderTreeNode targetNode = Tree.GetNodeAt(targetPoint) as FolderTreeNode;

            //File drop
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                DropFiles(targetNode, fileNames);
            }
            else if (e.Data.GetDataPresent(typeof(EntityKey[])))
            {
                DropItems(targetNode, (EntityKey[])e.Data.GetData(typeof(EntityKey[])));
            }
            //Drop folder
            else if (e.Data.GetDataPresent(typeof(FolderTreeNode)))
            {
                // Retrieve the node that was dragged.
                FolderTreeNode sourceNode = (FolderTreeNode)e.Data.GetData(typeof(FolderTreeNode));
                // Ctrl is read again at drop time, so releasing it just before the drop turns a
                // copy into a move.
                MoveNode(targetNode, sourceNode, (Control.ModifierKeys & Keys.Control) != 0);
            }
            else if (e.Data.GetDataPresent(typeof(Document2)))
            {
                Document2 document = (Document2)e.Data.GetData(typeof(Document2));
                DropDocument(targetNode, document, (Control.ModifierKeys & Keys.Control) != 0);
            }
        }

        /// <summary>
        /// Applies each document entry to the target folder through one ModelWorkspace. Copy adds
        /// plain items to the target's Items collection and clones folders under the target. Move
        /// reassigns the item field named by RootItems.PrimaryTarget, or reparents a folder, and
        /// reports each change to TraceHub.
        /// </summary>
        public virtual void MoveDocuments(EntityKey targetFolderKey, Document2 document, bool copy)
        {
            // A drop on empty space yields a null key, which is ignored.
            if (EntityKey.AreEqual(targetFolderKey, null))
                return;

            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            DomainObject targetFolder = workspace[targetFolderKey];
            ArrayList entries = document.Entries;
            foreach (FolderEntry entry in entries)
            {
                if (copy)
                {
                    if (!entry.IsFolder)
                    {
                        targetFolder.Collections.GetCollection(AppConstants.Items).Add(workspace[entry.PimItem]);
                    }
                    else
                    {
                        DomainObject clonedFolder = FolderOps.CloneFolder(workspace, workspace[entry.PimItem]);
                        clonedFolder["parentfolder"] = targetFolder;
                    }
                }
                else
                {
                    if (!entry.IsFolder)
                    {
                        DomainObject item = workspace[entry.FolderItem];
                        item.Fields.SetValue(AppConstants.RootItems.PrimaryTarget, targetFolder);
                        workspace.Close();
                        TraceHub.NotifyInserted(this, DomainObject.GetId(item));
                    }
                    else
                    {
                        // Walks up from the target's parent along parentfolder links; finding the
                        // moved folder means the target lies inside it, and that entry is skipped.
                        // Example: moving F onto G, where G's parent is C and C's parent is F,
                        // reaches F on the second step, so canMove becomes false.
                        bool canMove = true;
                        DomainObject ancestor = targetFolder.Fields["parentfolder"];
                        while (ancestor != null)
                        {
                            if (ancestor.Uuid == entry.PimItem.Id)
                            {
                                canMove = false;
                                break;
                            }
                            ancestor = ancestor.Fields["parentfolder"];
                        }
                        if (canMove)
                        {
                            workspace[entry.PimItem]["parentfolder"] = targetFolder;
                            workspace.Close();
                            TraceHub.NotifyInserted(this, entry.PimItem);
                        }
                    }
                }
            }
            workspace.Close();
        }

        /// <summary>
        /// Dragging on source node.
        /// </summary>
        public void OnItemDrag(object sender, ItemDragEventArgs itemDragEventArgs)
        {
            // Color changes are batched so the tree repaints once before the drag begins.
            Tree.BeginUpdate();
            //Save the dragged node for processing during drop event
            if (Tree.SelectedNode != null)
            {
                draggedNode = (FolderTreeNode)Tree.SelectedNode;
                // Mono's TreeView reads the cleared node's bounds on the drag's next mouse move
                // and throws, so the selection is cleared on Windows only.
                if (Type.GetType("Mono.Runtime") == null) Tree.SelectedNode = null;
                // The previously selected node is painted with plain tree colors while the dragged
                // item carries the highlight.
                draggedNode.BackColor = Tree.BackColor;
                draggedNode.ForeColor = Tree.ForeColor;
            }

            // The dragged item must be a FolderTreeNode. It is also the drag payload, so
            // OnTreeDragOver and OnTreeDragDrop take the folder branch for it.
            highlightedNode = (FolderTreeNode)itemDragEventArgs.Item;
            highlightedNode.BackColor = System.Drawing.SystemColors.Highlight;
            highlightedNode.ForeColor = System.Drawing.SystemColors.HighlightText;

            Tree.EndUpdate();
            // DoDragDrop blocks until the drop or cancel, and the DragEnter, DragOver, DragDrop
            // and DragLeave handlers run during that call.
            Tree.DoDragDrop(itemDragEventArgs.Item, DragDropEffects.All);
        }

        /// <summary>
        /// May need to know when we leave ctrl region so we can
        /// reset flag for the next time folders are dragged.
        /// </summary>
        public void OnTreeDragLeave(object sender, EventArgs e)
        {
            //Restore previously highlighted node
            if (highlightedNode != null)
            {
                highlightedNode.BackColor = OriginalBackColor;
                highlightedNode.ForeColor = OriginalForeColor;
                highlightedNode = null;
            }
            // Reselects the node that was selected before the drag, since entering the tree
            // cleared the selection on Windows.
            if (draggedNode != null)
            {
                Tree.SelectedNode = draggedNode;
            }
                // Clearing the flag here covers drags that leave the tree without dropping.
                dragInProgress = false;
        }

        /// <summary>
        /// Sets the dragdrop cursor.
        /// </summary>
        public void OnGiveFeedback(object sender, GiveFeedbackEventArgs giveFeedbackEventArgs)
        {
            // The standard system copy, move and no-drop cursors are shown.
            giveFeedbackEventArgs.UseDefaultCursors = true;
        }

        public void OnAfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
        {
            // Label is null when the edit is cancelled, and then nothing is saved.
            if (e.Label != null)
            {
                FolderTreeNode folderNode = (FolderTreeNode)e.Node;
                // The name is written to foldername on the folder loaded into a new workspace.
                // CreateFolder's quick path relies on this handler to store the name typed into a
                // new node.
                ModelWorkspace workspace = new ModelWorkspace(folderNode.FolderItem.Entity.Model);
                DomainObject folder = workspace[folderNode.FolderItem];
                folder["foldername"] = e.Label;
                workspace.Close();
            }
        }

        

        /// <summary>
        /// Opens the folder that was double clicked.
        /// </summary>
        public void OnMouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Hit testing the click point finds the node even when it is not selected; clicks
                // on empty space or on other node types are ignored.
                TreeViewHitTestInfo treeViewHitTestInfo = Tree.HitTest(e.Location);
                FolderTreeNode folderNode = treeViewHitTestInfo.Node as FolderTreeNode;
                if (folderNode != null)
                {
                    ShellUtilities.OpenItemForm(folderNode.FolderItem);
                }
            }
        }


        #endregion

        /// <summary>
        /// Refuses every entity-key drop; subclasses override this to accept them.
        /// </summary>
        public virtual bool CanDropItems(FolderTreeNode target, EntityKey[] items)
        {
            return false;
        }

        /// <summary>
        /// Refuses drops on empty space and drops back onto the document's source folder; every
        /// other folder is accepted.
        /// </summary>
        public virtual bool CanDropDocument(FolderTreeNode target, Document2 document, bool isCtrlKeyPressed)
        {
            if (target == null)
                return false;

            if (document.SourceFolder.Id == target.FolderItem.Id)
                return false;

            return true;
        }


        #region Node Context Menu Handlers
        
        /// <summary>
        /// Selects the node under the cursor on a right click.
        /// </summary>
        public void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A right click selects the node under the cursor, so the highlight matches the node
            // the context menu acts on.
            if (e.Button == MouseButtons.Right)
            {
                TreeViewHitTestInfo treeViewHitTestInfo = Tree.HitTest(e.Location);
                if (treeViewHitTestInfo.Node != null)
                    Tree.SelectedNode = treeViewHitTestInfo.Node;
            }
        }

        /// <summary>
        /// Displays either treeContextMenu or emptyContextMenu
        /// Uses TreeViewHitTestInfo to answer proper context menu
        /// </summary>
        public void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //Double click would produce two of these events
            //so filter left clicks out
            if (e.Button == MouseButtons.Right)
            {
                // Empty space shows the two-item menu. A node gets the folder menu, and the node
                // is stored in Tag for the Create, Delete and Properties handlers.
                TreeViewHitTestInfo treeViewHitTestInfo = Tree.HitTest(e.Location);
                if (treeViewHitTestInfo.Node == null)
                {
                    //No folder under the cursor
                    emptyContextMenu.Show(Tree, e.X, e.Y);
                }
                else
                {
                    treeContextMenu.Tag = treeViewHitTestInfo.Node;
                    treeContextMenu.Show(Tree, e.X, e.Y);
                }
            }
        }


        public void OnCreateFolderClick(object sender, EventArgs e)
        {
            // Tag holds the node that was under the cursor when OnMouseUp opened the menu.
            FolderTreeNode folderNode = (FolderTreeNode)treeContextMenu.Tag;
            CreateFolder(folderNode);
        }

        /// <summary>
        /// Creates a folder under folderNode, or at the top level when folderNode is null. With the
        /// createfolderquickly setting the node is added at once and opened for renaming. Otherwise
        /// the editor dialog is shown, and the node is added only when it returns OK.
        /// </summary>
        public virtual void CreateFolder(FolderTreeNode folderNode)
        {
            Entity folderEntity = AppConstants.FolderItem;
            ModelWorkspace workspace = new ModelWorkspace(folderEntity.Model);
            DomainObject folder = workspace.CreateNew(folderEntity);
            FolderOps.InitializeFolder(folder);
            FolderTreeNode createdFolderNode;
            PimObjectForm fldrTypeFrm;
            if (folderNode != null)
            {
                // The stored parent is set before the node is shown, matching the node's place in
                // the tree.
                folder["parentfolder"] = folderNode.FolderItem;

                if (Zalvifen.Pim.PimSettings.Default.createfolderquickly)
                {
                    createdFolderNode = CreateNode(folder);
                    folderNode.Nodes.Add(createdFolderNode);
                    if (!folderNode.IsExpanded)
                        folderNode.Expand();
                    // Starts an in-place rename; OnAfterLabelEdit stores the typed name.
                    createdFolderNode.BeginEdit();
                }
                else
                {
                    fldrTypeFrm = new PimObjectForm(folder);

                    if (fldrTypeFrm.ShowEditorDialog(true) == DialogResult.OK)
                    {
                        createdFolderNode = CreateNode(folder);
                        folderNode.Nodes.Add(createdFolderNode);
                        if (!folderNode.IsExpanded)
                            folderNode.Expand();
                    }
                }
            }
            else
            {
                if (Zalvifen.Pim.PimSettings.Default.createfolderquickly)
                {
                    createdFolderNode = CreateNode(folder);
                    this.Tree.Nodes.Add(createdFolderNode);
                    createdFolderNode.BeginEdit();
                }
                else
                {
                    fldrTypeFrm = new PimObjectForm(folder);

                    if (fldrTypeFrm.ShowEditorDialog(true) == DialogResult.OK)
                    {
                        createdFolderNode = CreateNode(folder);
                        this.Tree.Nodes.Add(createdFolderNode);
                    }
                }
            }
            // The workspace is closed on every path, including a cancelled dialog.
            workspace.Close();
        }

        public void OnCreateTopFolderClick(object sender, EventArgs e)
        {
            // A null parent makes CreateFolder add the folder at the top level.
            CreateFolder(null);
        }

        /// <summary>
        /// Asks for confirmation only when confirmBeforeDelete is set; a No answer leaves both the
        /// stored folder and the node in place.
        /// </summary>
        public void DeleteFolder(FolderTreeNode node)
        {
            bool deletionconfirmed = true;
            if (Zalvifen.Pim.PimSettings.Default.confirmBeforeDelete)
            {
                string Message = "Are you sure you want send the seletected folder to Recyle Bin?";
                deletionconfirmed = MessageBox.Show(Message, "Confirm Delete", MessageBoxButtons.YesNo) == DialogResult.Yes;
            }

            if (deletionconfirmed)
            {
                // The stored folder is purged first, then the node is removed from the tree.
                FolderOps.PurgeFolder(node.FolderItem);
                node.Remove();
            }
        }

        public void DeleteSelectedFolder()
        {
            // With nothing selected there is nothing to delete.
            if (Tree.SelectedNode == null)
                return;
            FolderTreeNode node = Tree.SelectedNode as FolderTreeNode;
            DeleteFolder(node);
        }

        public void OnDeleteClick(object sender, EventArgs e)
        {
            // Acts on the node stored in Tag by OnMouseUp.
            FolderTreeNode selectedNode = (FolderTreeNode)treeContextMenu.Tag;
            DeleteFolder(selectedNode);
        }


        public void OnRefreshClick(object sender, EventArgs e)
        {
            ReloadSelected();
        }

        /// <summary>
        /// The empty-space menu has no node to act on, so it calls RefreshTree instead of
        /// ReloadSelected.
        /// </summary>
        public void OnZeroRefreshClick(object sender, EventArgs e)
        {
            RefreshTree();
        }

        /// <summary>
        /// Method will display properties viewer
        /// </summary>
        public void OnPropertiesClick(object sender, EventArgs e)
        {
            // Opens the same item form as a double click, for the node the menu was opened on.
            FolderTreeNode folderNode = (FolderTreeNode)treeContextMenu.Tag;
            ShellUtilities.OpenItemForm(folderNode.FolderItem);
        }

        #endregion

    }

    #endregion
}
