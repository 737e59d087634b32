using System.Collections;
using System.Windows.Forms;

namespace Zalvifen
{
    /// <summary>
    /// Provides a set of utilities
    /// </summary>
    public class FolderOps
    {
        public FolderOps()
        {
        }

        /// <summary>
        /// Creates a folder item linking the given item to the given folder
        /// </summary>
        public static DomainObject CreateFolderItem(ModelWorkspace workspace, DomainObject folder, DomainObject item)
        {
            // The new record is created in the given workspace, so the caller owns that workspace;
            // it is closed below before the event fires.
            EntityKey key = DomainObject.GetId(workspace.CreateNew(AppConstants.ActiveEntity.Entities["folderitem"]));

            workspace[key]["fromfolder"] = folder;
            // The link points at the item's "itembase" field value, not at the item itself.
            workspace[key]["toitem"] = workspace[DomainObject.GetId(item)].Fields["itembase"];

            // Closing the workspace before notifying means listeners see the link only after it
            // has been committed.
            workspace.Close();

            // Event
            TraceHub.NotifyInserted(null, key);

            // This reads from the workspace after Close(), so the indexer must still resolve keys
            // once closed.
            return workspace[key];
        }

        /// <summary>
        /// Marks a folder as deleted
        /// </summary>
        public static void PurgeFolder(EntityKey folderKey)
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            DomainObject folder = workspace[folderKey];

            // Event
            TraceHub.LogInfo(null, "Permanently purging folder: " + folder["foldername"]);

            // Despite the log message, this only sets the flag; the record itself stays in the
            // store and RestoreFolder can undo it.
            folder["isdeleted"] = true;
            folder.Session.Close();

            // Event
            TraceHub.NotifySaved(null, folderKey);
        }

        /// <summary>
        /// Restores a deleted folder together with its ancestors
        /// </summary>
        public static void RestoreFolder(EntityKey folderKey)
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            DomainObject folder = workspace[folderKey];

            // Retore all ancestors first
            if (folder["parentfolder"] != null)
            {
                // If the parent field holds something other than an EntityKey, parentKey is null
                // and the recursive call receives null.
                EntityKey parentKey = folder["parentfolder"] as EntityKey;

                // Recursion restores the root first and walks back down, so a restored folder
                // never sits under a folder still marked deleted. A cycle of parent links would
                // recurse without end.
                RestoreFolder(parentKey);
            }

            // Then retore current
            if ((bool)folder["isdeleted"])
            {
                // Event
                TraceHub.LogInfo(null, "Retoring folder: " + folder["foldername"]);

                folder["isdeleted"] = false;
                folder.Session.Close();

                // Event
                TraceHub.NotifyLoaded(null, folderKey);
            }
        }

        /// <summary>
        /// Creates a copy of a folder with its items and child folders
        /// </summary>
        public static DomainObject CloneFolder(ModelWorkspace workspace, DomainObject source)
        {
            // The clone takes the source's schema, so child folders clone as the same entity type
            // as their parents.
            DomainObject clone = workspace.CreateNew(source.Schema);

            clone["foldername"] = source["foldername"];

            // Child itemss
            foreach (DomainObject item in source.Collections["items"])
            {
                // Items are shared rather than copied: the clone's collection refers to the same
                // item objects as the source.
                clone.Collections["items"].Add(item);
            }

            // Child folders
            foreach (DomainObject childFolder in source.Collections["childfolders"])
            {
                // Child folders are deep-copied recursively into the same workspace; nothing is
                // saved here, so the caller must close the workspace.
                DomainObject childClone = FolderOps.CloneFolder(workspace, childFolder);

                clone.Collections["childfolders"].Add(childClone);
            }

            return clone;
        }

        /// <summary>
        /// Sets the default field values of a new folder
        /// </summary>
        public static void InitializeFolder(DomainObject folder)
        {
            folder["foldername"] = "New Folder";
            folder["createdon"] = DateTimeUtil.NowUtc;
        }

        /// <summary>
        /// Adds the given items to a folder
        /// </summary>
        public static void AddItemsToFolder(EntityKey folder, EntityKey[] items)
        {
            ModelWorkspace workspace = new ModelWorkspace(folder.Entity.Model);

            foreach (EntityKey item in items)
            {
                // Root-item entries are resolved through "toitem", files are added directly, and
                // everything else goes through "itembase", so the folder always receives the
                // underlying item.
                if (item.Entity == AppConstants.RootItems)
                {
                    workspace[folder].Collections.Get(AppConstants.Items).Add(workspace[item].Fields["toitem"]);
                }
                else if (AppConstants.IsFile(item.Entity))
                {
                    workspace[folder].Collections.Get(AppConstants.Items).Add(workspace[item]);
                }
                else
                {
                    workspace[folder].Collections.Get(AppConstants.Items).Add(workspace[item].Fields["itembase"]);
                }
            }

            // All items are added in one workspace and committed together by this single Close().
            workspace.Close();
        }

        /// <summary>
        /// Queues an urgent task for the given folder and item names
        /// </summary>
        public static void SendNotification(EntityKey folder, string[] names)
        {
            // The urgent task is handed to TraceHub.RecordMetric rather than run here.
            FileCopyTask task = new FileCopyTask();

            task.Mode = Priority.Urgent;
            task.SourceItems = new ArrayList(names);
            task.TargetFolder = folder;

            TraceHub.RecordMetric(task);
        }

        /// <summary>
        /// Sets or clears the parent folder of a folder
        /// </summary>
        public static void SetParentFolder(EntityKey parent, EntityKey folder)
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);

            // Use AreNotEqual to test on null
            if (EntityKey.AreNotEqual(parent, null))
                workspace[folder]["parentfolder"] = workspace[parent];
            else
                workspace[folder]["parentfolder"] = null;

            workspace.Close();
        }
    }
}
