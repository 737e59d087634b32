/*
 * Imports browser favorites as bookmarks. Visit finds or creates an import folder and a
 * browser-named subfolder, then ImportFolder walks the Favorites directory, mirroring
 * subdirectories as folders and saving .url shortcuts. A changedPath limits the walk to that
 * branch and its ancestors. Without one, a full import also stamps the sync time in the settings,
 * and IsModifiedSinceSync compares file times against it.
 */
namespace Zalvifen {
  using System;
  using System.IO;
  using System.Text.RegularExpressions;

  internal class FavoritesImporter : BookmarkFolderService, IFolderVisitor {
    public const string BrowserName = "Internet Explorer";
    public string changedPath;
    public bool syncEnabled = true;

    public FavoritesImporter() { }

    public FavoritesImporter(string changedPath) {
      this.changedPath = changedPath;
    }

    /// <summary>
    /// Any failure while creating or tracking the watcher is swallowed.
    /// </summary>
    public static void RunImport(BackgroundTaskScheduler scheduler) {
      try { scheduler.Track(new FavoritesWatcher(scheduler)); }
      catch { }
    }

    public bool SyncEnabled {
      get { return syncEnabled; }
      set { syncEnabled = value; }
    }

    public void Visit(BackgroundTaskScheduler scheduler) {

      EntityKey favoritesOrigin = GetOrCreateImportFolder();
      EntityKey determined = GetOrCreateFolder(favoritesOrigin, BrowserName);

      ImportFolder(Environment.GetFolderPath(Environment.SpecialFolder.Favorites),
        determined);

      if(changedPath == null) { //only initial sync browser time
        Zalvifen.Pim.PimSettings.Default.ieSync = DateTimeUtil.NowUtc;
        Zalvifen.Pim.PimSettings.Default.Save();
      }
    }

    /// <summary>
    /// Ancestors of changedPath must pass so that recursion can reach it; e.g. with changedPath
    /// F\Links, both F and F\Links\a.url pass but F\News does not.
    /// </summary>
    public bool ShouldScan(string path) {
      if(string.IsNullOrEmpty(changedPath)) return true;
      if(path.StartsWith(changedPath)) return true;
      if(changedPath.StartsWith(path)) return true;
      return false;
    }

    public bool ImportFolder(string path, EntityKey folder) {
      DirectoryInfo directory = new DirectoryInfo(path);
      foreach(FileSystemInfo subsystem in directory.GetFileSystemInfos()) {
        // A pending shutdown stops the walk, and the false result propagates up through each
        // recursive call.
        if(TraceHub.WaitForShutdown(0)) return false;
        if(!ShouldScan(subsystem.FullName)) { continue; }
        if((subsystem.Attributes & FileAttributes.Directory) != 0) {
          EntityKey olc = GetOrCreateFolder(folder, subsystem.Name);
          if(!ImportFolder(subsystem.FullName, olc)) return false;
        }
        else if((subsystem.Attributes & FileAttributes.Archive) != 0 &&
          subsystem.Extension == ".url") {
          if(IsModifiedSinceSync(subsystem.LastWriteTimeUtc))
            ImportUrlShortcut(subsystem.FullName, folder);
        }
      }
      return true;
    }

    public bool IsModifiedSinceSync(DateTime lastWriteTimeUtc) {
      // True when sync is disabled or no sync time is stored; otherwise only files written after
      // the last sync count as modified.
      return !(SyncEnabled && Zalvifen.Pim.PimSettings.Default.ieSync != null) ||
        Zalvifen.Pim.PimSettings.Default.ieSync < lastWriteTimeUtc;
    }

    public void ImportUrlShortcut(string fileName, EntityKey folder) {
      try {
        // Captures the rest of the first line containing URL=, matched case-insensitively and with
        // spaces allowed before the equals sign.
        Regex urlPattern = new Regex("URL\\s*=(.*)", RegexOptions.IgnoreCase |
          RegexOptions.Compiled);

        using(StreamReader sr = new StreamReader(fileName)) {
          string content = sr.ReadToEnd();
          Match m = urlPattern.Match(content);
          if(m.Success) {
            FileInfo fileInfo = new FileInfo(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName).Trim();
            string url = m.Groups[1].Value.Trim();
            // The bookmark is named after the file without its extension and is passed the file's
            // creation time; only a successful save is logged.
            if(SaveBookmark(folder, url, name,
              DateTimeUtil.RoundTrip(fileInfo.CreationTimeUtc))) {
              TraceHub.LogInfo(this, "import bookmark " + url);
            }
          }
        }
      }
      catch(Exception ex) {
        // Errors are logged by message only, so one bad shortcut does not stop the rest of the
        // scan.
        Log.Error(ex.Message);
      }
    }
  }
}
