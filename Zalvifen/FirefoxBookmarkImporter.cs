/*
 * Imports bookmarks from a browser's exported bookmarks.html into the application's folder store.
 * The default constructor picks the file in the first "*.default" profile folder under the user's
 * application data. ScanProfiles schedules a watcher for every profile whose file changed after
 * the last recorded sync. Visit makes sure the import folder and the browser folder exist, then
 * ParseBookmarks reads the file line by line. It keeps a stack of folder keys to mirror the
 * nesting, and saves the bookmarks that pass IsNewerThanLastSync. The sync time is stored in
 * settings only after a complete pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Zalvifen;
using Zalvifen.Pim;

namespace Zalvifen
{
    /// <summary>
    /// Import utility to copy over bookmarks from FireFox's bookmarks.html
    /// </summary>
    class FirefoxBookmarkImporter : BookmarkFolderService, IFolderVisitor
    {
        /// <summary>
        /// Name of the sub-folder created under the import folder. It holds the imported hierarchy.
        /// </summary>
        public const string BrowserName = "Firefox";

        public string BookmarkFile;

        /// <summary>
        /// When false, IsNewerThanLastSync accepts every date, so all bookmarks are offered again.
        /// </summary>
        public bool Active = true;

        public FirefoxBookmarkImporter(string jobFile)
        {
            this.BookmarkFile = jobFile;
        }

        public FirefoxBookmarkImporter() 
        {
            #region Determine default source file
            //FireFox3.0\Mozilla\Firefox\Profiles\6m4nms9g.default\bookmarks.html

            string profilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string LocalProfileFolderPath = Path.Combine(profilePath, @"Mozilla\Firefox\Profiles");

            if (Directory.Exists(LocalProfileFolderPath))
            {
                DirectoryInfo di = new DirectoryInfo(LocalProfileFolderPath);
                // Only the first matching directory is used. If there is none, BookmarkFile stays
                // null and Visit returns without doing anything.
                foreach (DirectoryInfo d in di.GetDirectories("*.default"))
                {
                    this.BookmarkFile = Path.Combine(d.FullName, "bookmarks.html");
                    break;
                }
            }
            #endregion
        }

        /// <summary>
        /// Any exception is swallowed, so a failure while scanning schedules nothing and does not
        /// reach the caller.
        /// </summary>
        public static void ScanProfiles(BackgroundTaskScheduler scheduler)
        {
            try
            {
                if ( ShellUtilities.HasFirefoxProfile()  )
                {
                    #region Determine default source file
                    //FireFox3.0\Mozilla\Firefox\Profiles\6m4nms9g.default\bookmarks.html

                    string profilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string LocalProfileFolderPath = Path.Combine(profilePath, @"Mozilla\Firefox\Profiles");

                    if (Directory.Exists(LocalProfileFolderPath))
                    {
                        DirectoryInfo di = new DirectoryInfo(LocalProfileFolderPath);
                        foreach (DirectoryInfo d in di.GetDirectories("*.default"))
                        {
                            string bookmarkPath = Path.Combine(d.FullName, "bookmarks.html");
                            FileInfo fi = new FileInfo(bookmarkPath);
                            if (fi.Exists)
                            {
                                // A null sync time means no sync has been recorded, so every
                                // existing bookmark file gets a watcher.
                                if (Zalvifen.Pim.PimSettings.Default.ffSync == null || Zalvifen.Pim.PimSettings.Default.ffSync < fi.LastWriteTimeUtc)
                                {
                                    scheduler.Track(new BookmarkWatcher(scheduler, d.FullName, bookmarkPath));
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch { }
        }

        public bool Enabled
        {
            get { return Active; }
            set { Active = value; }
        }

        /// <summary>
        /// The file may have been removed since construction, so it is checked again on every
        /// visit.
        /// </summary>
        public void Visit(BackgroundTaskScheduler scheduler)
        {
            //check for an input file
            if (String.IsNullOrEmpty(BookmarkFile) || !File.Exists(BookmarkFile))
                return;

            EntityKey importFolder = GetOrCreateImportFolder();
            EntityKey browserFolder = GetOrCreateFolder(importFolder, BrowserName);
            ParseBookmarks(BookmarkFile, browserFolder);
        }

        //HTML tag parsing might be better, but this approach is very fast
        public void ParseBookmarks(string path, EntityKey root)
        {
            // Errors are logged, and the sync time is then left unchanged, so the next run reads
            // the file again.
            try
            {
                Stack<EntityKey> containerStack = new Stack<EntityKey>();
                // The stack top is always the folder that new bookmarks and sub-folders go into.
                // The root stays at the bottom.
                containerStack.Push(root);
                Regex folderPattern = new Regex("<DT><H3 .*>(.*)</H3>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                Regex bookmarkPattern = new Regex("<DT><A (.*)>(.*)</A>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
                foreach (string line in File.ReadAllLines(path))
                {
                    // A pending shutdown stops parsing at once, before the sync time is saved.
                    bool terminate = TraceHub.WaitForShutdown(0);
                    if (terminate)
                        return;
                    // Each closing list tag leaves one nesting level. Folder headings push a level
                    // in the branch below.
                    if (line.ToUpperInvariant().Contains("</DL>")) // end of folder
                    {
                        //remove current item since we are done with it
                        containerStack.Pop();
                    }
                    else
                    {
                        Match folderMatch = folderPattern.Match(line);
                        if (folderMatch.Success)
                        {
                            string folderName = folderMatch.Groups[1].Value.Trim();
                            EntityKey folder = GetOrCreateFolder(containerStack.Peek(), folderName);
                            containerStack.Push(folder);
                        }
                        else
                        {
                            Match bookmarkMatch = bookmarkPattern.Match(line);
                            if (bookmarkMatch.Success)
                            {
                                string title = bookmarkMatch.Groups[2].Value.Trim();
                                string attributes = bookmarkMatch.Groups[1].Value.Trim();
                                // Attributes are split on spaces and tabs. Then each piece is
                                // split at its first '='. With HREF="x" ADD_DATE="100" this gives
                                // href x and a date 100 seconds after the Unix epoch.
                                string[] parts = attributes.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                                string href = null;
                                DateTime? addDate = null;

                                foreach (string part in parts)
                                {
                                    string[] pair = part.Split(new char[] { '=' }, 2);
                                    // Only name-value pairs whose value is fully wrapped in double
                                    // quotes are used. A quoted value containing a space is split
                                    // into pieces that fail this test.
                                    if (pair.Length == 2 && pair[0].Length > 0 && pair[1].Length > 0 && pair[1][0] == '"' && pair[1][pair[1].Length - 1] == '"')
                                    {
                                        if (pair[0].ToUpperInvariant() == "HREF")
                                        {
                                            href = pair[1].Substring(1, pair[1].Length - 2);
                                        }
                                        else if (pair[0].ToUpperInvariant() == "ADD_DATE")
                                        {
                                            // An unreadable date is ignored and leaves addDate
                                            // null. IsNewerThanLastSync then lets the bookmark
                                            // through.
                                            try
                                            {
                                                DateTime time1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                                                string seconds = pair[1].Substring(1, pair[1].Length - 2);
                                                addDate = time1970.AddSeconds(DataTypeUtil.ToInt32(seconds)).ToUniversalTime();
                                            }
                                            catch { }
                                        }
                                    }
                                }

                                // A bookmark needs an href and a date not older than the last
                                // sync. It is logged only when it has a title and SaveBookmark
                                // reports success.
                                if ((IsNewerThanLastSync(addDate) && !string.IsNullOrEmpty(href)))
                                {
                                    if (!String.IsNullOrEmpty(title) && SaveBookmark(containerStack.Peek(), href, title, addDate))
                                    {
                                        TraceHub.LogInfo(this, string.Format("import bookmark {0}", href));
                                    }
                                }
                            }
                        }
                    }
                }

                //record new sync time
                Zalvifen.Pim.PimSettings.Default.ffSync = DateTimeUtil.NowUtc;
                Zalvifen.Pim.PimSettings.Default.Save();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, new object[0]);
            }
        }

        /// <summary>
        /// Returns false only when importing is active, both dates are known and the bookmark date
        /// is earlier than the last sync. For example, a sync at T and a bookmark added at T minus
        /// one second gives false.
        /// </summary>
        public bool IsNewerThanLastSync(DateTime? date)
        {
            if (Active && date != null && Zalvifen.Pim.PimSettings.Default.ffSync != null && date.Value < Zalvifen.Pim.PimSettings.Default.ffSync)
                return false;
            return true;
        }
    }
}
