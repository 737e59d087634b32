/*
 * A folder tree that connects its tree to the main form and keeps its nodes in step with folder
 * changes. Tree events, wired in OnLoad, tell MainForm about activation and selection, and the
 * Delete key deletes the selected folder. Overrides of the base drop rules decide where a dragged
 * folder may land. RemoveFolder and UpdateFolder take an entity key, query the folder with its
 * deleted flag and name, and locate nodes with a depth-first search that matches FolderItem.Id
 * against the object's Uuid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalvifen
{
    public class FolderTreeControl : FolderControl
    {
        /// <summary>
        /// Container for designer components, disposed in Dispose.
        /// </summary>
        public System.ComponentModel.IContainer Components = null;

        /// <summary>
        /// Tree is used by the initializer here in the constructor, so it must already exist when
        /// the base constructor returns.
        /// </summary>
        public FolderTreeControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent11();
        }


        public void SetFont(System.Drawing.Font font)
        {
            this.Font = font;
            Tree.Font = font;
        }

        /// <summary>
        /// Passes the selected node to CreateFolder, or null when nothing is selected. A selected
        /// node that is not a FolderTreeNode also arrives as null through the as cast.
        /// </summary>
        public void RefreshSelection()
        {
            if (Tree.SelectedNode != null)
            {
                FolderTreeNode node = Tree.SelectedNode as FolderTreeNode;
                this.CreateFolder(node);
            }
            else
            {
                this.CreateFolder(null);
            }
        }

        public void DeleteSelected()
        {
            DeleteSelectedFolder();
        }

        public void ReloadTree()
        {
            RefreshTree();
        }

        /// <summary>
        /// The handlers are attached on load rather than in the constructor, so focus, selection
        /// and key events from the tree reach the form only after the control has loaded.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Tree.GotFocus += new System.EventHandler(HandleGotFocus);
            Tree.AfterSelect += new TreeViewEventHandler(HandleAfterSelect);
            Tree.PreviewKeyDown += new PreviewKeyDownEventHandler(HandleKeyDown);
        }

        /// <summary>
        /// Only Delete is acted on. PreviewKeyDown sees the key before the tree's own key handling
        /// does.
        /// </summary>
        public void HandleKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Keys key = e.KeyCode;

            switch (key)
            {
                case Keys.Delete:
                    this.DeleteSelected();
                    break;
            }//switch
        }

        public void HandleAfterSelect(object sender, TreeViewEventArgs e)
        {
            MainForm form = this.FindForm() as MainForm;
            if (form != null)
            {
                // Selections made while a drag is in progress do not activate the folder.
                if (!dragInProgress) form.OnItemActivated(this, e);
            }
        }

        public void HandleGotFocus(object sender, System.EventArgs e)
        {
            MainForm form = this.FindForm() as MainForm;
            if (form != null)
            {
                if (Tree.SelectedNode != null)
                {
                    // The direct cast expects every node to be a FolderTreeNode.
                    FolderTreeNode node = (FolderTreeNode)Tree.SelectedNode;
                    FolderView view = form.ActiveView as FolderView;
                    // Activation is skipped when the active view already shows the selected
                    // folder, so refocusing the tree does not reopen it. The selection change
                    // below is raised in every case, even with no selected node.
                    if (view == null || view.Folder.Id != node.FolderItem.Id) form.OnItemActivated(this, e);
                }
                form.OnSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Compares identities only: returns false when source and target are the same folder, and
        /// true otherwise, including when source is null. Target must not be null when source is
        /// set.
        /// </summary>
        public bool IsSameParentFolder(FolderTreeNode source, FolderTreeNode target)
        {
            bool result = true;

            if (source != null)
            {
                //If the source is same as the selected, prohibit dropping
                if (target.FolderItem.Id == source.FolderItem.Id)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false when source is null and target is a root node, and true when source is
        /// null and target has a parent. With a source, the drop is refused if the target is the
        /// source itself, a direct child of the source, or an ancestor of the source found by
        /// walking up its parents. Example: for Root &gt; A &gt; B, dragging B onto Root is refused
        /// by that walk, and dragging A onto B is refused because B's parent is A.
        /// </summary>
        public bool IsDescendant(FolderTreeNode source, FolderTreeNode target)
        {
            bool result = true;
            if (!(source != null || target.Parent != null)) result = false;
            else
            {

                if (source != null)
                {
                    //If the source is same as the selected, prohibit dropping
                    if (target.FolderItem.Id == source.FolderItem.Id)
                    {
                        result = false;
                    }
                    else
                    {
                        //If the target is a child folder of the source, prohibit dropping
                        FolderTreeNode targetParent = target.Parent as FolderTreeNode;
                        if (targetParent != null && targetParent.FolderItem.Id == source.FolderItem.Id)
                        {
                            result = false;
                        }
                        else
                        {
                            while (source.Parent != null)
                            {
                                if (source.Parent.Equals(target))
                                {
                                    result = false;
                                    break;
                                }
                                source = source.Parent as FolderTreeNode;
                            }
                        }
                    }
                }
            }
            return result;
        }

        public bool CanDropOutsideTree(FolderTreeNode source, FolderTreeNode target)
        {
            return true;
        }

        /// <summary>
        /// The check applies only when the target's tree view sits directly in a FolderTreeControl.
        /// Any other host falls through to CanDropInsideTree, which always allows the drop.
        /// </summary>
        public override bool IsDescendantOf(FolderTreeNode source, FolderTreeNode target)
        {
            FolderTreeControl owner = target.TreeView.Parent as FolderTreeControl;
            if (owner != null)
                return this.IsDescendant(source, target);
            else
                return CanDropInsideTree(source, target);
        }

        public bool CanDropInsideTree(FolderTreeNode source, FolderTreeNode target)
        {
            return true;
        }

        /// <summary>
        /// Uses the same dispatch as IsDescendantOf. Folder trees use IsSameParentFolder; other
        /// hosts use CanDropOutsideTree, which always returns true.
        /// </summary>
        public override bool CanMoveBetween(FolderTreeNode source, FolderTreeNode target)
        {
            FolderTreeControl owner = target.TreeView.Parent as FolderTreeControl;
            if (owner != null)
                return this.IsSameParentFolder(source, target);
            else
                return CanDropOutsideTree(source, target);
        }

        /// <summary>
        /// Accepts any non-null target; the item keys are not inspected.
        /// </summary>
        public override bool CanDropItems(FolderTreeNode target, EntityKey[] items)
        {
            if (target == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Pre-order depth-first search. With a null start it tries each root in turn; otherwise it
        /// checks the start node before its children. It returns the first match, or null. Each
        /// visited node is cast directly to FolderTreeNode.
        /// </summary>
        public System.Windows.Forms.TreeNode FindNodeByGuid(DomainObject item, System.Windows.Forms.TreeNode startNode)
        {
            if (startNode == null)
            {
                foreach (System.Windows.Forms.TreeNode node in Tree.Nodes)
                {
                    System.Windows.Forms.TreeNode found = this.FindNodeByGuid(item, node);
                    if (found != null) return found;
                }
                return null;
            }
            else
            {
                FolderTreeNode folderNode = (FolderTreeNode)startNode;
                if (folderNode.FolderItem.Id == item.Uuid) return folderNode;
                else
                {
                    foreach (System.Windows.Forms.TreeNode child in startNode.Nodes)
                    {
                        System.Windows.Forms.TreeNode found = this.FindNodeByGuid(item, child);
                        if (found != null) return found;
                    }
                    return null;
                }
            }
        }

        public void RemoveFolder(object sender, EntityKey key)
        {
            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject folder = workspace.Query(key, "isdeleted", "foldername");
            // Returns early unless IsDeleted reports true for the folder. UpdateFolder uses the
            // opposite guard.
            if (!ShellUtilities.IsDeleted(folder)) return;

            // A null parent reference means a root folder, so the whole tree is searched.
            // Otherwise the parent node is found first and the search is limited to its subtree.
            // If the parent node is not in the tree, nothing is removed.
            if (folder["parentfolder"] == null)
            {
                System.Windows.Forms.TreeNode node = this.FindNodeByGuid(folder, null);
                if (node != null) Tree.Nodes.Remove(node);
            }
            else
            {
                EntityKey parentKey = folder["parentfolder"] as EntityKey;
                DomainObject parentFolder = workspace.Query(parentKey);
                System.Windows.Forms.TreeNode parentNode = this.FindNodeByGuid(parentFolder, null);
                if (parentNode != null)
                {
                    System.Windows.Forms.TreeNode node = this.FindNodeByGuid(folder, parentNode);
                    if (node != null) parentNode.Nodes.Remove(node);
                }
            }
        }

        public void UpdateFolder(object sender, EntityKey key)
        {
            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject folder = workspace.Query(key, "isdeleted", "foldername");
            if (ShellUtilities.IsDeleted(folder)) return;
            System.Windows.Forms.TreeNode node = this.FindNodeByGuid(folder, null);
            // An existing node is only renamed. A missing node is created under its parent, or at
            // the root when there is no parent, and is skipped if the parent node is absent. A parent
            // node that has not read its children yet reads them all instead, the new one among them.
            // A new node reads its own children at the top level or under an expanded parent.
            if (node != null) node.Text = folder["foldername"].ToString();
            else
            {
                if (folder["parentfolder"] == null)
                {
                    FolderTreeNode treeNode = this.CreateNode(folder);
                    Tree.Nodes.Add (treeNode);
                    ExpandNodes(Tree.Nodes);
                }
                else
                {
                    EntityKey parentKey = folder["parentfolder"] as EntityKey;
                    DomainObject parentFolder = workspace.Query(parentKey);
                    System.Windows.Forms.TreeNode parentNode = this.FindNodeByGuid(parentFolder, null);
                    FolderTreeNode parentFolderNode = parentNode as FolderTreeNode;

                    // The base ReloadNode is called directly, so the override below that saves the
                    // active view does not run here.
                    if (parentFolderNode != null && !parentFolderNode.IsLoaded) base.ReloadNode(parentFolderNode);
                    else if (parentFolderNode != null)
                    {
                        FolderTreeNode treeNode = this.CreateNode(folder);
                        parentFolderNode.Nodes.Add(treeNode);
                        if (parentFolderNode.IsExpanded) ExpandNodes(parentFolderNode.Nodes);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads through the base, then saves the active folder view. This expects the control to
        /// sit on a MainForm whose ActiveView is a FolderView, because neither cast result is
        /// checked.
        /// </summary>
        public override void ReloadNode(FolderTreeNode node)
        {
            base.ReloadNode(node);
            MainForm form = this.FindForm() as MainForm;
            FolderView Folder = form.ActiveView as FolderView;
            Folder.Save();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components is disposed only when disposing is true, not on a finalizer call.
            if (disposing)
            {
                if (Components != null)
                {
                    Components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent11()
        {
            // 
            // containerTreeView
            // 
            this.SuspendLayout();
            Tree.LineColor = System.Drawing.Color.Black;
            // 
            // FolderList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "FolderList";
            // ResumeLayout(false) ends the batch of changes without forcing an immediate layout
            // pass.
            this.ResumeLayout(false);

        }
        #endregion

    }
}
