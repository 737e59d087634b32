/*
 * Processes a list of EntityKeys in one of three ways, chosen by Mode when Visit runs: Idle moves
 * items to the recycle bin, Failed runs DeletePermanently, and Busy restores them. Each pass opens
 * one ModelWorkspace, looks up each key with FindOrCreate, closes the workspace after each item
 * and raises a TraceHub notification for it. ItemList and Mode must be set before Visit is called.
 * A null list makes Visit return without doing anything.
 */
using System.Collections;


namespace Zalvifen
{
    /// <summary>
    /// Moves items to the recycle bin, deletes them permanently or restores them.
    /// </summary>
    internal class RecycleBinTask : IFolderVisitor
    {

        public System.Collections.ArrayList Items = null;


        /// <summary>
        /// Status values serve as the mode: Idle, Failed and Busy select an operation. Any other
        /// value does nothing but log "Done".
        /// </summary>
        public Status CurrentMode = Status.Idle;


        public RecycleBinTask()
        {
        }//end constructor


        public System.Collections.ArrayList ItemList
        {
            get
            {
                return Items;
            }
            set
            {
                Items = value;
            }
        }//end property

        public Status Mode
        {
            get
            {
                return CurrentMode;
            }
            set
            {
                CurrentMode = value;
            }


        }//end property

        public void Visit(BackgroundTaskScheduler scheduler)
        {
            // A null list returns before the "Done" log entry.
            if (Items == null) return;

            switch (CurrentMode)
            {
                case Status.Idle:
                    MoveToRecycleBin();
                    break;
                case Status.Failed:
                    DeletePermanently();
                    break;
                case Status.Busy:
                    RestoreFromRecycleBin();
                    break;
            }

            TraceHub.LogInfo(this, "Done");

        }//end method

        public void MoveToRecycleBin()
        {
            // One workspace serves the whole list. Close is called inside the loop, after each
            // item.
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);

            EntityKey key;
            DomainObject item;

            foreach (EntityKey keyItem in Items)
                        {
                            key = keyItem;
                            item = workspace.FindOrCreate(key);

                            // Root and folder items carry "isdeleted" directly; other items carry
                            // it in their "itembase" field.
                            if ((item.Schema.Id == AppConstants.RootItem.Id) || (item.Schema.Id == AppConstants.FolderItem.Id))
                            {
                                item["isdeleted"] = true;
                            }
                            else if (item.Schema.Id == AppConstants.FolderItemEntry.Id)
                            {
                                // Folder entries are skipped entirely, with no flag change, log
                                // entry or notification.
                                continue;
                            }
                            else
                            {
                                item.Fields["itembase"]["isdeleted"] = true;
                            }

                            TraceHub.LogInfo(this, "Moving item: " + item.ToString() + " to recycle bin");
                            Log.TraceLine("Moving item {0} to recycle bin", item.ToString());

                            // After closing, folder items are announced with NotifySaved and all
                            // other items with NotifyUpdated.
                            workspace.Close();

                            //object to display change for view object

                            if (item.Schema.Id == AppConstants.FolderItem.Id)
                                TraceHub.NotifySaved(this, key); //update workflow
                            else
                                TraceHub.NotifyUpdated(this, key); //update workflow                            

                        }//loop

        }//end method

        public void DeletePermanently()
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);
            EntityKey key;
            DomainObject item;

            foreach (EntityKey keyItem in Items)
            {
                key = keyItem;

                // No entity types are skipped here; every key is looked up and processed.
                item = workspace.FindOrCreate(key);


                TraceHub.LogInfo(this, "Permanently deleting item: " + item.ToString());
                workspace.Refresh(DomainObject.GetId(item));
                // The notification depends on key.Entity.Id: folders raise NotifyRejected and
                // everything else NotifyDeleted. The other two methods test item.Schema.Id
                // instead.
                workspace.Close();


                //object to display change for view object
                if (key.Entity.Id == AppConstants.FolderItem.Id)
                    TraceHub.NotifyRejected(this, key); //update workflow
                else
                    TraceHub.NotifyDeleted(this, key); //update workflow

            }//loop

        }//end method

        public void RestoreFromRecycleBin()
        {
            ModelWorkspace workspace = new ModelWorkspace(AppConstants.ActiveEntity);

            EntityKey key;
            DomainObject item;

            foreach (EntityKey keyItem in Items)
                        {
                            key = keyItem;
                            item = workspace.FindOrCreate(key);

                            // The same branching as MoveToRecycleBin, but it clears the flag.
                            if ((item.Schema.Id == AppConstants.RootItem.Id) || (item.Schema.Id == AppConstants.FolderItem.Id))
                            {
                                item["isdeleted"] = false;
                            }
                            else if (item.Schema.Id == AppConstants.FolderItemEntry.Id)
                            {
                                // Folder entries again get no flag change, log entry or
                                // notification.
                                continue;
                            }
                            else
                            {
                                item.Fields["itembase"]["isdeleted"] = false;
                            }

                            TraceHub.LogInfo(this, "Recovering item: " + item.ToString() + " from recycle bin");
                            // After closing, folders raise NotifyLoaded and other items
                            // NotifyInserted.
                            workspace.Close();

                            //object to display change for view object
                            if (item.Schema.Id == AppConstants.FolderItem.Id)
                                TraceHub.NotifyLoaded(this, key); //update workflow
                            else
                                TraceHub.NotifyInserted(this, key); //update workflow

                        }//loop

        }//end method


    }//end class
}//end namespace
