namespace Zalvifen
{
	/// <summary>	
	/// A class for copying a folder
	/// </summary>
	class FolderCopier : IFolderVisitor
	{
		public FolderCopier()
		{
		}

		public EntityKey SourceFolder = null;
		public EntityKey TargetFolder = null;

		public EntityKey Source
		{
			set
			{
				SourceFolder = value;
			}
			get
			{
				return SourceFolder;
			}
		}
		public EntityKey Target
		{
			set
			{
				TargetFolder = value;
			}
			get
			{
				return TargetFolder;
			}
		}

		/// <summary>
		/// A null TargetFolder ends the visit without copying. A null SourceFolder gives the new
		/// root copy a null parentfolder.
		/// </summary>
		public void Visit(BackgroundTaskScheduler scheduler)
		{
			// copy TargetFolder to parent folder SourceFolder
			if (EntityKey.AreEqual(TargetFolder, null))
				return;
			ModelWorkspace store = new ModelWorkspace(AppConstants.ActiveEntity);
			DomainObject parent = (EntityKey.AreEqual(SourceFolder, null)) ? null : store.FindOrCreate(SourceFolder);
			this.CopyFolderTree(TargetFolder, SourceFolder);
			TraceHub.LogInfo(this, "Done");
		}

		/// <summary>
		/// Depth-first recursion. Each folder's store is closed before its children are copied, and
		/// each child that is not deleted is copied with the new folder's id as parent. A null
		/// foldername throws at ToString.
		/// </summary>
		public void CopyFolderTree(EntityKey folder, EntityKey parentFolder)
		{
			ModelWorkspace store = new ModelWorkspace(AppConstants.ActiveEntity);
			DomainObject found = store.FindOrCreate(folder);
			DomainObject newFolder = store.CreateNew(folder.Entity);
			newFolder["foldername"] = found["foldername"];
			newFolder["parentfolder"] = parentFolder;
			string folderName = newFolder["foldername"].ToString();
			TraceHub.LogInfo(this, "Creating new folder " + folderName);
			foreach (DomainObject item in found.Collections["items"])
			{
				newFolder.Collections["items"].Add(item);
				TraceHub.LogInfo(this, "Copying item " + item["name"] + " to folder " + folderName);
			}
			store.Close();			
			// Listeners hear about each created folder once, after its store has closed.
			TraceHub.NotifyLoaded(this, DomainObject.GetId(newFolder));
			foreach (DomainObject child in found.Collections["childfolders"])
			{
				if (ShellUtilities.IsDeleted(child)) continue;
				this.CopyFolderTree(DomainObject.GetId(child), DomainObject.GetId(newFolder));
			}
		}
	}
}
