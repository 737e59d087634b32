/*
 * Browses folders and their items over a metadata model. ItemReferenceList keeps an ordered list
 * of Guid ids, resolves them on demand to Constraint objects through a MetadataStore and can fill
 * itself from XML. ItemListBox is an owner-drawn, multi-select list showing the contents of one
 * current folder, loaded through ModelWorkspace queries. Users can drop EntityKey arrays or
 * Document2 payloads onto it; the changes are written through a workspace, and the list then
 * reloads itself and, after a move, the drag source. BooleanExpression yields a boolean built from
 * the cache state of one attribute entry on a target object.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Collections.Generic;
using System.Data;



namespace Zalvifen
{
    //类对象集合
    public class ItemReferenceList : IEnumerable, IValueConverter
    {
        /// <summary>
        /// Holds boxed Guids; AddId skips ids already present but InsertId does not check, so a
        /// repeated id can only enter through InsertId.
        /// </summary>
        public ArrayList itemIds = new ArrayList();
        public MetadataStore cache = null;

        public ItemReferenceList(MetadataStore cache)
        {
            this.cache = cache;
        }

        public MetadataStore Cache
        {
            get { return this.cache; }
        }

        public System.Collections.IEnumerable Ids // List<Guid>
        {
            get { return this.itemIds; }
        }

        public Constraint GetItem(int index)
        {
            // Resolves the id again on each call instead of keeping the object; indexes follow the
            // order of itemIds, and a non-Guid entry would fail the cast.
            return this.cache.FetchConstraint((Guid)this.itemIds[index]);
        }

        public void AddId(Guid id)
        {
            // Contains is a linear scan, so adding n ids costs O(n²); a repeated id keeps its
            // first position.
            if (!this.itemIds.Contains(id))
                this.itemIds.Add(id);
        }

        public void InsertId(int index, Guid id)
        {
            this.itemIds.Insert(index, id);
        }

        public void ReadXml(XmlReader reader) // 从IO流中获得xmlreader,然后传入
        {
            // Reads the element at the starting depth and every following sibling, stopping when
            // the reader leaves that depth or reaches the end. The id and type attributes are read
            // before moving to the child, because GetAttribute reads the node the reader is on.
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                }
                else
                {
                    Guid id = DataTypeUtil.ToGuid(reader.GetAttribute("id"));
                    string type = reader.GetAttribute("type");
                    // Only an element with content gets a Constraint fetched or created and filled
                    // from XML; an empty element still registers its id, and GetItem then depends
                    // on the store already holding that constraint.
                    if (XmlHelper.AdvanceToChild(reader))
                    {
                        Constraint atom = cache.GetOrCreateConstraint(id, type);
                        atom.ReadXml(reader);
                    }
                    this.AddId(id);
                    // Advances the reader so the loop does not read the same element again.
                    reader.Read();
                }
            }
        }

        #region ICollection 成员
        public int Count
        {
            get { return this.itemIds.Count; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public void CopyTo(Array array, int index) // copyto（array，index）
        {
            this.itemIds.CopyTo(array, index);
        }
        #endregion

        #region IValueConverter 成员
        /// <summary>
        /// Maps one listed id to its Constraint through the MetadataStore, as GetItem does for an
        /// index.
        /// </summary>
        object IValueConverter.Transform(object key)
        {
            return this.cache.FetchConstraint((Guid)key);
        }
        #endregion

        #region IEnumerable 成员

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Pairs the raw id enumerator with this list as the converter, so Transform is
            // available for each id.
            return new FilteredEnumerator(this.itemIds.GetEnumerator(), this);
        }

        #endregion
    }

    /// <summary>
    /// Shows the folders and items of CurrentItem. Drops are judged and applied as copies because
    /// every drag handler sets inanothers to true.
    /// </summary>
    public class ItemListBox : ListBox
    {
        /// <summary>
        /// Backing delegates for the ItemSelected and ItemsSelected events; the Raise methods check
        /// them for null before invoking.
        /// </summary>
        public FolderEventHandler ItemSelectedListeners;
        public FoldersChangedHandler ItemsSelectedListeners;
        /// <summary>
        /// The selection seen at the last SelectedIndexChanged, used to find rows that lost
        /// selection; cleared whenever Items are reloaded because the old indices no longer match.
        /// </summary>
        public ArrayList PreviousSelectedIndices = new ArrayList();
        /// <summary>
        /// Uuids filled by UpdateDropTargets and cleared when the drag leaves.
        /// </summary>
        public ArrayList DropTargets = new ArrayList();
        public EntityKey CurrentItemValue = null;

        public ItemListBox()
            : base()
        {
            // OwnerDrawFixed hands all row painting to OnDrawItem; IntegralHeight false lets the
            // control keep any height, even one showing partial rows.
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.SelectionMode = SelectionMode.MultiExtended;
            this.IntegralHeight = false;
            this.PreviousSelectedIndices.Clear();
        }

        public event FolderEventHandler ItemSelected
        {
            add { this.ItemSelectedListeners += value; }
            remove { this.ItemSelectedListeners -= value; }
        }

        public void RaiseItemSelected(EntityKey folder)
        {
            if (this.ItemSelectedListeners != null)
            {
                this.ItemSelectedListeners(this, folder);
            }
        }

        public event FoldersChangedHandler ItemsSelected
        {
            add { this.ItemsSelectedListeners += value; }
            remove { this.ItemsSelectedListeners -= value; }
        }

        public void RaiseItemsSelected(EntityKey[] folders)
        {
            if (this.ItemsSelectedListeners != null)
            {
                this.ItemsSelectedListeners(this, folders);
            }
        }

        public EntityKey CurrentItem
        {
            get { return this.CurrentItemValue; }
        }
        
        /// <summary>
        /// Requires CurrentItem to be set. Each selected row goes to workspace.Refresh, with the
        /// folder key for folder rows and the item key otherwise. After the workspace closes the
        /// current folder is reloaded, and ItemsSelected is raised with only the current folder
        /// when a folder row was among the selection.
        /// </summary>
        public void RemoveSelected()
        {
            bool flag = false;
            ModelWorkspace workspace = new ModelWorkspace(this.CurrentItem.Entity.Model);
            foreach (WorkspaceItem item in this.SelectedItems)
            {
                if (item.IsFolder)
                {
                    workspace.Refresh(item.Folder);
                    flag = true;
                }
                else
                    workspace.Refresh(item.Item);
            }
            workspace.Close();
            this.ShowFolder(this.CurrentItem);
            if (flag)
            {
                var folders = new List<EntityKey>();
                folders.Add(this.CurrentItem);
                this.RaiseItemsSelected(folders.ToArray());
            }
        }

        public void LoadChildren(EntityKey parent)
        {
            // Matches FolderItem records whose ParentFolder is parent and whose ParentItem is
            // null; these rows get true as the third WorkspaceItem argument, where LoadItems
            // passes false.
            QueryPlan condition = new QueryPlan(AppConstants.FolderItem, 256);
            condition.AddValueCondition(AppConstants.ParentFolder, parent);
            condition.AddNullCondition(AppConstants.ParentItem);
            ModelWorkspace manager = new ModelWorkspace(AppConstants.ActiveEntity);
            WorkingCollectionBase children = manager.Compile(condition);
            foreach (DomainObject item in children)
            {
                WorkspaceItem folderItem = new WorkspaceItem(manager, DomainObject.GetId(item), true);
                this.Items.Add(folderItem);
            }
        }

        public object CreateDragData()
        {
            Document2 data = new Document2(this.CurrentItem, this);
            foreach (int index in this.SelectedIndices)
            {
                var item = this.Items[index] as WorkspaceItem;
                data.AddItem(item.Item, item.Folder, item.IsFolder);
            }
            return data;
        }

        // 切换文件夹后，把数据加载到this.Items里
        public void LoadItems(EntityKey folder)
        {
            var workspace = new ModelWorkspace(folder.Entity.Model);

            // Selects folderitem records whose RootItems.PrimaryTarget is this folder, and adds
            // the toitem child node with its object link to the query.
            QueryPlan condition = new QueryPlan(folder.Entity.Model.Entities["folderitem"]);
            condition.AddValueCondition(AppConstants.RootItems.PrimaryTarget, folder);

            QueryNode orderby = condition.Context.EnsureNamedChild("toitem");
            orderby.AddLinkByName("object");

            WorkingCollectionBase results = workspace.Compile(condition);
            // BeginUpdate and SuspendLayout hold off painting and layout while rows are added one
            // at a time; they are undone in reverse order below.
            this.BeginUpdate();
            this.SuspendLayout();
            if (results.Count > 0)
            {
                foreach (DomainObject item in results)
                {
                    WorkspaceItem listItem = new WorkspaceItem(workspace, DomainObject.GetId(item), false);
                    this.Items.Add(listItem);
                }
            }
            // Row indices from the previous folder mean nothing now, so the remembered selection
            // is dropped.
            this.PreviousSelectedIndices.Clear();
            this.ResumeLayout();
            this.EndUpdate();
        }

        public void ReloadCurrent()
        {
            this.ShowFolder(this.CurrentItem);
        }

        // 切换文件夹视图
        public void ShowFolder(EntityKey folder) // 追加具体的文件夹集合,每个item为一个atom
        {
            // Tag must hold the root folder's EntityKey. When folder is that root no child query
            // runs and only LoadItems fills the list. Items is cleared first because both loaders
            // only append.
            this.CurrentItemValue = folder;
            this.Items.Clear();
            EntityKey root = this.Tag as EntityKey;
            if (folder.Id != root.Id)
                this.LoadChildren(folder); // folder为当前视图

            this.LoadItems(folder); // 数据加载到客户端的列表中
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index == -1) return;
            bool selected = this.GetSelected(e.Index);

            SolidBrush backBrush = new SolidBrush(this.BackColor);
            e.Graphics.FillRectangle(selected ? SystemBrushes.Highlight : backBrush, e.Bounds);

            WorkspaceItem item = this.Items[e.Index] as WorkspaceItem;

            // Centres a 16×16 icon vertically, 5 pixels in from the left: for a row with Top 40
            // and Bottom 60, y is (40+60-16)/2 = 42, so the icon spans 42 to 58.
            Rectangle iconRect = new Rectangle(e.Bounds.Left + 5, (e.Bounds.Top + e.Bounds.Bottom - 16) / 2, 16, 16);
            if (item.Icon != null)
                e.Graphics.DrawImage(item.Icon, iconRect);

            Brush textBrush = selected ? SystemBrushes.HighlightText : Brushes.Black;
            StringFormat format = new StringFormat();
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisWord;
            // Text starts 5 pixels right of the icon, is vertically centred, stays on one line and
            // is cut at a word with an ellipsis when too long.
            Rectangle textRect = new Rectangle(iconRect.Right + 5, e.Bounds.Top, e.Bounds.Width - iconRect.Width - 5, e.Bounds.Height);
            e.Graphics.DrawString(item.Title, this.Font, textBrush, textRect, format);

            // Only the brush created here is disposed; the SystemBrushes and Brushes ones are
            // shared.
            backBrush.Dispose();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            this.BeginUpdate();
            SelectedIndexCollection selectedIndices = this.SelectedIndices;
            // With OwnerDrawFixed, a row that loses selection must be invalidated to lose its
            // highlight. Each previous index missing from the new selection is invalidated, so
            // previous {1,3} and current {3,4} invalidate only row 1. The new selection is then
            // stored for the next change.
            foreach (int previous in this.PreviousSelectedIndices)
            {
                bool deselected = true;
                foreach (int index in selectedIndices)
                {
                    if (index == previous)
                    {
                        deselected = false;
                        break;
                    }
                }
                if (deselected) this.Invalidate(this.GetItemRectangle(previous));
            }
            this.PreviousSelectedIndices.Clear();
            foreach (int index in selectedIndices)
            {
                this.PreviousSelectedIndices.Add(index);
            }
            base.OnSelectedIndexChanged(e);
            this.EndUpdate();
        }

        public bool CanAcceptDrop(System.Windows.Forms.DragEventArgs e)
        {
            // Always true, so the copy rules in CanDropItems and CanDropItemArray decide.
            bool inanothers = true;
            EntityKey[] keys;
            Document2 payload;

            // EntityKey arrays are checked before Document2 payloads; any other data is refused.
            if (e.Data.GetDataPresent(typeof(EntityKey[])))
            {
                keys = (EntityKey[])(e.Data.GetData(typeof(EntityKey[])));
                return this.CanDropItemArray(keys, inanothers);
            }
            else if (e.Data.GetDataPresent(typeof(Document2)))
            {
                payload = (Document2)(e.Data.GetData(typeof(Document2)));
                return this.CanDropItems(payload, inanothers);
            }
            else return false;
        }

        /// <summary>
        /// Both modes refuse a payload whose SourceFolder equals CurrentItem. In copy mode anything
        /// else is accepted. In move mode the drop is allowed only when at least one non-folder
        /// entry's PimItem.Id matches no row's Folder.Id, so a payload of only folders, or of
        /// entries all already listed, is refused.
        /// </summary>
        public bool CanDropItems(Document2 payload, bool copy) // the same folder
        {
            if (copy)
            {
                if (EntityKey.AreEqual(payload.SourceFolder, this.CurrentItem)) return false;
                return true;
            }
            else
            {
                if (EntityKey.AreEqual(payload.SourceFolder, this.CurrentItem)) return false;

                bool added = false;
                ArrayList entries = payload.Entries;
                foreach (FolderEntry entry in entries)
                {
                    if (entry.IsFolder)
                        continue;

                    bool exists = false;
                    System.Guid id = entry.PimItem.Id;

                    foreach (var item in this.Items)
                    {
                        WorkspaceItem listItem = item as WorkspaceItem;
                        if (listItem.Folder.Id == id)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists) // Added
                    {
                        added = true;
                        break;
                    }
                }

                return added;
            }
        }

        public bool CanDropItemArray(EntityKey[] keys, bool copy)
        {
            // True as soon as one key's Id matches no row's Folder.Id; an empty array, or keys all
            // already listed, give false. The copy argument plays no part in the check.
            bool flag = false;
            foreach (EntityKey key in keys)
            {
                bool exists = false;
                System.Guid id = key.Id;

                foreach (var item in this.Items)
                {
                    WorkspaceItem listItem = item as WorkspaceItem;
                    if (listItem.Folder.Id == id)
                    {
                        exists = true;
                        break;
                    }
                }

                if (!exists) // Added
                {
                    flag = true;
                    break;
                }
            }

            return flag;
        }

        public void UpdateDropTargets(System.Windows.Forms.DragEventArgs e)
        {
            // Rebuilt from scratch on each call. Keys of the RootItems entity add the uuid of
            // their toitem field, all other keys that of their itembase field; other data formats
            // leave the list empty.
            this.DropTargets.Clear();
            if (e.Data.GetDataPresent(typeof(EntityKey[])))
            {
                var keys = (EntityKey[])(e.Data.GetData(typeof(EntityKey[])));
                var workspace = new ModelWorkspace(this.CurrentItem.Entity.Model);
                var current = workspace[this.CurrentItem];
                foreach (EntityKey key in keys)
                {
                    if (key.Entity == AppConstants.RootItems)
                    {
                        DomainObject target;
                        target = workspace[key].Fields["toitem"];
                        this.DropTargets.Add(target.Uuid);
                    }
                    else
                    {
                        DomainObject target;
                        target = workspace[key].Fields["itembase"];
                        this.DropTargets.Add(target.Uuid);
                    }
                }
            }
        }

        protected override void OnDragEnter(System.Windows.Forms.DragEventArgs e)
        {
            bool inanothers = true;
            // Copy when the data is acceptable and None otherwise; with inanothers true, Move
            // never results.
            e.Effect = (CanAcceptDrop(e) ? (inanothers ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None);
            base.OnDragEnter(e);
        }

        // 拖拽到drop 这个function
        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
        {
            // Each drop opens its own workspace and fetches the current folder's object before
            // changing it; changed records whether anything was written, so the reload below runs
            // only then.
            base.OnDragDrop(e);
            bool inanothers = true;
            ModelWorkspace workspace = new ModelWorkspace(this.CurrentItem.Entity.Model);
            DomainObject current = workspace[this.CurrentItem];
            bool changed = false;

            if (e.Data.GetDataPresent(typeof(EntityKey[])))
            {
                var keys = (EntityKey[])(e.Data.GetData(typeof(EntityKey[])));
                if (this.CanDropItemArray(keys, inanothers))
                {
                    changed = true;
                    foreach (EntityKey key in keys)
                    {
                        // Adds to the current folder's Items collection the same field
                        // UpdateDropTargets picks: toitem for RootItems keys, itembase for the
                        // rest.
                        current.Collections.GetCollection(AppConstants.Items).Add(workspace[key].Fields[key.Entity == AppConstants.RootItems ? "toitem" : "itembase"]);
                    }
                }
            }
            else if (e.Data.GetDataPresent(typeof(Document2)))
            {
                var payload = (Document2)(e.Data.GetData(typeof(Document2)));
                if (this.CanDropItems(payload, inanothers)) // 目标文件夹已有的数据源
                {
                    changed = true;
                    ArrayList entries = payload.Entries;
                    foreach (FolderEntry entry in entries) // 指定了几个文件
                    {
                        if (inanothers) // 复制图标
                        {
                            if (!entry.IsFolder)
                            {
                                // In copy mode a plain item is linked into the current folder,
                                // while a folder is cloned with FolderOps.CloneFolder and the
                                // clone is re-parented under the current folder.
                                current.Collections.GetCollection(AppConstants.Items).Add(workspace[entry.PimItem]);
                            }
                            else
                            {
                                DomainObject copy = FolderOps.CloneFolder(workspace, workspace[entry.PimItem]);
                                copy["parentfolder"] = workspace[this.CurrentItem];
                            }

                        }
                        else
                        {
                            // 移动图标
                            if (!entry.IsFolder)
                            {
                                // In move mode a plain item's folder link is repointed in place to
                                // the current folder.
                                workspace[entry.FolderItem].Fields.SetValue(AppConstants.RootItems.PrimaryTarget, workspace[this.CurrentItem]);
                            }
                            else
                            {
                                // A folder may not be moved beneath itself. The loop walks the
                                // parentfolder chain up from the current folder's parent, and if
                                // the dragged folder turns up there the move is skipped without
                                // notice.
                                bool movable = true;
                                for (DomainObject ancestor = workspace[this.CurrentItem].Fields["parentfolder"];
                                    ancestor != null;
                                    ancestor = ancestor.Fields["parentfolder"])
                                {
                                    if (ancestor.Uuid == entry.PimItem.Id)
                                    {
                                        movable = false;
                                        break;
                                    }
                                }

                                if (movable) workspace[entry.PimItem]["parentfolder"] = this.CurrentItem;
                            }
                        }
                    }
                }
            }

            if (changed)
            {
                // The workspace is closed before ShowFolder rebuilds the list. After a move the
                // drag source is reloaded too, because an ItemListBox or FolderItemGrid source
                // still shows the moved entries; other sources are left alone.
                workspace.Close();
                this.ShowFolder(this.CurrentItem);

                if (e.Data.GetDataPresent(typeof(Document2)) && !inanothers)
                {
                    var payload = (Document2)(e.Data.GetData(typeof(Document2)));
                    Control source = payload.DragSource;
                    if ((source as ItemListBox) != null)
                    {
                        ItemListBox listBox = (source as ItemListBox);
                        listBox.ReloadCurrent();
                    }
                    else if ((source as FolderItemGrid) != null)
                    {
                        FolderItemGrid grid = (source as FolderItemGrid);
                        grid.ReloadData();
                    }
                }
            }
        }

        protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
        {
            // Same decision as OnDragEnter, repeated on each drag movement so the effect shown
            // stays current.
            bool inanothers = true;
            if (this.CanAcceptDrop(e))
            {
                if (inanothers)
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            base.OnDragOver(e);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Clearing here means the target uuids exist only while a drag hovers over the list.
            this.DropTargets.Clear();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Acts only when the double-click hits a row with the left button; the row acted on is
            // SelectedItem, not the row found at the pointer.
            int index = this.IndexFromPoint(e.X, e.Y);
            if (index != -1 && e.Button == MouseButtons.Left)
            {
                WorkspaceItem selected = this.SelectedItem as WorkspaceItem;
                ModelWorkspace workspace = new ModelWorkspace(this.CurrentItem.Entity.Model);

                // Folder rows raise ItemSelected with their folder key; other rows open a form for
                // the id held in the object field of the row's Folder record.
                if (selected.IsFolder)
                    this.RaiseItemSelected(selected.Folder);
                else
                    ShellUtilities.OpenItemForm(DomainObject.GetId(workspace[selected.Folder].Fields["object"]));
            }
        }
    }
    
    //项目类属性，实例类属性=值
    public class BooleanExpression : AttributePathExpression
    {
        public BooleanExpression(AttributeDef attribute, IValueProvider objectExpr)
            : base(attribute, objectExpr)
        {
        }

        public BooleanExpression(Entity entity, string attributeName, params string[] moreAttributeNames)
            : base(entity, attributeName, moreAttributeNames)
        {
        }

        public BooleanExpression(ExpressionDefinition parameter)
            : base(parameter)
        {
        }

        // 数据类型
        public override string AttributeName
        {
            // Fixed to boolean for every instance, whatever attribute the expression was built on.
            get { return "boolean"; }
        }

        // 根据参数项目与参数实例，计算出属性的值
        public override object GetValue(DomainObject obj) // 实例参数project
        {
            // The target is obj itself when no object expression is set; otherwise objectExpr's
            // value for obj, which must be an EntityKey, is looked up in obj's Session. A missing
            // target or entry gives null. Otherwise the result is a boxed bool that is true only
            // when the entry IsCached and the target is not IsCreated, so a cached entry on a
            // newly created object yields false.
            DomainObject target = this.objectExpr == null ? obj : obj.Session[(EntityKey)this.objectExpr.GetValue(obj)];
            if (target == null) return null;

            IRecordBinding entry = target.GetEntryFor(this.attribute); //attribute=实例参数的属性名
            return entry == null ? null : (object)(entry.IsCached && !target.IsCreated); // 属性赋值成功
        }
    }
}
