using System;
using System.Collections;

namespace Zalvifen {
	/// <summary>
	/// Background job that adds a list of items to one folder.
	/// </summary>
	internal class FolderItemMover : IFolderVisitor {
		public ArrayList Items = null;
		public EntityKey Folder = null;

		public void Visit(BackgroundTaskScheduler scheduler) {
			if (Items == null) return;
			FolderOps.AddItemsToFolder(Folder, (EntityKey[])Items.ToArray(typeof(EntityKey)));
		}
	}
}
