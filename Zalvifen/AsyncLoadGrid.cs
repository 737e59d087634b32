/*
 * Grid that fills itself through a PagedLoader. ReloadData clears the rows, swaps in a fresh
 * loader and queues it on TraceHub. The loader's LoadCompleted event then carries the rows back
 * through Invoke onto the grid's thread.
 */
using Zalvifen;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zalvifen
{
	public class AsyncLoadGrid : EntityGridView
	{
		public PagedLoader Loader = null;

		public AsyncLoadGrid(Grid grid, params IFolderController[] constraints)
			: base(grid, constraints)
		{
			AllowDrop = true;
		}

		protected override void Dispose(bool disposing)
		{
			if ((Loader) != (null))
			{
				lock (Loader)
				{
					Loader.AutoLoad = false;
				}
			}
			base.Dispose(disposing);
		}

		public override void ReloadData()
		{
			Rows.Clear();
			if ((Loader) != (null))
			{
				lock (Loader)
				{
					// The old loader is unhooked first so that its late results cannot add rows to
					// the grid that was just cleared.
					Loader.LoadCompleted -= OnRowsLoaded;
				}
			}
			Loader = CreateLoader();
			lock (Loader)
			{
				Loader.LoadCompleted += OnRowsLoaded;
			}
			TraceHub.Enqueue(Loader);
			ShowSortGlyph(SortColumn);
		}

		public virtual PagedLoader CreateLoader()
		{
			PagedLoader c = new PagedLoader(this, 100);
			return c;
		}

		public void OnRowsLoaded(object sender, WorkingCollectionBase rows)
		{
			Invoke(new CollectionChangedHandler(ShowRows), new object[] { sender, rows });
		}

		public void ShowRows(object sender, WorkingCollectionBase rows)
		{
			// A null or empty batch switches to the stack layout instead of loading rows.
			if (((rows) == (null)) || ((rows.Count) <= (0)))
			{
				DisplayMode = LayoutStyle.Stack;
			}
			else
			{
				LoadRows(rows);
			}
		}
	}

}
