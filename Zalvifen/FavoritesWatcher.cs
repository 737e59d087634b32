/*
 * Watches the user's Favorites folder and its subfolders, and queues import jobs on a background
 * scheduler. One import is queued at construction. After that, each created or deleted item queues
 * another import while the auto-sync setting is on.
 */
using System.IO;

namespace Zalvifen
{
	public class FavoritesWatcher : DisposableResource, global::System.IDisposable
	{
		public BackgroundTaskScheduler Agent;

		public FileSystemWatcher Watcher;

		internal FavoritesWatcher(BackgroundTaskScheduler agent)
		{
			Agent = agent;
			Watcher = new FileSystemWatcher(global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.Favorites));
			Watcher.IncludeSubdirectories = true;
			Watcher.Created += OnItemCreated;
			Watcher.Deleted += OnItemDeleted;
			Watcher.EnableRaisingEvents = true;
			Agent.Enqueue(new FavoritesImporter());
		}

		public void OnItemDeleted(object sender, FileSystemEventArgs e)
		{
			try
			{
				if (Zalvifen.Pim.PimSettings.Default.autoSyncIEBookmarks)
				{
					// A deleted path no longer exists, so its parent folder is imported instead.
					Agent.Enqueue(new FavoritesImporter(Directory.GetParent(e.FullPath).FullName));
				}
			}
			catch
			{
			}
		}

		public void OnItemCreated(object sender, FileSystemEventArgs e)
		{
			try
			{
				if (Zalvifen.Pim.PimSettings.Default.autoSyncIEBookmarks)
				{
					Agent.Enqueue(new FavoritesImporter(e.FullPath));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Event raising is switched off before disposal so no further events reach the handlers.
		/// </summary>
		void global::System.IDisposable.Dispose()
		{
			if (Watcher != null)
			{
				Watcher.EnableRaisingEvents = false;
				Watcher.Dispose();
			}
		}
	}
}
