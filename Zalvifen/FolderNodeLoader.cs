using System.Windows.Forms;


namespace Zalvifen {
	/// <summary>
	/// Pages folder rows into an AsyncLoadGrid; each page is handed to OnPageLoaded, and a null or
	/// empty page marks the end of loading.
	/// </summary>
	public class FolderNodeLoader : PagedLoader {
		
		public EntityKey Folder = null;
		// While set, LoadSubfolders leaves the end-of-load page to a later call.
		private bool holdEndSignal = false;
		public FolderNodeLoader(FolderItemGrid folderGrid, EntityKey folder, int pageSize) 
			:base((AsyncLoadGrid)folderGrid,pageSize)
		{
			this.Folder = folder;
		}

		/// <summary>
		/// Loads the folder given to the constructor, with an empty display name used only for the
		/// log message.
		/// </summary>
		public override void Load() {
			this.LoadFolderNamed(Folder, "");
		}
		public void LoadSubfolders(EntityKey folderKey) {

			// Pages of up to 256 folder items that sit under the given folder and have no parent
			// item.
			QueryPlan query = new QueryPlan(AppConstants.FolderItem, 256);
			query.AddValueCondition(AppConstants.ParentFolder , folderKey.Id);
			query.AddNullCondition(AppConstants.ParentItem);
			DomainObject lastRow = null;
			TraceHub.LogInfo(this, "Loading subfolders."); 
			while(true) {

				System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
				// Turning AutoLoad off stops paging at the next page boundary; the grid still gets
				// a null page so it can finish.
				if(!AutoLoad) {
					if(!holdEndSignal) OnPageLoaded(null);
					stopwatch.Stop();
					break;
				}
				// Passing the last row of the previous page continues the query after it; null
				// starts from the first row.
				query.LoadRecord(lastRow);
				WorkingCollectionBase rows = Loader.Compile(query);
				if (rows.Count == 0) {
					if(!holdEndSignal) OnPageLoaded(null);
					break;
				}
				if(AutoLoad) OnPageLoaded(rows);

				lastRow = rows[rows.Count-1];
				stopwatch.Stop();
			}
		}


		/// <summary>
		/// A null parent key selects top-level folders, meaning those with neither a parent folder
		/// nor a parent item.
		/// </summary>
		public void LoadChildFolders(EntityKey parentKey) {
			QueryPlan query = new QueryPlan(AppConstants.FolderItem, 256);
			// if the keyfolder is null, the folders to be computed are those without parents
			if(!EntityKey.AreNotEqual(parentKey, null)) {
				query.AddNullCondition(AppConstants.ParentFolder);
				query.AddNullCondition(AppConstants.ParentItem);
			}
			else {
				query.AddValueCondition(AppConstants.ParentFolder, parentKey);
				query.AddNullCondition(AppConstants.ParentItem);
			}

			WorkingCollectionBase outerBowSet = Loader.Compile(query);
			// Runs one full paged load of subfolders per child folder, one after another on this
			// thread.
			int remaining = outerBowSet.Count;
			try {
				foreach(DomainObject wbo in outerBowSet) {
					holdEndSignal = --remaining > 0;
					LoadSubfolders(DomainObject.GetId(wbo));
				}
			}
			finally {
				holdEndSignal = false;
			}


		}

		/// <summary>
		/// Every query in Queries gets the folder's root-item filter while it loads; the filter is
		/// taken off again afterwards, so the next folder loads through the same queries.
		/// </summary>
		public void LoadFolderContent(EntityKey folderKey, string folderName) {
			EqualityFilter filter = new EqualityFilter((IRowCollection )AppConstants.RootItems.PrimaryTarget, folderKey);
			foreach(QueryPlan propQuery in Queries)
				propQuery.AddCondition(filter);
			TraceHub.LogInfo(this, "Loading " + folderName); 
			for(int i=0; i<Queries.Count; i++) { 
				// Only the last query sends its empty final page to the grid; earlier queries
				// finish silently so the grid sees one end-of-load signal.
				bool lastQuery = (i==Queries.Count-1);   // only last query adds empty folders...
				DomainObject lastRow = null;
				QueryPlan query = Queries[i] as QueryPlan;
				while(true) {
					System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
					query.LoadRecord(lastRow);
					WorkingCollectionBase rows = Loader.Compile(query);
					if (rows.Count == 0) {
						if(AutoLoad && lastQuery) { // last query terminates the process
							OnPageLoaded(rows);
						}
						break;
					}
					if(AutoLoad) OnPageLoaded(rows);
					lastRow = rows[rows.Count-1];
					stopwatch.Stop();
				}
			} 
			foreach(QueryPlan propQuery in Queries)
				propQuery.ConditionList.Items.Remove(filter);
		}


		/// <summary>
		/// Same top-level rule as LoadChildFolders, but each child folder's content is loaded under
		/// its display name.
		/// </summary>
		public void LoadFolderItems(EntityKey parentKey) {
			QueryPlan query = new QueryPlan(AppConstants.FolderItem, 256);
			
			// if the keyfolder is null, the folders to be computed are those without parents
			if(!EntityKey.AreNotEqual(parentKey, null)) {
				query.AddNullCondition(AppConstants.ParentFolder);
				query.AddNullCondition(AppConstants.ParentItem);
			}
			else {
				query.AddValueCondition(AppConstants.ParentFolder , parentKey);
				query.AddNullCondition(AppConstants.ParentItem);
			}

			WorkingCollectionBase outerBowSet = Loader.Compile(query);
			foreach(DomainObject wbo in outerBowSet) {
				this.LoadFolderNamed(DomainObject.GetId(wbo), wbo.ToString());
			}
		}


		public void LoadFolderNamed(EntityKey folderKey, string folderName) {
			LoadFolderContent(folderKey, folderName);
		}
	}
}
