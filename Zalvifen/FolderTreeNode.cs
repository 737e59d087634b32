/*
 * A tree view node for a folder. It stores only the folder's entity key and a flag saying whether
 * its child nodes have been loaded. Cloning a node clones the folder itself in a fresh workspace,
 * so the copy points at a new folder.
 */
using System.Windows.Forms;
using Zalvifen;

namespace Zalvifen
{
    /// <summary>
    /// NavTreeNode 树视图的节点扩展，新加了一些属性
    /// </summary>
    public class FolderTreeNode : TreeNode
    {
        public EntityKey Item;
        public bool loaded = false;
        // 构造函数，根据NavFolderBO生成节点
        public FolderTreeNode(FolderBrowser cfolder, DomainObject folder)
        {
            Text = folder.ToString();
            // Only the key is kept, so the node holds no reference to the domain object or to its
            // workspace.
            Item = DomainObject.GetId(folder);
            // A folder not stored yet has no child folders to read.
            loaded = folder.IsCreated;
        }

        protected FolderTreeNode(FolderTreeNode node)
        {
            loaded = false;//不能预加载，会导致统计错误。

            Text = node.Text;

            // A separate workspace on the same model is opened, used to load and copy the folder,
            // and then closed.
            ModelWorkspace context = new ModelWorkspace(node.FolderItem.Entity.Model);
            DomainObject source = context[node.FolderItem];
            // The new node refers to the newly created folder's key, not to the original's.
            Item = DomainObject.GetId(FolderOps.CloneFolder(context, source));

            context.Close();
        }

        public EntityKey FolderItem
        {
            get { return Item; }
            set { Item = value; }
        }

        public bool IsLoaded
        {
            get { return loaded; }
            set { loaded = value; }
        }
        public override object Clone()
        {
            FolderTreeNode clonedItem = new FolderTreeNode(this);
            return clonedItem;
        }
    }
}
