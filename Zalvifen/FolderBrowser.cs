using System;
using System.Windows.Forms;

namespace Zalvifen
{
	/// <summary>
	/// Tree of folders. The top-level folders are loaded when the control loads; a node's
	/// children are loaded one level ahead, so every shown node that has subfolders shows its
	/// expand button.
	/// </summary>
	public class FolderBrowser : UserControl
	{
		public TreeView Tree;

		/// <summary>
		/// The node AfterSelect last reported. Mono's TreeView reports no selection once its handle
		/// is destroyed (a closed dialog's tree); Windows' still reports it.
		/// </summary>
		TreeNode lastSelected;

		public FolderBrowser()
		{
			Tree = new TreeView();
			this.SuspendLayout();
			Tree.Dock = DockStyle.Fill;
			Tree.HideSelection = false;
			Tree.Name = "folderTree";
			Tree.TabIndex = 0;
			Tree.BeforeExpand += new TreeViewCancelEventHandler(OnBeforeExpand);
			Tree.AfterSelect += new TreeViewEventHandler(OnAfterSelect);
			this.Controls.Add(Tree);
			this.Name = "FolderBrowser";
			this.ResumeLayout(false);
		}

		public TreeNode SelectedNode
		{
			get { return Tree.SelectedNode != null || Tree.IsHandleCreated ? Tree.SelectedNode : lastSelected; }
		}

		/// <summary>
		/// The selected folder, or null when nothing is selected.
		/// </summary>
		public EntityKey SelectedRecord
		{
			get
			{
				FolderTreeNode node = SelectedNode as FolderTreeNode;
				return node == null ? null : node.FolderItem;
			}
		}

		public bool HasSelection()
		{
			return Tree.SelectedNode != null;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Trees that were filled before they loaded keep their nodes.
			if (Tree.Nodes.Count == 0)
			{
				AddNodes(Tree.Nodes, GetChildFolders(null));
				ExpandNodes(Tree.Nodes);
			}
		}

		public virtual void RefreshTree()
		{
			Tree.Nodes.Clear();
			AddNodes(Tree.Nodes, GetChildFolders(null));
			ExpandNodes(Tree.Nodes);
		}

		/// <summary>
		/// The folders directly under a folder, or the top-level folders for a null key; folders
		/// tied to an item and deleted folders are left out.
		/// </summary>
		public virtual WorkingCollectionBase GetChildFolders(EntityKey parent)
		{
			QueryPlan plan = new QueryPlan(AppConstants.FolderItem, 256);
			if (EntityKey.AreEqual(parent, null))
				plan.AddNullCondition(AppConstants.ParentFolder);
			else
				plan.AddValueCondition(AppConstants.ParentFolder, parent.Id);
			plan.AddNullCondition(AppConstants.ParentItem);
			plan.AddValueCondition((IRowCollection)AppConstants.FolderItem.Attributes["isdeleted"], false);
			ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
			return workspace.Compile(plan);
		}

		public FolderTreeNode CreateNode(DomainObject folder)
		{
			return new FolderTreeNode(this, folder);
		}

		/// <summary>
		/// Adds a node per folder; a null list adds nothing.
		/// </summary>
		public void AddNodes(TreeNodeCollection nodes, WorkingCollectionBase folders)
		{
			if (folders == null) return;
			foreach (DomainObject folder in folders)
				nodes.Add(CreateNode(folder));
		}

		/// <summary>
		/// Fills in the children of every node not filled yet.
		/// </summary>
		public void ExpandNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				FolderTreeNode folderNode = node as FolderTreeNode;
				if (folderNode == null || folderNode.IsLoaded) continue;
				AddNodes(folderNode.Nodes, GetChildFolders(folderNode.FolderItem));
				folderNode.IsLoaded = true;
			}
		}

		public void OnBeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			ExpandNodes(e.Node.Nodes);
		}

		public void OnAfterSelect(object sender, TreeViewEventArgs e)
		{
			lastSelected = e.Node;
		}

		/// <summary>
		/// Reads the node's children again.
		/// </summary>
		public virtual void ReloadNode(FolderTreeNode node)
		{
			node.Nodes.Clear();
			AddNodes(node.Nodes, GetChildFolders(node.FolderItem));
			node.IsLoaded = true;
			if (node.IsExpanded) ExpandNodes(node.Nodes);
		}

		public void ReloadSelected()
		{
			FolderTreeNode node = Tree.SelectedNode as FolderTreeNode;
			if (node != null) ReloadNode(node);
		}

		/// <summary>
		/// Selects the node of a folder among the nodes loaded so far.
		/// </summary>
		public void SelectFolder(object sender, EntityKey folder)
		{
			TreeNode node = FindNode(Tree.Nodes, folder);
			if (node != null) Tree.SelectedNode = node;
		}

		public TreeNode FindNode(TreeNodeCollection nodes, EntityKey folder)
		{
			foreach (TreeNode node in nodes)
			{
				FolderTreeNode folderNode = node as FolderTreeNode;
				if (folderNode != null && folderNode.FolderItem.Id == folder.Id) return node;
				TreeNode found = FindNode(node.Nodes, folder);
				if (found != null) return found;
			}
			return null;
		}
	}
}
