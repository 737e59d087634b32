using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using Zalvifen.Pim;

namespace Zalvifen
{
	/// <summary>
	/// Grid of the records a Grid definition lists, limited by Constraints. Each row is tagged with
	/// the GridCell of its record, and each data column with its GridColumn. Rows follow the
	/// change notifications the main form forwards through the Handle* methods.
	/// </summary>
	public class EntityGridView : GridBaseControl2
	{
		public List<IFolderController> Constraints = new List<IFolderController>();
		public bool AllowDelete = true;
		public bool ColumnMenuEnabled = true;
		public DataGridViewColumn SortColumn = null;
		public Rectangle DragBox = Rectangle.Empty;
		/// <summary>
		/// Flow until a load starts; the loaders set Grid while rows arrive, Stack for an empty
		/// result and Dock for a load that was replaced by a newer one.
		/// </summary>
		public LayoutStyle DisplayMode = LayoutStyle.Flow;

		/// <summary>
		/// Raised from the column header menu, with the column's GridColumn as sender.
		/// </summary>
		public event EventHandler GroupByRequested;

		public EntityGridView(Grid grid, params IFolderController[] constraints)
			: base(grid)
		{
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			// Only a grid that saves its edits (ItemGridView, in OnCellEndEdit) offers them.
			ReadOnly = true;
			Constraints.AddRange(constraints);
		}

		public Grid AppState
		{
			get { return Model; }
		}

		public bool IsEditable
		{
			get { return !ReadOnly; }
		}

		public override void OnInitialize()
		{
			CreateColumns();
		}

		#region Columns

		/// <summary>
		/// One column per grid column, in the grid's order.
		/// </summary>
		public virtual void CreateColumns()
		{
			foreach (GridColumn gridColumn in Model.Columns)
			{
				DataGridViewColumn column = CreateColumn(gridColumn);
				column.Tag = gridColumn;
				column.HeaderText = gridColumn.Label;
				column.Width = gridColumn.MinWidth;
				Columns.Add(column);
			}
		}

		/// <summary>
		/// Dates get a calendar column and integers an integer column; the entity's name attribute
		/// is shown as a link, and everything else as text.
		/// </summary>
		public virtual DataGridViewColumn CreateColumn(GridColumn gridColumn)
		{
			ClassifiedAttribute attribute = gridColumn.ColumnDefinition.Last as ClassifiedAttribute;
			if (AttributeDef.IsDifferentFrom(attribute, null))
			{
				if (attribute.DataKind == DataTypeNames.DateTimeType) return new CalendarColumn();
				if (attribute.DataKind == DataTypeNames.IntegerType) return new IntegerColumn();
				if (ShellUtilities.IsNameProperty(Model.GridEntity, attribute)) return new DataGridViewLinkColumn();
			}
			return new DataGridViewTextBoxColumn();
		}

		/// <summary>
		/// Shows the grid's current sort direction on the column; other columns lose their glyph.
		/// </summary>
		public void ShowSortGlyph(DataGridViewColumn column)
		{
			foreach (DataGridViewColumn other in Columns)
				other.HeaderCell.SortGlyphDirection = SortOrder.None;
			if (column != null) column.HeaderCell.SortGlyphDirection = SortOrder;
		}

		protected override void OnSorted(EventArgs e)
		{
			SortColumn = SortedColumn;
			base.OnSorted(e);
		}

		public void ShowColumnMenu(DataGridViewColumn column, Point location)
		{
			GridColumn gridColumn = column.Tag as GridColumn;
			if (gridColumn == null) return;
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripItem item = menu.Items.Add("Group By This Column", null, new EventHandler(OnGroupByMenuClick));
			item.Tag = gridColumn;
			menu.Show(this, location);
		}

		public void OnGroupByMenuClick(object sender, EventArgs e)
		{
			if (GroupByRequested != null) GroupByRequested(((ToolStripItem)sender).Tag, e);
		}

		#endregion

		#region Queries and loading

		/// <summary>
		/// The grid's own query with the constraints and the default filter applied.
		/// </summary>
		public QueryPlan CreateBaseQuery()
		{
			QueryPlan plan = base.CreateQuery();
			foreach (IFolderController constraint in Constraints)
				plan.AddCondition(constraint);
			ApplyDefaultFilter(plan);
			return plan;
		}

		public override QueryPlan CreateQuery()
		{
			return CreateBaseQuery();
		}

		/// <summary>
		/// Adds the conditions every query of this grid carries: here, leaving out what is in the
		/// recycle bin.
		/// </summary>
		public virtual void ApplyDefaultFilter(QueryPlan plan)
		{
			ShellUtilities.AddNotDeletedCondition(ref plan);
		}

		public void ClearConstraints()
		{
			Constraints.Clear();
		}

		public void AddConstraints(ConstraintList constraints)
		{
			foreach (IFolderController constraint in constraints)
				Constraints.Add(constraint);
		}

		public void AddConstraint(IFolderController constraint)
		{
			Constraints.Add(constraint);
		}

		/// <summary>
		/// Loads every row at once; AsyncLoadGrid loads them in pages instead.
		/// </summary>
		public virtual void ReloadData()
		{
			Rows.Clear();
			QueryPlan plan = CreateQuery();
			LoadRows(new ModelWorkspace(plan.Schema).Compile(plan));
		}

		public void Reload()
		{
			ReloadData();
		}

		/// <summary>
		/// Reloads the rows, so constraint changes take effect. Control.Refresh only repaints.
		/// </summary>
		public new void Refresh()
		{
			ReloadData();
		}

		public override int IndexOf(EntityKey key)
		{
			foreach (DataGridViewRow row in Rows)
			{
				GridCell cell = row.Tag as GridCell;
				if (cell != null && EntityKey.AreEqual(cell.Node, key)) return row.Index;
			}
			return -1;
		}

		/// <summary>
		/// Fills the data columns from the record; attributes flagged IsUser are stored encrypted
		/// and are decrypted for display.
		/// </summary>
		public override void OnRowAdded(DomainObject item, int rowIndex)
		{
			foreach (DataGridViewColumn column in Columns)
			{
				GridColumn gridColumn = column.Tag as GridColumn;
				if (gridColumn == null) continue;
				object value = item.ReadPath(gridColumn.ColumnDefinition);
				ClassifiedAttribute attribute = gridColumn.ColumnDefinition.Last as ClassifiedAttribute;
				if (AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser)
					value = GlobalState.ActiveContext.PasswordStore.Decrypt(attribute.TypeName2, value as byte[]);
				SetCellValue(rowIndex, column.Index, value);
			}
		}

		public void AddRow(DomainObject item)
		{
			Rows.Add();
			int rowIndex = Rows.Count - 1;
			Rows[rowIndex].Tag = CreateRow(item);
			OnRowAdded(item, rowIndex);
		}

		/// <summary>
		/// Reads the row's record again and refills the row.
		/// </summary>
		public void RefreshRow(int rowIndex)
		{
			GridCell cell = Rows[rowIndex].Tag as GridCell;
			if (cell == null) return;
			ModelWorkspace workspace = new ModelWorkspace(cell.Node.Entity.Model);
			DomainObject item = workspace.FindOrCreate(cell.Node);
			Rows[rowIndex].Tag = CreateRow(item);
			OnRowAdded(item, rowIndex);
		}

		public void RemoveSelectedRows()
		{
			// Copied first, because removing a row changes SelectedRows.
			foreach (DataGridViewRow row in new ArrayList(SelectedRows))
				Rows.Remove(row);
		}

		public virtual EntityKey GetRowItem(int rowIndex)
		{
			GridCell cell = Rows[rowIndex].Tag as GridCell;
			return cell == null ? null : cell.Node;
		}

		#endregion

		#region Change notifications

		/// <summary>
		/// A shown record is read again; any other record is added when the grid's query finds it.
		/// </summary>
		public virtual void HandleItemAdded(object sender, EntityKey key)
		{
			if (Disposing || IsDisposed) return;
			int row = IndexOf(key);
			if (row >= 0)
			{
				RefreshRow(row);
				return;
			}
			QueryPlan plan = CreateQuery();
			plan.Id = key.Id;
			WorkingCollectionBase result = new ModelWorkspace(plan.Schema).Compile(plan);
			if (result.Count == 1)
			{
				AddRow(result[0]);
				TraceHub.LogInfo(this, Rows.Count + " items");
			}
		}

		/// <summary>
		/// The record went to the recycle bin.
		/// </summary>
		public virtual void HandleItemRemoved(object sender, EntityKey key)
		{
			RemoveRow(key);
		}

		/// <summary>
		/// The record was deleted for good.
		/// </summary>
		public virtual void HandleItemUpdated(object sender, EntityKey key)
		{
			RemoveRow(key);
		}

		/// <summary>
		/// The folder was deleted for good.
		/// </summary>
		public virtual void HandleItemReplaced(object sender, EntityKey key)
		{
			RemoveRow(key);
		}

		public virtual void HandleItemMoved(object sender, EntityKey key)
		{
			HandleItemAdded(sender, key);
		}

		public virtual void HandleItemRelated(object sender, EntityKey key)
		{
			HandleItemAdded(sender, key);
		}

		public void RemoveRow(EntityKey key)
		{
			if (Disposing || IsDisposed) return;
			int row = IndexOf(key);
			if (row < 0) return;
			Rows.RemoveAt(row);
			TraceHub.LogInfo(this, Rows.Count + " items");
		}

		#endregion

		#region Commands

		/// <summary>
		/// Hands the selection to the main form, which enables Delete for the selected rows; also
		/// on focus, since a click on the row already selected changes no selection.
		/// </summary>
		protected override void OnSelectionChanged(EventArgs e)
		{
			base.OnSelectionChanged(e);
			MainForm form = FindForm() as MainForm;
			if (form != null) form.OnItemActivated(this, e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			MainForm form = FindForm() as MainForm;
			if (form != null) form.OnItemActivated(this, e);
		}

		public virtual void OpenSelectedItem()
		{
			if (SelectedRows.Count != 1) return;
			EntityKey key = GetRowItem(SelectedRows[0].Index);
			if (EntityKey.AreEqual(key, null)) return;
			ShellUtilities.OpenItemForm(key);
		}

		/// <summary>
		/// Sends the selected records to the recycle bin, after asking when the settings say so.
		/// </summary>
		public virtual void DeleteItems()
		{
			if (!AllowDelete || SelectedRows.Count == 0) return;
			if (PimSettings.Default.confirmBeforeDelete &&
				MessageBox.Show(this, "Are you sure you want to send the selected items to the Recycle Bin?", "Confirm Delete", MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			ArrayList items = new ArrayList();
			foreach (DataGridViewRow row in SelectedRows)
				items.Add(GetRowItem(row.Index));
			RecycleBinTask task = new RecycleBinTask();
			task.ItemList = items;
			task.Mode = Status.Idle;
			TraceHub.RecordMetric(task);
			RemoveSelectedRows();
		}

		/// <summary>
		/// Files the selected records in a folder picked with the folder finder.
		/// </summary>
		public virtual void AddToFolder()
		{
			FolderFinderForm finder = new FolderFinderForm();
			ClosingArgs args = new ClosingArgs();
			finder.SelectFolder(args, new IFolderController[0]);
			if (args.Cancel) return;
			ArrayList items = new ArrayList();
			foreach (DataGridViewRow row in SelectedRows)
				items.Add(GetRowItem(row.Index));
			FolderItemMover mover = new FolderItemMover();
			mover.Items = items;
			mover.Folder = args.Result.RecordValue;
			TraceHub.RecordMetric(mover);
		}

		public virtual DragDropEffects GetDragEffect()
		{
			return DragDropEffects.Copy;
		}

		/// <summary>
		/// The keys of the selected records, which the folder tree files on a drop.
		/// </summary>
		public virtual object GetDragData()
		{
			List<EntityKey> keys = new List<EntityKey>();
			foreach (DataGridViewRow row in SelectedRows)
				keys.Add(GetRowItem(row.Index));
			return keys.ToArray();
		}

		public virtual void ShowContextMenu(MouseEventArgs e)
		{
			DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);
			if (hit.RowIndex < 0) return;
			// A right click outside the selection selects the clicked row alone.
			if (!Rows[hit.RowIndex].Selected)
			{
				ClearSelection();
				Rows[hit.RowIndex].Selected = true;
			}
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("Open", null, new EventHandler(OnOpenMenuClick));
			if (AllowDelete) menu.Items.Add("Delete", null, new EventHandler(OnDeleteMenuClick));
			AddRowMenuItems(menu);
			menu.Show(this, e.Location);
		}

		public virtual void AddRowMenuItems(ContextMenuStrip menu)
		{
			menu.Items.Add("Add to Folder...", null, new EventHandler(OnAddToFolderMenuClick));
		}

		public void OnOpenMenuClick(object sender, EventArgs e)
		{
			OpenSelectedItem();
		}

		public void OnDeleteMenuClick(object sender, EventArgs e)
		{
			DeleteItems();
		}

		public void OnAddToFolderMenuClick(object sender, EventArgs e)
		{
			AddToFolder();
		}

		#endregion

		#region Mouse

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A drag starts once the mouse leaves a small box around the press on a row.
			if (e.Button == MouseButtons.Left && HitTest(e.X, e.Y).RowIndex >= 0)
			{
				Size size = SystemInformation.DragSize;
				DragBox = new Rectangle(new Point(e.X - size.Width / 2, e.Y - size.Height / 2), size);
			}
			else
				DragBox = Rectangle.Empty;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if ((e.Button & MouseButtons.Left) == 0 || DragBox == Rectangle.Empty || DragBox.Contains(e.Location)) return;
			DragBox = Rectangle.Empty;
			object data = GetDragData();
			DragDropEffects effect = GetDragEffect();
			if (data != null && effect != DragDropEffects.None) DoDragDrop(data, effect);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			DragBox = Rectangle.Empty;
			if (e.Button != MouseButtons.Right) return;
			DataGridView.HitTestInfo hit = HitTest(e.X, e.Y);
			if (hit.Type == DataGridViewHitTestType.ColumnHeader)
			{
				if (ColumnMenuEnabled) ShowColumnMenu(Columns[hit.ColumnIndex], e.Location);
			}
			else
				ShowContextMenu(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (HitTest(e.X, e.Y).RowIndex >= 0) OpenSelectedItem();
		}

		#endregion

		#region Printing

		public void ShowPrintDialog()
		{
			ShellUtilities.PrintPage(WritePrintFile());
		}

		public void ShowPrintPreview()
		{
			ShellUtilities.PrintPreview(WritePrintFile());
		}

		public void ShowPageSetup()
		{
			ShellUtilities.PageSetup(WritePrintFile());
		}

		/// <summary>
		/// Writes the shown rows as an HTML table into the print cache, with the data columns in
		/// display order, and returns the file's path.
		/// </summary>
		public string WritePrintFile()
		{
			List<DataGridViewColumn> columns = new List<DataGridViewColumn>();
			// Sorted by DisplayIndex, not walked with Columns.GetFirstColumn, which returns null
			// under Mono.
			foreach (DataGridViewColumn column in Columns)
			{
				if (column.Visible && column.Tag is GridColumn) columns.Add(column);
			}
			columns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b) { return a.DisplayIndex.CompareTo(b.DisplayIndex); });
			string path = Path.Combine(ShellUtilities.GetPrintCacheFolder(), Model.Id.ToString() + ".html");
			StreamWriter file = new StreamWriter(path);
			HtmlTextWriter writer = new HtmlTextWriter(file);
			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);
			foreach (DataGridViewColumn column in columns)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Th);
				writer.WriteEncodedText(column.HeaderText);
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			foreach (DataGridViewRow row in Rows)
			{
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);
				foreach (DataGridViewColumn column in columns)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Td);
					writer.WriteEncodedText(Convert.ToString(row.Cells[column.Index].FormattedValue));
					writer.RenderEndTag();
				}
				writer.RenderEndTag();
			}
			writer.RenderEndTag();
			writer.Flush();
			file.Close();
			return path;
		}

		#endregion
	}
}
