using System;
using System.IO;
using System.Xml;

namespace Zalvifen {
	/// <summary>
	/// Background job for one file dropped under the pickup folder. The subfolder the file lies in
	/// names what it holds: a saved login (account), a saved page (savepage), a page attachment
	/// (uploadmime) or a bookmark (bookmark). The file is imported and then deleted; files in any
	/// other folder are left alone.
	/// </summary>
	public class JobProcessor : IFolderVisitor {
		public string FilePath;

		public JobProcessor(string path) {
			FilePath = path;
		}

		/// <summary>
		/// The per-user pickup folder the installer creates: ApplicationData\Zalvifen\PimX\pickup.
		/// </summary>
		public static string WatchFolder {
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Zalvifen", "PimX", "pickup"); }
		}

		/// <summary>
		/// Starts watching the pickup folder. A failure, such as a missing folder, leaves the pickup
		/// unwatched instead of stopping the scheduler's start.
		/// </summary>
		public static void RunSafely(BackgroundTaskScheduler scheduler) {
			try { scheduler.Track(new FileWatcher(scheduler)); }
			catch { }
		}

		public void Visit(BackgroundTaskScheduler scheduler) {
			// The watcher may queue a file twice, so a file already imported is skipped.
			if (!File.Exists(FilePath)) return;
			string kind = Path.GetFileName(Path.GetDirectoryName(FilePath));
			WebDataImporter importer = new WebDataImporter();
			using (XmlReader reader = XmlReader.Create(FilePath)) {
				reader.MoveToContent();
				switch (kind) {
					case "account": importer.ReadAccount(reader); break;
					case "savepage": importer.ReadHtmlPage(reader); break;
					case "uploadmime": importer.ReadMime(reader); break;
					case "bookmark": importer.ReadBookmark(reader); break;
					default: return;
				}
			}
			File.Delete(FilePath);
		}
	}
}
