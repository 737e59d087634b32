/*
 * Shows items marked as deleted, with dropping and the column menu turned off. From it the user
 * can open, permanently remove, recover or clear items. Change notifications keep the rows
 * current: updates and replacements drop a shown row, while additions and moves refresh it if the
 * item is still deleted or drop it if not. Removals and relations add rows. Delete, clear and
 * recover each gather the affected rows' keys into a RecycleBinTask, hand it to
 * TraceHub.RecordMetric with a mode, and then take those rows off the grid.
 */
namespace Zalvifen
{
    using System;
    using System.Data;
    using System.Collections;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Web.UI;

    internal class RecycleBinGrid : ItemGridView
    {
        /// <summary>
        /// Raised only through OnItemsDeleted, which passes the given keys on to subscribers.
        /// </summary>
        public event FoldersChangedHandler ItemsDeleted;
        public EntityKey currentItem = null;

        public RecycleBinGrid(Grid grid, params IFolderController[] constraints)
            : base(grid, constraints)
        {
            // Dropping is disabled and the column menu is turned off for this grid.
            this.AllowDrop = false;
            ColumnMenuEnabled = false;
        }

        public void OnItemsDeleted(EntityKey[] items)
        {
            if (ItemsDeleted != null)
            {
                ItemsDeleted(this, items);
            }
        }

        public EntityKey CurrentItem
        {
            get { return this.currentItem; }
        }

        public override void ApplyDefaultFilter(QueryPlan plan)
        {
            // Restricts the plan to rows whose isdeleted attribute equals boolean true.
            EqualityFilter f = new EqualityFilter((IRowCollection)plan.Definition.Attributes["isdeleted"], (object)true);
            plan.AddCondition(f);
        }

        public override QueryPlan CreateFolderQuery()
        {
            QueryPlan plan = base.CreateFolderQuery();
            return plan;
        }

        public override void HandleItemAdded(object sender, EntityKey key)
        {
            // Like every handler below, this returns early while the control is disposing or
            // disposed, so no row work runs on a dead grid.
            if (Disposing || IsDisposed)
                return;

            // Only rows already shown are affected. The item is loaded in a fresh workspace of the
            // active entity: its row is refreshed while it is still deleted and removed once it is
            // not.
            int row = IndexOf(key);
            if (row < 0) { return; }

            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            DomainObject item = workspace.FindOrCreate(key);
            if (ShellUtilities.IsDeleted(item))
            {
                RefreshRow(row);
            }
            else
            {
                Rows.RemoveAt(row);
                TraceHub.LogInfo(this, Rows.Count + " items");
            }
        }

        public override void HandleItemRemoved(object sender, EntityKey key)
        {
            if (Disposing || IsDisposed)
                return;

            // Folder item entries never change the rows.
            if (key.Entity.Id == AppConstants.FolderItemEntry.Id)
                return;

            int row = IndexOf(key);
            // Continues only when no row for this key exists yet.
            if (row >= 0) { return; }

            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject item = workspace.FindOrCreate(key);
            // The row shown is the item's itembase object. It is re-queried with this grid's query
            // by its Uuid, and the query result replaces it only when exactly one object comes
            // back. Otherwise the unqueried itembase object is added.
            DomainObject itemBase = item.Fields["itembase"];
            QueryPlan plan = CreateQuery();
            plan.Id = itemBase.Uuid;
            WorkingCollectionBase result = workspace.Compile(plan);
            if (result.Count == 1)
            {
                itemBase = result[0];
            }
            AddRow(itemBase);
            TraceHub.LogInfo(this, Rows.Count + " items");
        }

        public override void HandleItemUpdated(object sender, EntityKey key)
        {
            if (Disposing || IsDisposed)
                return;

            if (key.Entity.Id == AppConstants.FolderItemEntry.Id)
                return;

            // Any update to a shown item drops its row, without checking whether the item is still
            // deleted.
            int row = IndexOf(key);
            if (row < 0) { return; }

            Rows.RemoveAt(row);
            TraceHub.LogInfo(this, Rows.Count + " items");
        }

        public override void HandleItemReplaced(object sender, EntityKey key)
        {
            if (Disposing || IsDisposed)
                return;

            // A replaced item's row is dropped if shown; nothing else happens.
            int row = IndexOf(key);
            if (row < 0) { return; }

            Rows.RemoveAt(row);
            TraceHub.LogInfo(this, Rows.Count + " items");
        }

        public override void HandleItemMoved(object sender, EntityKey key)
        {
            if (Disposing || IsDisposed)
                return;

            // Same rule as HandleItemAdded: refresh if still deleted, otherwise drop the row.
            int row = IndexOf(key);
            if (row < 0) { return; }

            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            DomainObject item = workspace.FindOrCreate(key);
            if (ShellUtilities.IsDeleted(item))
            {
                RefreshRow(row);
            }
            else
            {
                Rows.RemoveAt(row);
                TraceHub.LogInfo(this, Rows.Count + " items");
            }
        }

        public override void HandleItemRelated(object sender, EntityKey key)
        {
            if (Disposing || IsDisposed)
                return;

            // Only FolderItem keys are handled, and the item is added without an IndexOf check.
            if (key.Entity.Id != AppConstants.FolderItem.Id)
                return;

            ModelWorkspace workspace = new ModelWorkspace(key.Entity.Model);
            DomainObject item = workspace.FindOrCreate(key);
            AddRow(item);
            TraceHub.LogInfo(this, Rows.Count + " items");
        }

        public override void OpenSelectedItem()
        {
            // Acts only when exactly one row is selected.
            if (SelectedRows.Count != 1) return;
            GridRowView view = SelectedRows[0].Tag as GridRowView;
            OpenItem(view);
        }

        public override void DeleteItems()
        {
            // Any answer other than Yes leaves the items and rows untouched.
            DialogResult result = MessageBox.Show(this, global::Zalvifen.Pim.Properties.Resources.RecycleRemoveWarning, "Warning", MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes) return;

            ArrayList list = new ArrayList();
            // Each selected cell is taken as a GridRowView. Its Single key is used for
            // single-value rows and its Object key otherwise; recovery uses the same rule.
            foreach (GridCell cell in SelectedItems)
            {
                GridRowView view = cell as GridRowView;
                if (view.IsSingleValue)
                    list.Add(view.Single);
                else
                    list.Add(view.Object);
            }

            RecycleBinTask task = new RecycleBinTask();
            task.ItemList = list;
            // Delete and clear send Status.Failed, while recovery sends Status.Busy. The mode is
            // the only difference between the tasks.
            task.Mode = Status.Failed;
            TraceHub.RecordMetric(task);
            // Rows leave the grid as soon as the task has been recorded.
            RemoveSelectedRows();
        }

        public void ClearRecycleBin()
        {
            // Takes keys from every row, not just the selection. Confirmation is asked in
            // OnClearMenuClick, so a direct call clears without asking.
            ArrayList list = new ArrayList();
            foreach (DataGridViewRow row in Rows)
            {
                GridRowView view = row.Tag as GridRowView;
                if (view.IsSingleValue)
                    list.Add(view.Single);
                else
                    list.Add(view.Object);
            }

            RecycleBinTask task = new RecycleBinTask();
            task.ItemList = list;
            task.Mode = Status.Failed;
            TraceHub.RecordMetric(task);
            Rows.Clear();
        }

        public void RecoverSelectedItems()
        {
            ArrayList list = new ArrayList();
            foreach (GridCell cell in SelectedItems)
            {
                GridRowView view = cell as GridRowView;
                if (view.IsSingleValue)
                    list.Add(view.Single);
                else
                    list.Add(view.Object);
            }

            RecycleBinTask task = new RecycleBinTask();
            task.ItemList = list;
            task.Mode = Status.Busy;
            TraceHub.RecordMetric(task);
            RemoveSelectedRows();
        }

        public override GridCell CreateRow(DomainObject item)
        {
            // Each row is a GridRowView over the grid's model and the item.
            return new GridRowView(Model, item);
        }

        public override DragDropEffects GetDragEffect()
        {
            // With no drag effect and no drag data, items cannot be dragged out of the grid.
            return DragDropEffects.None;
        }

        public override object GetDragData()
        {
            return null;
        }

        public void OpenItem(GridRowView view)
        {
            ModelWorkspace workspace = new ModelWorkspace(view.Node.Entity.Model);
            EntityKey key;
            if (view.IsSingleValue)
                key = view.Single;
            else
                key = view.Object;
            // Nothing opens when the chosen key equals null.
            if (EntityKey.AreEqual(key, null)) return;
            ShellUtilities.OpenItemForm(key);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Opens the item only when exactly one row is selected; the base double-click handler
            // is not called.
            if (SelectedRows.Count != 1) return;
            GridRowView view = SelectedRows[0].Tag as GridRowView;
            OpenItem(view);
        }

        public override void ShowContextMenu(MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit = HitTest(e.Location.X, e.Location.Y);
            // Clicking outside any row shows no menu.
            if (hit.RowIndex < 0) return;

            ContextMenuStrip menu = new ContextMenuStrip();
            // Remove and recover appear only when the clicked row is selected, because they act on
            // the selection. Clear is always offered.
            if (Rows[hit.RowIndex].Selected)
            {
                ToolStripMenuItem deleteItem = new ToolStripMenuItem();
                deleteItem.Name = "deleteMenuItem";
                deleteItem.Size = new Size(105, 22);
                deleteItem.Text = global::Zalvifen.Pim.Properties.Resources.RecycleRemoveMenu;
                deleteItem.Click += new EventHandler(OnDeleteMenuClick);
                deleteItem.Image = global::Zalvifen.Pim.Properties.Resources.delete;
                menu.Items.Add(deleteItem);

                ToolStripMenuItem recoverItem = new ToolStripMenuItem();
                recoverItem.Name = "recoverMenuItem";
                recoverItem.Size = new Size(105, 22);
                recoverItem.Text = global::Zalvifen.Pim.Properties.Resources.RecycleRecoverMenu;
                recoverItem.Click += new EventHandler(OnRecoverMenuClick);
                recoverItem.Image = global::Zalvifen.Pim.Properties.Resources.refresh16;
                menu.Items.Add(recoverItem);
            }

            ToolStripMenuItem clearItem = new ToolStripMenuItem();
            clearItem.Name = "clearMenuItem";
            clearItem.Size = new Size(105, 22);
            clearItem.Text = global::Zalvifen.Pim.Properties.Resources.RecycleClearMenu;
            clearItem.Click += new EventHandler(OnClearMenuClick);
            menu.Items.Add(clearItem);

            menu.Show(this, e.Location);
        }

        public void OnDeleteMenuClick(object sender, EventArgs e)
        {
            DeleteItems();
        }

        public void OnRecoverMenuClick(object sender, EventArgs e)
        {
            RecoverSelectedItems();
        }

        public void OnClearMenuClick(object sender, EventArgs e)
        {
            // Clear is confirmed here, whereas delete is confirmed inside DeleteItems.
            DialogResult result = MessageBox.Show(this, global::Zalvifen.Pim.Properties.Resources.RecycleClearWarning, "Warning", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
                ClearRecycleBin();
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            GridColumn column = e.Column.Tag as GridColumn;
            // Columns whose Tag is not a GridColumn are ignored.
            if (column == null) return;

            ModelWorkspace workspace = new ModelWorkspace(MetadataStore.ModelIndex["form"]);
            // Writes the new position into the column's gridcolumn settings loaded from the form
            // model, then closes that workspace. The settings Order and the in-memory SortOrder
            // both get the display index minus one; for example, display index 3 stores 2.
            TypedBusinessObject settings = TypedBusinessObject.FromBusinessObject(workspace.GetTree(workspace.Model.Entities["gridcolumn"], column.Id, 15));
            settings.Order = e.Column.DisplayIndex - 1;
            workspace.Close();
            column.SortOrder = e.Column.DisplayIndex - 1;
        }
    }
}
