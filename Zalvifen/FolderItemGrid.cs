/*
 * Lists the entries linked under one folder, loading rows through the async grid base and keeping
 * them in step with item added and removed notifications. The constructor limits the query to the
 * folder, CreateQuery adds the "toitem" child with its "object" link, and ApplyDefaultFilter
 * leaves out targets marked deleted. HandleItemAdded and HandleItemRemoved locate rows through
 * IndexOf, then redraw, drop or add a row. Double clicks, link clicks, drag and drop and deletes
 * open forms, launch links or hand work to other services, and column reordering is written back
 * to the stored column definitions.
 */
using System;
using Zalvifen;
using System.Windows.Forms;
using System.Collections;
using Zalvifen.Pim;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Zalvifen
{
    public class FolderItemGrid : AsyncLoadGrid
    {
        /// <summary>
        /// Backing delegate for ItemsChanged; it stays null until a handler is added, and
        /// RaiseItemsChanged invokes it directly.
        /// </summary>
        public FoldersChangedHandler ItemsChangedSubscribers;

        public EntityKey RootFolder = null;
        /// <summary>
        /// Assigning this field directly skips the Refresh that the ShowHidden setter performs.
        /// </summary>
        public bool ShowHiddenFlag = false;
        /// <summary>
        /// The base receives an empty controller array, and the equality constraint restricts
        /// loaded rows to links whose primary target is the given folder.
        /// </summary>
        public FolderItemGrid(EntityKey folder) : base(AppConstants.ActiveEntityInfo.Folder, new IFolderController[0])
        {
            this.RootFolder = folder;
            Constraints.Add(new EqualityFilter(AppConstants.RootItems.PrimaryTarget, folder));
            ColumnMenuEnabled = false;
        }
        public event FoldersChangedHandler ItemsChanged
        {
            // Synchronized on an instance accessor locks the grid itself, so concurrent adds and
            // removes do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                ItemsChangedSubscribers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                ItemsChangedSubscribers -= value;
            }
        }
        public void RaiseItemsChanged(EntityKey[] items)
        {
            if (ItemsChangedSubscribers != null)
            {
                // Subscribers receive this grid as sender together with the changed keys.
                ItemsChangedSubscribers(this, items);
            }
        }
        public EntityKey Folder
        {
            get
            {
                return RootFolder;
            }
        }
        public bool ShowHidden
        {
            get
            {
                return ShowHiddenFlag;
            }
            set
            {
                // Refreshing only on an actual change means assigning the current value does not
                // reload the grid.
                if (ShowHiddenFlag != value)
                {
                    ShowHiddenFlag = value;
                    Refresh();
                }
            }
        }
        /// <summary>
        /// Adds the condition toitem.isdeleted equals false, so links whose target is flagged
        /// deleted never appear.
        /// </summary>
        public override void ApplyDefaultFilter(QueryPlan query)
        {
            EntityAttributes root = query.Definition.Attributes;
            string s = "toitem";
            EqualityFilter filter = new EqualityFilter(root.CreateAttribute(s, new string[] { "isdeleted" }), false);
            query.AddCondition(filter);
        }
        public override EntityKey GetRowItem(int idx)
        {
            // Expects every row tag to be an ItemLinkRow; any other tag yields null and the ToItem
            // read throws.
            ItemLinkRow o = Rows[idx].Tag as ItemLinkRow;
            return o.ToItem;
        }

        /// <summary>
        /// Left empty so no row-specific entries are added to the context menu.
        /// </summary>
        public override void AddRowMenuItems(System.Windows.Forms.ContextMenuStrip cMenu)
        {
        }

        public override int IndexOf(EntityKey obj)
        {
            // Keys of the FolderItem entity never match a row.
            if (obj.Entity.Name == AppConstants.FolderItem.Name) return -1;
            foreach (DataGridViewRow v in Rows)
            {
                ItemLinkRow o = v.Tag as ItemLinkRow;
                // Because && binds tighter than ||, a row matches when its non-null ToItem equals
                // obj or its Node equals obj; the first match in row order wins.
                if (o != null && (EntityKey.AreNotEqual(o.ToItem, null) && EntityKey.AreEqual(o.ToItem, obj) || EntityKey.AreEqual(o.Node, obj)))
                {
                    return v.Index;
                }
            }
            return -1;
        }
        public override void HandleItemAdded(object _tableObs, EntityKey obj)
        {
            // Skipping work during or after disposal avoids touching rows of a torn-down grid.
            if (!this.Disposing && !this.IsDisposed)
            {
                int idx = IndexOf(obj);
                if (idx >= 0)
                {
                    // A matched row without a GridCell tag is left untouched.
                    GridCell fi = Rows[idx].Tag as GridCell;
                    if (fi == null) return;
                    ModelWorkspace d = new ModelWorkspace(AppConstants.ActiveEntity);
                    DomainObject fobj = d.FindOrCreate(fi.Node);
                    EntityKey ff = fobj["fromfolder"] as EntityKey;
                    // If the reloaded link still points from this folder, its row is redrawn in
                    // place; otherwise the link has moved away and the row is dropped.
                    if (ff.Id == Folder.Id)
                        OnRowAdded(fobj, idx);
                    else
                        Rows.RemoveAt(idx);
                }
                else
                {
                    ModelWorkspace t = new ModelWorkspace(obj.Entity.Database);
                    // Reuses this grid's own query, narrowed to the one id, so the new row is
                    // loaded with the same joins and deleted filter.
                    QueryPlan p = CreateQuery();
                    p.Id = obj.Id;
                    WorkingCollectionBase objs = t.Compile(p);
                    // Zero results, such as a link belonging to another folder or a deleted
                    // target, or several results add nothing.
                    if (objs.Count == 1)
                    {
                        AddRow(objs[0]);
                        TraceHub.LogInfo(this, Rows.Count + " items");
                    }
                }
            }
        }
        public override void HandleItemRemoved(object _tableObs, EntityKey obj)
        {
            // Only removals of FolderItemEntry records are handled.
            if (this.Disposing || this.IsDisposed || obj.Entity.Name != AppConstants.FolderItemEntry.Name) return;
            int idx = IndexOf(obj);
            if (idx < 0) return;
            Rows.RemoveAt(idx);
            TraceHub.LogInfo(this, Rows.Count + " items");
        }
        public override void CreateColumns()
        {
            // Column 0 is a frozen 30-pixel icon column; OnRowAdded writes model values from index
            // 1, so both methods must keep the same column order.
            DataGridViewImageColumn columnT = new DataGridViewImageColumn();
            columnT.HeaderText = "";
            columnT.Width = 30;
            columnT.Frozen = true;
            columnT.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Columns.Add(columnT);
            foreach (GridColumn va in Model.Columns)
            {
                var column = CreateColumn(va);
                // Display index is shifted by one to leave room for the icon column, so a
                // SortOrder of 0 shows at position 1.
                column.DisplayIndex = va.SortOrder + 1;
                column.Tag = va;
                column.HeaderText = va.Label;
                column.Width = va.MinWidth;
                this.Columns.Add(column);
            }

            // A trailing read-only column fills the remaining width.
            DataGridViewTextBoxColumn columnPath = new DataGridViewTextBoxColumn();
            columnPath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            columnPath.ReadOnly = true;
            Columns.Add(columnPath);

        }
        public override void OnRowAdded(DomainObject pimobj, int rowIdx)
        {
            // The row icon comes from the entity type of the target object; when no image exists
            // cell 0 keeps its prior value.
            EntityKey fobj = DomainObject.GetId(pimobj.Fields["toitem"].Fields["object"]);

            System.Drawing.Image img =
            ShellUtilities.Broker.GetImage(fobj.Entity, 16, 16);

            if (img != null)
            {
                Rows[rowIdx].Cells[0].Value = img;
            }

            // Starts at 1 to skip the icon column, so the second model column lands in cell 2.
            int i = 1;
            foreach (GridColumn va in Model.Columns)
            {
                object val = pimobj.ReadPath(va.ColumnDefinition);
                ClassifiedAttribute vadict = va.ColumnDefinition.Last as ClassifiedAttribute;
                // User-classified attributes hold encrypted bytes, which are decrypted with the
                // attribute's TypeName2 before display.
                if (AttributeDef.IsDifferentFrom(vadict, null) && vadict.IsUser)
                    val = GlobalState.ActiveContext.PasswordStore.Decrypt(vadict.TypeName2, val as byte[]);
                SetCellValue(rowIdx, i, val);
                i++;
            }
        }
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        public override GridCell CreateRow(DomainObject vi)
        {
            // Rows are wrapped as ItemLinkRow, the type IndexOf, GetRowItem, GetDragData and
            // OnCellContentClick cast tags to.
            return new ItemLinkRow(Model, vi);
        }
        public override DragDropEffects GetDragEffect()
        {
            return System.Windows.Forms.DragDropEffects.Copy
                       | System.Windows.Forms.DragDropEffects.Move;
        }
        public override object GetDragData()
        {
            // Carries the source folder along with each selected row's Node, ItemBase and
            // IsItemBase.
            Document2 f = new Document2(RootFolder, this);
            foreach (GridCell row in SelectedItems)
            {
                ItemLinkRow fi = row as ItemLinkRow;
                f.AddItem(fi.Node, fi.ItemBase, fi.IsItemBase);
            }
            return f;
        }
        public override QueryPlan CreateQuery()
        {
            QueryPlan p = base.CreateQuery();

            // Ensures the "toitem" child and its "object" link are loaded, which OnRowAdded reads
            // for icons and values.
            QueryNode subt = p.Context.EnsureNamedChild("toitem");
            subt.AddLinkByName("object");

            return p;
        }
        public override void DeleteItems()
        {
            bool ok = true;
            // Confirmation is asked only when confirmBeforeDelete is on; the wording is plural for
            // more than one selected row.
            if (PimSettings.Default.confirmBeforeDelete)
            {
                string confirm;
                if (this.SelectedRows.Count > 1)
                    confirm = "Are you sure you want remove the seletected folder items?";
                else
                    confirm = "Are you sure you want remove the seletected folder item?";
                DialogResult confirmResult =
                    System.Windows.Forms.MessageBox.Show(confirm, "Confirm Delete", MessageBoxButtons.YesNo);
                ok = (confirmResult == DialogResult.Yes);
            }
            if (ok)
            {
                ArrayList alst = new ArrayList();
                foreach (GridCell row in SelectedItems)
                {
                    alst.Add(row.Node);
                }
                // The selected nodes are handed over in a RecycleBinTask recorded through
                // TraceHub, and only then are the rows removed from the grid.
                RecycleBinTask info = new RecycleBinTask();
                info.ItemList = alst;
                info.Mode = Status.Failed;
                TraceHub.RecordMetric(info);
                RemoveSelectedRows();
            }
        }

        public bool IsFileLinkCell(DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 is the header, so only data cells in link columns qualify, and then
            // only when the column's last attribute is the entity's name property.
            if (Columns[e.ColumnIndex] is DataGridViewLinkColumn && e.RowIndex != -1)
            {
                GridColumn val = Columns[e.ColumnIndex].Tag as GridColumn;
                ClassifiedAttribute vadict = val.ColumnDefinition.Last as ClassifiedAttribute;
                if (AttributeDef.IsDifferentFrom(vadict, null) && ShellUtilities.IsNameProperty(Model.GridEntity, vadict))
                    return true;
                else
                    return false;
            }
            else
            {
                return false;
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Opens a form only for exactly one selected row, following the secondary target link
            // to its "object".
            if (SelectedRows.Count != 1) return;

            GridCell pi = SelectedRows[0].Tag as GridCell;

            ModelWorkspace t = new ModelWorkspace(pi.Node.Entity.Database);
            EntityKey o = DomainObject.GetId(t[pi.Node].Fields.GetLinked(AppConstants.RootItems.SecondaryTarget).Fields["object"]);

            if (EntityKey.AreEqual(o, null)) return;

            PimObjectForm pf = new PimObjectForm(o);

            pf.Show();
        }

        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            GridColumn colVA = e.Column.Tag as GridColumn;
            if (colVA == null) return;

            ModelWorkspace t = new ModelWorkspace(MetadataStore.ModelIndex["form"]);

            // Loads the stored gridcolumn record by the column's Id from the "form" model.
            TypedBusinessObject df = TypedBusinessObject.FromBusinessObject(t.GetTree(t.Model.Types["gridcolumn"], colVA.Id, 15));

            // Subtracting one discounts the icon column, so a drop at display index 3 stores order
            // 2; SortOrder is updated to match what CreateColumns reads.
            df.Order = e.Column.DisplayIndex - 1;
            t.Close();
            colVA.SortOrder = e.Column.DisplayIndex - 1;
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            // Only file drops get the copy effect; all other data is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            // Dropped file paths are passed with this folder to FolderOps.SendNotification rather
            // than added to the grid directly.
            FolderOps.SendNotification(RootFolder, files);
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            // Link clicks dispatch on the target's entity kind: files go to the link handler with
            // the cell's displayed text, URLs open their "url" field, folder items trigger login
            // autofill, anything else opens a form.
            if (IsFileLinkCell(e))
            {
                ItemLinkRow po = this.Rows[e.RowIndex].Tag as ItemLinkRow;
                if (AppConstants.IsItem(po.ToItem.Entity))
                {
                    FileHelper.HandleFileLink(this.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue.ToString(), po.ToItem);
                }
                else if (AppConstants.IsUrl(po.ToItem.Entity))
                {
                    ModelWorkspace t = new ModelWorkspace(AppConstants.ActiveEntity);
                    DomainObject o = t[po.ToItem];
                    string url = o["url"].ToString();
                    ShellUtilities.OpenUrl(url);
                }
                else if (AppConstants.IsFolderItem(po.ToItem.Entity))
                {
                    ShellUtilities.AutoFillLogin(po.ToItem);
                }
                else
                {
                    PimObjectForm vi = new PimObjectForm(po.ToItem);
                    vi.Show();
                }
            }
            else
            {
                base.OnCellContentClick(e);
            }

        }

    }
}
