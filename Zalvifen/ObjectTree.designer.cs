using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Zalvifen
{
    public class ObjectTree : UserControl
    {
        #region 常量定义

        //字体
        public const String FontFamilyName = "Verdana";
        public const float FontSize = 8.25F;

        #endregion

        #region 对象模型
        public DomainObject RootObject;
        public TreeView ObjectTreeView;
        public EntityChangedHandler SelectionHandler;
        public Hashtable NodeIndex = new Hashtable();
        #endregion

        #region 构造

        public ObjectTree()
        {
            InitializeComponent();
        }
        #endregion
        #region 公开属性
        /// <summary>
        /// 工作对象
        /// </summary>
        public DomainObject Root
        {
            get
            {
                return RootObject;
            }

        }
        /// <summary>
        /// TreeView对象
        /// </summary>
        public TreeView Tree
        {
            get
            {
                return ObjectTreeView;
            }
        }

        /// <summary>
        /// 节点选择事件
        /// </summary>
        public event EntityChangedHandler ObjectSelected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                SelectionHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                SelectionHandler -= value;
            }
        }
        #endregion
        #region Component Designer generated code

        public System.ComponentModel.Container Components = null;
        /// <summary> 
        /// 清除所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        /// 设计器支持所需的方法,不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        public void InitializeComponent()
        {
            Components = new System.ComponentModel.Container();
        }


        #endregion
        #region 生成TreeView


        /// <summary>
        /// 生成导航树
        /// </summary>
        public void InitializeTree()
        {
            this.Controls.Clear();
            ObjectTreeView = new TreeView();
            ObjectTreeView.SuspendLayout();
            this.SuspendLayout();
            int tabIndex = 100;
            ObjectTreeView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right;
            ObjectTreeView.BorderStyle = BorderStyle.FixedSingle;
            ObjectTreeView.Font = new Font(FontFamilyName, FontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ObjectTreeView.Location = new System.Drawing.Point(0, 0);
            ObjectTreeView.Name = "tre" + tabIndex;
            ObjectTreeView.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height);
            ObjectTreeView.FullRowSelect = true;
            ObjectTreeView.TabIndex = tabIndex++;
            ObjectTreeView.DoubleClick += new System.EventHandler(OnNodeDoubleClick);

            this.Controls.Add(ObjectTreeView);

            ObjectTreeView.ResumeLayout(false);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// 重新设定工作快照
        /// </summary>
        public void ShowRoot(DomainObject root)
        {
            RootObject = root;
            if (ObjectTreeView == null) InitializeTree();
            ObjectTreeView.Nodes.Clear();
            NodeIndex.Clear();
            TreeDataNode rootNode = new TreeDataNode(root.Schema.ToString(), root);
            ObjectTreeView.Nodes.Add(rootNode);
            NodeIndex[RootObject.Uuid] = rootNode;

            PopulateNode(rootNode);
        }

        /// <summary>
        /// 使得指定的业务模型再树中可见
        /// </summary>
        public bool SelectObject(DomainObject target)
        {
            if (NodeIndex[target.Uuid] == null) return false;
            ObjectTreeView.SelectedNode = (TreeDataNode)NodeIndex[target.Uuid];
            ObjectTreeView.SelectedNode.Expand();

            return true;
        }
        //若ws 没有与树上指定的节点关联则返回false


        /// <summary> 建立树枝
        /// 
        /// </summary>
        public void PopulateNode(TreeDataNode node)
        {
            DomainObject owner = node.Data;
            AggregatingRecord record;
            TreeDataNode recordNode;
            AggregateAttributeDefinition aggregate;
            TreeNode aggregateNode;
            TreeDataNode itemNode;
            foreach (AttributeDef attribute in owner.Schema.Attributes)
            {
                if (attribute is AggregatingRecord)
                {
                    record = attribute as AggregatingRecord;
                    if (owner.GetValueOf(record) != null)
                    {
                        recordNode = new TreeDataNode(record.ToString(), owner.Fields.GetObject(record));
                        node.Nodes.Add(recordNode);
                        if (record.IsAggregating) NodeIndex[recordNode.Data.Uuid] = recordNode;
                    }
                }
                else if (attribute is AggregateAttributeDefinition)
                {
                    aggregate = attribute as AggregateAttributeDefinition;
                    if (owner.GetValueOf(aggregate) != null)
                    {
                        aggregateNode = new TreeNode(aggregate.ToString());
                        node.Nodes.Add(aggregateNode);

                        foreach (DomainObject item in owner.Collections.GetItems(aggregate))
                        {
                            itemNode = new TreeDataNode(item.ToString(), item);
                            aggregateNode.Nodes.Add(itemNode);
                            if (aggregate.IsAggregating) NodeIndex[itemNode.Data.Uuid] = itemNode;
                            PopulateNode(itemNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 树节点双击事件
        /// </summary>		
        public void OnNodeDoubleClick(object sender, System.EventArgs e)
        {
            TreeDataNode selectedNode;
            if (SelectionHandler != null)
            {
                selectedNode = ObjectTreeView.SelectedNode as TreeDataNode;
                if (selectedNode != null) SelectionHandler(selectedNode.Data.Schema, selectedNode.Data.Uuid);
            }
        }
        #endregion
    }
}
