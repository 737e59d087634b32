/*
 * Grid of recently visited items. It reacts to add and remove notifications, loads its rows
 * through a paged loader sorted on visitedon, and opens an item on double-click or by command.
 * Each row's Tag holds a LookupBinding, which is read back when opening items, moving them to a
 * folder and in GetRowItem.
 */
namespace Zalvifen {
  using System;
  using System.Collections;
  using System.Windows.Forms;

  internal class RecentItemsGrid: ItemGridView {
    public RecentItemsGrid(Grid grid, params IFolderController [] constraints):
      base(grid, constraints) {
      AllowDrop = false;
      ColumnMenuEnabled = false;
    }
    /// <summary>
    /// Ignored once the control is disposing or disposed. A key already shown only refreshes its
    /// row. A new folder item is queried, its itembase field's Uuid becomes the id of a fresh
    /// query, and a row is added only when that query returns exactly one record.
    /// </summary>
    public override void HandleItemAdded(object sender, EntityKey key) {
      if(!(Disposing || IsDisposed)) {
        int index;
        if(-1 < (index = IndexOf(key))) RefreshRow(index);
        else if(key.Entity.Id == AppConstants.FolderItem.Id) {
          ModelWorkspace store = new ModelWorkspace(key.Entity.Model);
          DomainObject ds = store.Query(key, new string[0]);
          QueryPlan qd = CreateQuery();
          qd.Id = ds.Fields["itembase"].Uuid;
          WorkingCollectionBase query = store.Compile(qd);
          if(query.Count == 1) {
            AddRow(query[0]);
            TraceHub.LogInfo(this, Rows.Count + " items");
          }
        }
      }
    }
    /// <summary>
    /// Only folder-item keys are removed; keys of other entities leave the grid untouched.
    /// </summary>
    public override void HandleItemRemoved(object sender, EntityKey key) {
      if(!(Disposing || IsDisposed)) {
        if(key.Entity.Id == AppConstants.FolderItem.Id) {
          int index;
          if(-1 < (index = IndexOf(key))) {
            Rows.RemoveAt(index);
            TraceHub.LogInfo(this, Rows.Count + " items");
          }
        }
      }
    }
    public override void OpenSelectedItem() {
      if(SelectedRows.Count != 1) return;
      LookupBinding visualq = SelectedRows[0].Tag as LookupBinding;
      OpenItem(visualq);
    }
    public override EntityKey GetRowItem(int rowIndex) {
      LookupBinding visualq = Rows[rowIndex].Tag as LookupBinding;
      return visualq.Object;
    }
    /// <summary>
    /// Opens a folder picker. Unless it is cancelled, the selected rows' keys and the chosen folder
    /// are set on a FolderItemMover, which is passed to TraceHub.RecordMetric.
    /// </summary>
    public override void AddToFolder() {
      FolderFinderForm findRequest = new FolderFinderForm();
      ClosingArgs foundForm = new ClosingArgs();
      findRequest.SelectFolder(foundForm, null);
      if(!foundForm.Cancel) {
        EntityKey orgQuery = foundForm.Result.RecordValue;
        ArrayList models = new ArrayList();
        foreach(DataGridViewRow row in SelectedRows) {
          LookupBinding visualq = row.Tag as LookupBinding;
          models.Add(visualq.Object);
        }
        FolderItemMover query = new FolderItemMover();
        query.Items = models;
        query.Folder = orgQuery;
        TraceHub.RecordMetric(query);
      }
    }
    public override PagedLoader CreateLoader() {
      QueryPlan qd = CreateObjectQuery();
      qd.AddOrderBy(DataModel.GridEntity.Attributes["visitedon"], false);

      // With the day filter on, only items visited after now minus numDaysForLVView days are
      // loaded; e.g. a setting of 7 keeps the last week.
      if(Zalvifen.Pim.PimSettings.Default.listLVViewbydate) {
        DateTime now = DateTimeUtil.NowUtc;
        now = now.AddDays(-Zalvifen.Pim.PimSettings.Default.numDaysForLVView);
        GreaterThanCondition condition = new GreaterThanCondition(
          (IRowCollection)DataModel.GridEntity.Attributes["visitedon"], now);
        qd.AddCondition(condition);
      }

      PagedLoader query = new PagedLoader(this, new QueryPlan[] { qd}, 100);
      if(Zalvifen.Pim.PimSettings.Default.listLVViewbynumber)
        query.SetMaxItems(Zalvifen.Pim.PimSettings.Default.maxmrmitems);

      return query;
    }
    /// <summary>
    /// Caps each batch at maxmrmitems rows in total, regardless of listLVViewbynumber; e.g. with a
    /// limit of 50, 45 rows already shown and a batch of 10, only 5 rows are added.
    /// </summary>
    public override void LoadRows(WorkingCollectionBase items) {
      int count = items.Count;
      int curcount = Rows.Count;
      count = count + curcount > Zalvifen.Pim.PimSettings.Default.maxmrmitems ?
          Zalvifen.Pim.PimSettings.Default.maxmrmitems - curcount : count;
      if(count == 0) return;
      int rowIndex = Rows.Count;

      for(int i = 0; i < count; i++) {
        Rows.Add();
        DomainObject mo = items[i];
        GridCell visualObject = CreateRow(mo);
        Rows[rowIndex].Tag = visualObject;
        OnRowAdded(mo, rowIndex);
        rowIndex++;
      }
    }
    /// <summary>
    /// Opens the single value when the binding holds one, otherwise its object; a null key opens
    /// nothing.
    /// </summary>
    public void OpenItem(LookupBinding binding) {
      ModelWorkspace store = new ModelWorkspace(binding.Node.Entity.Model);
      EntityKey ce;
      if(binding.IsSingleValue) ce = binding.Single;
      else ce = binding.Object;
      if(EntityKey.AreEqual(ce, null)) return;
      ShellUtilities.OpenItemForm(ce);
      return;
    }
    protected override void OnMouseDoubleClick(MouseEventArgs e) {
      if(SelectedRows.Count != 1) return;
      DataGridView.HitTestInfo selectedCell = HitTest(e.Location.X, e.Location.Y);
      // Double-clicks outside a data row, such as on the header, are ignored.
      if(selectedCell.RowIndex == -1) return;
      LookupBinding visualq = SelectedRows[0].Tag as LookupBinding;
      OpenItem(visualq); //usually the only selected item is that one
    }

  }
}
