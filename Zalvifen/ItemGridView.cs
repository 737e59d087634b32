/*
 * Grid listing folder items and folders. CreateLoader combines an object query and a folder query,
 * and OnRowAdded fills each row by its schema, with column 0 for the icon, columns 1..N from
 * AppState.Columns and a final read-only filler column. Cell edits are written back through a
 * ModelWorkspace and the row is refreshed afterwards. Column reordering is saved to the gridcolumn
 * records.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen
{
	class ItemGridView : AsyncLoadGrid
	{
		public ItemGridView(Grid grid, params IFolderController[] constraints) : base(grid)
		{
			this.AllowDrop = false;
			// OnCellEndEdit saves the edits, so this grid offers them.
			this.ReadOnly = false;
		}

		public override void ApplyDefaultFilter(QueryPlan plan)
		{
			// Excludes rows whose isdeleted attribute is true. CreateFolderQuery applies it.
			EqualityFilter c = new EqualityFilter((IRowCollection)plan.Definition.Attributes["isdeleted"], false);
			plan.AddCondition(c);
		}

		/// <summary>
		/// Column 0 shows the icon and is frozen and unsortable.
		/// </summary>
		public override void CreateColumns()
		{
			DataGridViewImageColumn c = new DataGridViewImageColumn();
			c.HeaderText = "";
			c.Width = 30;
			c.Frozen = true;
			c.SortMode = DataGridViewColumnSortMode.NotSortable;
			this.Columns.Add(c);
			foreach (GridColumn colInfo in AppState.Columns)
			{
				DataGridViewColumn column = CreateColumn(colInfo);
				// The +1 keeps display position 0 for the icon column, so SortOrder 0 shows at
				// display index 1, and OnColumnDisplayIndexChanged subtracts it again.
				column.DisplayIndex = colInfo.SortOrder + 1;
				column.Tag = colInfo;
				column.HeaderText = colInfo.Label;
				column.Width = colInfo.MinWidth;
				this.Columns.Add(column);
			}

			// Fill column that takes up the remaining width and has no Tag, so the reorder handler
			// ignores it.
			DataGridViewTextBoxColumn column1 = new DataGridViewTextBoxColumn();
			column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			column1.ReadOnly = true;
			this.Columns.Add(column1);
		}

		public QueryPlan CreateObjectQuery()
		{
			QueryPlan a = CreateBaseQuery();
			// The "object" link is what LoadItemRowCells reads for file items.
			a.Context.AddLinkByName("object");
			return a;
		}

		public virtual QueryPlan CreateFolderQuery()
		{
			QueryPlan a = new QueryPlan(AppConstants.FolderItem);
			a.Context.AddLinkByName("foldername");
			a.Context.AddLinkByName("createdon");
			a.Context.AddLinkByName("modifiedon");
			ApplyDefaultFilter(a);
			return a;
		}

		public override PagedLoader CreateLoader()
		{
			// The object query comes first and the folder query second.
			PagedLoader grd = new PagedLoader(this, new QueryPlan[] { CreateObjectQuery(), CreateFolderQuery() }, 100);
			return grd;
		}

		/// <summary>
		/// Cell index i starts at 1 because column 0 holds the icon. Values of IsUser attributes
		/// are decrypted with PasswordStore before display.
		/// </summary>
		public void LoadItemRowCells(DomainObject item, int rowIndex)
		{
			System.Drawing.Icon ico = null;
			// File items take their icon from the type of the linked "object" and read each column
			// along its full path. Other items take it from their own schema and read by column
			// title from their "itembase" field.
			if (item.Schema.Id == AppConstants.FileTypeId)
			{
				EntityKey uricomp = DomainObject.GetId(item.Fields["object"]);
				ico = ShellUtilities.Registry.GetIcon(uricomp.Entity, 16, 16);
				if (ico != null)
				{					
					// A bitmap of the icon: Mono's image cell paints only an Image, Windows' an Icon too.
					Rows[rowIndex].Cells[0].Value = ico.ToBitmap();
				}
				int i = 1;
				foreach (GridColumn colInfo in AppState.Columns)
				{
					object rigthsvalue = item.ReadPath(colInfo.ColumnDefinition);
					ClassifiedAttribute propdef = colInfo.ColumnDefinition.Last as ClassifiedAttribute;
					if (AttributeDef.IsDifferentFrom(propdef, null) && propdef.IsUser)
					{
						rigthsvalue = (GlobalState.ActiveContext.PasswordStore.Decrypt(propdef.TypeName2, rigthsvalue as byte[]));
					}
					this.SetCellValue(rowIndex, i, rigthsvalue);
					i++;
				}
			}
			else
			{
				ico = ShellUtilities.Registry.GetIcon(item.Schema, 16, 16);
				if (ico != null)
				{
					Rows[rowIndex].Cells[0].Value = ico.ToBitmap();
				}
				int i = 1;
				DomainObject itemBase = item.Fields["itembase"];
				foreach (GridColumn colInfo in AppState.Columns)
				{
					object rigthsvalue = itemBase[colInfo.ColumnDefinition.Title];
					ClassifiedAttribute propdef = colInfo.ColumnDefinition.Last as ClassifiedAttribute;
					if (AttributeDef.IsDifferentFrom(propdef, null) && propdef.IsUser)
					{
						rigthsvalue = (GlobalState.ActiveContext.PasswordStore.Decrypt(propdef.TypeName2, rigthsvalue as byte[]));
					}
					this.SetCellValue(rowIndex, i, rigthsvalue);
					i++;
				}
			}
		}

		protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
		{
			// Header rows have index -1, so they are excluded along with hidden or read-only
			// grids.
			if (this.Visible && e.RowIndex >= 0 && IsEditable)
			{
				ModelWorkspace store = new ModelWorkspace(AppConstants.ActiveEntity);
				GridCell rv = Rows[e.RowIndex].Tag as GridCell;
				DomainObject item = store.FindOrCreate(rv.Node);
				GridColumn further = Columns[e.ColumnIndex].Tag as GridColumn;
				if (Columns[e.ColumnIndex] is CalendarColumn)
				{
					//store view is in local tz all other places
					DateTime? dt = Rows[e.RowIndex].Cells[e.ColumnIndex].Value as DateTime?;
					// The edit is turned back to UTC before storing, the reverse of the
					// ToLocalTime in FillFolderRow.
					object dtz = dt.HasValue ? (object)dt.Value.ToUniversalTime() : null;
					item.WritePath(further.ColumnDefinition, dtz);
				}
				else if (further.ColumnDefinition.Title == "name" && AppConstants.FolderItem.Id == item.Schema.Id)
				{
					// For folders the "name" column maps to "foldername", as in FillFolderRow.
					item["foldername"] = Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
				}
				else
				{
					item.WritePath(further.ColumnDefinition, Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
				}

				// The store is closed before RefreshRow so that the reload reads the saved value.
				store.Close();

				// do not make it slow, just reload single item
				this.RefreshRow(e.RowIndex);
			}
		}

		public void FillFolderRow(DomainObject folder, int rowIndex)
		{
			System.Drawing.Icon ico = ShellUtilities.Registry.GetIcon(folder.Schema, 16, 16);
			if (ico != null)
			{
				// As in LoadItemRowCells, a bitmap, which Mono's image cell paints too.
				Rows[rowIndex].Cells[0].Value = ico.ToBitmap();
			}

			int i = 1;
			foreach (GridColumn colInfo in AppState.Columns)
			{
				string s;
				// Folders have no "name" attribute, so that column reads "foldername" instead.
				if (colInfo.ColumnDefinition.Title == "name")
					s = "foldername";
				else
					s = colInfo.ColumnDefinition.Title;
				object rigthsvalue = folder[s];
				ClassifiedAttribute propdef = colInfo.ColumnDefinition.Last as ClassifiedAttribute;
				if (AttributeDef.IsDifferentFrom(propdef, null) && propdef.IsUser)
				{
					rigthsvalue = (GlobalState.ActiveContext.PasswordStore.Decrypt(propdef.TypeName2, rigthsvalue as byte[]));
				}
				if (rigthsvalue == null)
				{
					Rows[rowIndex].Cells[i].Value = null;
				}
				else
				{
					// Cell values are typed by column class. Calendar cells get local time,
					// integer cells Int32, and others a string with empty as fallback.
					if (Columns[i] is CalendarColumn)
					{
						Rows[rowIndex].Cells[i].Value = DataTypeUtil.CastTo<DateTime>(rigthsvalue).ToLocalTime();
					}
					else if (Columns[i] is IntegerColumn)
					{
						Rows[rowIndex].Cells[i].Value = DataTypeUtil.CastTo<Int32>(rigthsvalue);
					}
					else
					{
						Rows[rowIndex].Cells[i].Value = DataTypeUtil.ToStringOrDefault(rigthsvalue, string.Empty);
					}
				}
				i++;
			}
		}

		public override int IndexOf(EntityKey key)
		{
			// Stays -1 when no row matches.
			int theRow = -1;
			foreach (DataGridViewRow dRow in this.Rows)
			{
				LookupBinding folderOrFile = dRow.Tag as LookupBinding;
				if (folderOrFile == null)
				{
					continue;
				}
				// A row matches when its Object, Single or ItemBase key equals the key, and the
				// scan stops at the first match.
				if ((EntityKey.AreNotEqual(folderOrFile.Object, null) && EntityKey.AreEqual(folderOrFile.Object, key)) || // forFolder
					(EntityKey.AreNotEqual(folderOrFile.Single, null) && EntityKey.AreEqual(folderOrFile.Single, key)) || //forLinkRoot
					(EntityKey.AreNotEqual(folderOrFile.ItemBase, null) && EntityKey.AreEqual(folderOrFile.ItemBase, key))) //forLink
				{
					theRow = dRow.Index;
					break;
				}
			}
			return theRow;
		}

		public override void OnRowAdded(DomainObject item, int rowIndex)
		{
			if (item.Schema.Id == AppConstants.FolderItem.Id)
				this.FillFolderRow(item, rowIndex);
			else
				this.LoadItemRowCells(item, rowIndex);
		}

		public override GridCell CreateRow(DomainObject item)
		{
			// Each row's Tag is this LookupBinding, which IndexOf and OnCellEndEdit read back.
			return new LookupBinding(AppState, item);
		}

		protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
		{
			GridColumn cvw = e.Column.Tag as GridColumn;
			// The icon and filler columns have no GridColumn tag and are not saved.
			if (cvw == null)
				return;
			ModelWorkspace store = new ModelWorkspace(MetadataStore.ModelIndex["form"]);
			TypedBusinessObject cvq = TypedBusinessObject.FromBusinessObject(store.GetTree(store.Model.Entities["gridcolumn"], cvw.Id, 15));
			// Removes the icon offset, so display index 3 becomes order 2. The in-memory SortOrder
			// is also updated so the next CreateColumns uses it.
			cvq.Order = e.Column.DisplayIndex - 1;
			store.Close();
			cvw.SortOrder = e.Column.DisplayIndex - 1;
		}
	}
}
