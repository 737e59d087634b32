/*
 * Watches a folder and queues Firefox bookmark imports on a background scheduler. One import of
 * the given job file is queued at construction. After that, one import is queued for each changed
 * file whose name starts with "bookmarks" (in any case) while auto-sync is enabled.
 */
using System.IO;
namespace Zalvifen {
    public class BookmarkWatcher : DisposableResource, System.IDisposable {
        public BackgroundTaskScheduler Agent;
        public System.IO.FileSystemWatcher Watcher;

        internal BookmarkWatcher(BackgroundTaskScheduler agent, string folder, string jobFile) {
            Agent = agent;

            Watcher = new System.IO.FileSystemWatcher(folder);

            Watcher.Changed += this.OnFileChanged;
            Watcher.EnableRaisingEvents = true;

            agent.Enqueue(new FirefoxBookmarkImporter(jobFile));
        }

        public void OnFileChanged(object sender, System.IO.FileSystemEventArgs e) {
            if (e.Name.ToLower().StartsWith("bookmarks") && Zalvifen.Pim.PimSettings.Default.autoSyncFFBookmarks) {
                Agent.Enqueue(new FirefoxBookmarkImporter(e.FullPath));
            }
        }

        /// <summary>
        /// Event raising is switched off before the watcher is disposed, so no late change event
        /// can queue another import.
        /// </summary>
        void System.IDisposable.Dispose() {
            if (Watcher != null) {
                Watcher.EnableRaisingEvents = false;
                Watcher.Dispose();
            }
        }
    }
}
