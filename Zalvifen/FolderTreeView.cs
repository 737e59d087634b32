/*
 * Shows the folders under an item's private folder as a tree and handles creating, removing,
 * moving and dropping folders, items and documents. LoadFolder stores the current item and parent
 * folder, reaches the item's private folder through its "itembase" field, queries folders whose
 * parent folder is that folder and whose parent item is null, and rebuilds the tree; RefreshTree
 * repeats this with the stored keys. Drag and drop checks dispatch on whether the target tree's
 * parent is a FolderTreeControl. A null node or destination stands for the tree root, which maps
 * to the private folder. Each operation opens its own ModelWorkspace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Zalvifen.Pim;

namespace Zalvifen
{
    //=========================================================================
    public class FolderTreeView : FolderControl
    {
        /// <summary>
        /// Item whose private folder is shown; set by LoadFolder and dereferenced through
        /// CurrentFolderItem by the root-level operations, so LoadFolder must run before them.
        /// </summary>
        public EntityKey CurrentFolder;
        public EntityKey ParentFolder;

        // Constructor ========================================================
        public FolderTreeView()
        {
            Tree.ShowLines = false;
			Tree.ShowPlusMinus = true;
            // Lets a left click on empty space clear the selection, so a later create goes to the
            // root.
            Tree.MouseDown += new System.Windows.Forms.MouseEventHandler(OnTreeMouseDown);
        }
        //---------------------------------------------------------------------

        // Command functions ==================================================
        public override void RefreshTree()
        {
            base.RefreshTree();
            // Reloads with the keys saved by the last LoadFolder, so it requires a prior
            // LoadFolder call.
            LoadFolder(CurrentFolder, ParentFolder);
        }
        //---------------------------------------------------------------------
        public void CreateFolderUnderSelected()
        {
            // With no selection the node is null and CreateFolder creates a root-level folder; a
            // selected node of another type throws InvalidCastException on the cast.
            CreateFolder((FolderTreeNode)Tree.SelectedNode);
        }
        //---------------------------------------------------------------------
        public void DeleteSelectedFolder2()
        {
            Entity folderEntity = AppConstants.FolderItem;
            // With no FolderTreeNode selected, the method does nothing.
            FolderTreeNode node = Tree.SelectedNode as FolderTreeNode;
            if (node != null)
            {
                ModelWorkspace ws = new ModelWorkspace(folderEntity.Model);
                System.Collections.Generic.List<EntityKey> tobeDelFileByRecycles = new System.Collections.Generic.List<EntityKey>();
                tobeDelFileByRecycles.Clear();
                // The parent folder key is read before the node is removed so it can be reported
                // to OnDropCompleted afterwards.
                EntityKey parentFolder = ws[node.FolderItem]["parentfolder"] as EntityKey;
                // A root-level folder has no parent folder, so OnDropCompleted then receives an
                // empty array.
                if (EntityKey.AreNotEqual(parentFolder, null)) tobeDelFileByRecycles.Add(parentFolder);
                ws.Refresh(node.FolderItem);
                ws.Close();
                // Picks the next selection before Remove detaches the node: its parent, else the
                // previous sibling, else the next sibling, else null.
                var next = node.Parent != null ? node.Parent : node.PrevNode != null ? node.PrevNode : node.NextNode != null ? node.NextNode : null;
                // If the chosen neighbour is not a FolderTreeNode, the selection ends up cleared.
                var parentNode = next as FolderTreeNode;
                node.Remove();
                Tree.SelectedNode = parentNode;
                OnDropCompleted(tobeDelFileByRecycles.ToArray());
            }
        }
        //---------------------------------------------------------------------
        // CreateFolder ==============================================================
        public override void CreateFolder(FolderTreeNode node)
		{
            Entity folderEntity = AppConstants.FolderItem;
            ModelWorkspace ws = new ModelWorkspace(folderEntity.Model);
            // The new folder record is initialized before its parent fields are set.
            DomainObject wb = ws.CreateNew(folderEntity);
            FolderOps.InitializeFolder(wb);

            // With a node, the new folder becomes its child and copies the node folder's
            // "parentitem"; without one, it goes under the current item's private folder with the
            // item base as parent item.
            if (node != null)
            {
                wb["parentfolder"] = ws.FindOrCreate(node.FolderItem);
                wb["parentitem"] = ws[node.FolderItem]["parentitem"];
                // In quick mode the node is added at once and label editing starts; otherwise the
                // editor dialog runs and the node is added only on OK.
                if (Zalvifen.Pim.PimSettings.Default.createfolderquickly)
                {
                    FolderTreeNode ns = CreateNode(wb);
                    node.Nodes.Add(ns);
                    // Expanding the parent makes the new child visible for in-place label editing.
                    if (!node.IsExpanded) node.Expand();
                    ns.BeginEdit();
                }
                else
                {
                    PimObjectForm wb_frm = new PimObjectForm(wb);
                    if (wb_frm.ShowEditorDialog(true) == DialogResult.OK)
                    {
                        FolderTreeNode ns = CreateNode(wb);
                        node.Nodes.Add(ns);
                    };
                }
            }
            else
            {
                wb["parentfolder"] = ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"];
                wb["parentitem"] = ws[CurrentFolderItem].Fields["itembase"];
                if (Zalvifen.Pim.PimSettings.Default.createfolderquickly)
                {
                    FolderTreeNode ns = CreateNode(wb);
                    Tree.Nodes.Add(ns);
                    ns.BeginEdit();
                }
                else
                {
                    PimObjectForm wb_frm = new PimObjectForm(wb);
                    if (wb_frm.ShowEditorDialog(true) == DialogResult.OK)
                    {
                        FolderTreeNode ns = CreateNode(wb);
                        Tree.Nodes.Add(ns);
                    };
                }
            }
            // The workspace is closed in every branch, including when the dialog is cancelled.
            ws.Close();
		}
       
        #region Mouse handlers
        //---------------------------------------------------------------------
        public void OnTreeMouseDown(object sender, MouseEventArgs e)
        {
            // Only left clicks that hit no FolderTreeNode clear the selection.
            if (e.Button == MouseButtons.Left)
            {
                TreeViewHitTestInfo hitInfo = Tree.HitTest(e.Location);
                FolderTreeNode node = hitInfo.Node as FolderTreeNode;

                if (node == null)
                {
                    Tree.SelectedNode = null;

                    ModelWorkspace ws = new ModelWorkspace(CurrentFolderItem.Entity.Model);
                    DomainObject privateFolder = ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"];
                }
            }
        }

        #endregion

        //
        //---------------------------------------------------------------------
        // GetChildFolders ---------------------------------------------------
        public override WorkingCollectionBase GetChildFolders(EntityKey essenceWbo)
        {
			//create the filter
			QueryPlan fr = new QueryPlan(AppConstants.FolderItem, 0x0100);

			// A null parent key returns null without running a query; otherwise the filter keeps
			// folders under that parent that have no parent item.
			if(EntityKey.AreNotEqual(essenceWbo, null))
			{
				fr.AddValueCondition(AppConstants.ParentFolder, essenceWbo.Id);
				fr.AddNullCondition(AppConstants.ParentItem);
			}
			else return null;

            //create the filterResult
            ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
			return ws.Compile(fr);
		}
        //####################################################################
        // Node manipulation methods
        //===================================================================
      
        public EntityKey CurrentFolderItem { get { return CurrentFolder; } }

        public bool CanDropOnSameFolder(FolderTreeNode node, FolderTreeNode targetNode)
        {
            // Precondition: the target tree's parent must be a FolderTreeView, or parentTree is
            // null and the next line throws.
            FolderTreeView parentTree = (targetNode.TreeView.Parent) as FolderTreeView;

            //test old itembase 
            if (parentTree.CurrentFolderItem.Id != CurrentFolderItem.Id) return true;

            bool ok = true;
            //check double same destination
            if (node != null && targetNode.FolderItem.Id == node.FolderItem.Id) ok = false;
            return ok;
        }
        /// <summary>
        /// Within the same tree it refuses a root drop onto a root-level target, a drop onto the
        /// same folder, a drop onto the source's own direct child, and a drop onto any ancestor of
        /// the source.
        /// </summary>
        public bool CanDropInTree(FolderTreeNode sourceNode, FolderTreeNode targetNode)
        {
            FolderTreeView parentTree = (targetNode.TreeView.Parent) as FolderTreeView;
            //test old itembase 
            if (parentTree.CurrentFolderItem.Id != CurrentFolderItem.Id) return true;
            bool ok = true;
            //is the first item in container
            if (sourceNode == null && targetNode.Parent == null) ok = false;
            else
            {
                //---- check the targetListNode is not a member to the transferListNode
                if (sourceNode != null)
                {
                    //check sibling
                    if (targetNode.FolderItem.Id == sourceNode.FolderItem.Id)
                    {
                        ok = false;
                    }
                    else
                    {
                        //check parents
                        FolderTreeNode srcParent = (targetNode.Parent) as FolderTreeNode;
                        // Target's parent is the source, meaning the target is the source's direct
                        // child.
                        if (srcParent != null && srcParent.FolderItem.Id == sourceNode.FolderItem.Id) ok = false; 
                        else
                        {

                            // Walks up from the source; for source C under A, then B, and target
                            // A, it checks C.Parent = B, then B.Parent = A, which matches and
                            // refuses the drop.
                            FolderTreeNode targetParent = sourceNode;
                            while (targetParent.Parent != null)
                            {
                                if (targetParent.Parent.Equals(targetNode))
                                {
                                    ok = false; break;
                                }
                                targetParent = (targetParent.Parent) as FolderTreeNode;
                            }
                        }
                    }
                }
            }
            return ok;
        }
        /// <summary>
        /// Accepts every pair; used for targets inside a FolderTreeControl.
        /// </summary>
        public bool IsDropAllowed(FolderTreeNode sourceNode, FolderTreeNode TargetNode)
        {
            return true;
        }
        public bool IsDropAllowedFallback(FolderTreeNode sourceNode, FolderTreeNode TargetNode)
        {
            return true;
        }
        /// <summary>
        /// When the target tree's parent is a FolderTreeControl the result is always true;
        /// otherwise the full CanDropInTree rules apply.
        /// </summary>
        public override bool IsDescendantOf(FolderTreeNode sourceNode, FolderTreeNode TargetNode)
        {
            FolderTreeControl parentTree = (TargetNode.TreeView.Parent) as FolderTreeControl;
            if (parentTree != null) return IsDropAllowedFallback(sourceNode, TargetNode);
            else return CanDropInTree(sourceNode, TargetNode);
        }
        /// <summary>
        /// When the target tree's parent is a FolderTreeControl the result is always true;
        /// otherwise only a folder dropped on itself is refused.
        /// </summary>
        public override bool CanMoveBetween(FolderTreeNode sourceNode, FolderTreeNode targetNode)
        {
            FolderTreeControl parentTree = (targetNode.TreeView.Parent) as FolderTreeControl;
            if (parentTree != null) return IsDropAllowed(sourceNode, targetNode);
            else return CanDropOnSameFolder(sourceNode, targetNode);
        }
        /// <summary>
        /// A moved node re-parents its folder under the target's folder; a null node instead sets
        /// the target folder's parent to the current item's private folder.
        /// </summary>
        public override void OnNodeMoved(FolderTreeNode xferingNode, FolderTreeNode targetNode)
        {
            if (xferingNode != null)
            {
                FolderOps.SetParentFolder(xferingNode.FolderItem, targetNode.FolderItem);
            }
            else
            {
                ModelWorkspace ws = new ModelWorkspace(CurrentFolderItem.Entity.Model);
                ws[targetNode.FolderItem]["parentfolder"] = ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"];
                ws.Close();                    
            }
        }
        /// <summary>
        /// A null transferring node stands for the root, so the target folder is moved under the
        /// private folder; other cases go to the base class.
        /// </summary>
        public override void OnNodeDropped(FolderTreeNode xferingNode, FolderTreeNode sourceNode, FolderTreeNode targetNode)
        {
            if (xferingNode == null)
            {
                ModelWorkspace ws = new ModelWorkspace(CurrentFolderItem.Entity.Model);
                ws[targetNode.FolderItem]["parentfolder"] = ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"];
                ws.Close();
            }
            else
            {
                base.OnNodeDropped(xferingNode, sourceNode, targetNode);
            }
        }
        /// <summary>
        /// A null destination means the root, so the items go to the private folder and the
        /// selection is cleared.
        /// </summary>
        public override void MoveItems(EntityKey destinationFolder, EntityKey[] selectedBOs)
        {
            if (EntityKey.AreNotEqual(destinationFolder, null))
            {
                FolderOps.AddItemsToFolder(destinationFolder, selectedBOs);

            }
            else
            {
                ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
                EntityKey privateFolder = DomainObject.GetId(ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"]);
                FolderOps.AddItemsToFolder(privateFolder, selectedBOs);
                Tree.SelectedNode = null;
            }
        }
        /// <summary>
        /// Same root handling as MoveItems: a null destination sends the document to the current
        /// item's private folder.
        /// </summary>
        public override void MoveDocuments(EntityKey destinationFolder, Document2 selectedObject, bool isAlways)
        {

            if (EntityKey.AreNotEqual(destinationFolder, null))
            {
                base.MoveDocuments(destinationFolder, selectedObject, isAlways);
            }
            else
            {
                ModelWorkspace ws = new ModelWorkspace(AppConstants.ActiveEntity);
                EntityKey folderBo = DomainObject.GetId(ws[CurrentFolderItem].Fields["itembase"].Fields["privatefolder"]);
                base.MoveDocuments(folderBo, selectedObject, isAlways);
                Tree.SelectedNode = null;
            }             
        }
        /// <summary>
        /// Items may always be dropped, including onto the root.
        /// </summary>
        public override bool CanDropItems(FolderTreeNode node, EntityKey[] selectedBOs)
        {
            return true;
        }

        /// <summary>
        /// A document may be dropped anywhere except its own folder; for example, a document from
        /// folder X dropped on node X gives false, and a drop on the root always gives true.
        /// </summary>
        public override bool CanDropDocument(FolderTreeNode sourceNode, Document2 selectedObject, bool isAlways)
        {
            if (sourceNode == null || selectedObject.SourceFolder.Id != sourceNode.FolderItem.Id)
            {

                return true;
            }
            else
            {
             
                return false;
            }

        }
        #region Node manipulation methods

		//###################################################################
		// Browser specific methods
        //-------------------------------------------------------------------
		// LoadFolder ---------------------------------------------------------
		// Displays private folder hierarchy for specified item
        public void LoadFolder(EntityKey wbo, EntityKey parentFolder)
        {
            // Stored so RefreshTree can reload and the root-level operations can reach the private
            // folder.
            CurrentFolder = wbo;
            ParentFolder = parentFolder;

            ModelWorkspace ws1 = new ModelWorkspace(wbo.Entity.Model);
            // The private folder is reached through the item's "itembase" field.
            DomainObject privateFolder = ws1[wbo].Fields["itembase"].Fields["privatefolder"];
			EntityKey folderBo = DomainObject.GetId(privateFolder);

            WorkingCollectionBase nd = GetChildFolders(folderBo);
            // Clears the tree before adding nodes, so each load replaces the tree instead of
            // appending to it.
            Tree.Nodes.Clear();
            AddNodes(Tree.Nodes, nd);
            ExpandNodes(Tree.Nodes);
        }
    }
    #endregion
}
