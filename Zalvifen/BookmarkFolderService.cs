/*
 * Finds or creates bookmark folders and stores bookmarks in a ModelWorkspace over
 * AppConstants.ActiveEntity. Each method opens its own workspace, queries for an existing record
 * before creating one, and closes the workspace before raising a TraceHub notification for a new
 * record.
 */
using System;
using System.Data;
using System.IO.Compression;
namespace Zalvifen {
	internal class BookmarkFolderService {
		public BookmarkFolderService(){
			// Do nothing
		}
		public static Guid FolderTypeId= new Guid( "058c0e49-728b-4177-b226-c4bdb1b86a72");
		public const string ImportedFolderName= "Imported Bookmarks";
		/// <summary>
		/// The import folder is found by its fixed FolderTypeId rather than by name, and it is
		/// created with that same id, so later calls find it again.
		/// </summary>
		public EntityKey GetOrCreateImportFolder(){
			var model = AppConstants.ActiveEntity;
			var workspace = new ModelWorkspace( model);
			var plan = new QueryPlan( AppConstants.FolderItem);
			plan.Id= FolderTypeId;
			var found = workspace.Compile( plan);
			bool exists= found.Count> 0;
			if( exists) return DomainObject.GetId( found[ 0]);
			var folder= workspace.CreateWithId( AppConstants.FolderItem, FolderTypeId, true);
			folder[ "foldername"]= ImportedFolderName;
			workspace.Close();
			TraceHub.NotifyLoaded( this, DomainObject.GetId( folder));
			return DomainObject.GetId( folder);
		}
		/// <summary>
		/// A folder matches on both name and parent. If several match, the first found is returned.
		/// </summary>
		public EntityKey GetOrCreateFolder( EntityKey parent, string name){
			var model = AppConstants.ActiveEntity;
			var workspace = new ModelWorkspace( model);
			var plan = new QueryPlan( AppConstants.FolderItem);
			plan.AddValueCondition( plan.Definition.Attributes[ "foldername"], name);
			plan.AddValueCondition( plan.Definition.Attributes[ "parentfolder"], parent);
			var found = workspace.Compile( plan);
			bool exists= found.Count> 0;
			if( exists) return DomainObject.GetId( found[ 0]);
			var folder= workspace.CreateNew( AppConstants.FolderItem);
			folder[ "foldername"]= name;
			folder[ "parentfolder"]= parent;
			workspace.Close();
			TraceHub.NotifyLoaded( this, DomainObject.GetId( folder));
			return DomainObject.GetId( folder);
		}
		/// <summary>
		/// Returns true only when a new bookmark record was created; an existing bookmark with the
		/// same url gives false.
		/// </summary>
		public bool SaveBookmark( EntityKey folder, string url, string title, DateTime? createdOn){
			var model = AppConstants.ActiveEntity;
			var workspace = new ModelWorkspace( model);
			// Truncating before the url lookup makes the query compare against the stored form. A
			// long url then matches the record saved from it earlier.
			title= AppHelpers.Truncate( title, model.Entities[ "bookmark"].Attributes[ "title"].MaxLength);
			url= AppHelpers.Truncate( url, model.Entities[ "bookmark"].Attributes[ "url"].MaxLength);
			bool noDate= createdOn== null;
			// A missing creation date falls back to the workspace timestamp.
			if( noDate) createdOn= workspace.Timestamp;
			var plan = new QueryPlan( model.Entities[ "bookmark"], "title");
			plan.AddValueCondition( plan.Definition.Attributes[ "url"], url);
			var found = workspace.Compile( plan);
			DomainObject bookmark;
			bool isNew= found.Count<= 0;
			if( isNew) {
				bookmark= workspace.CreateNew( model.Entities[ "bookmark"]);
				bookmark[ "url"]= url;
				bookmark[ "title"]= title;
				bookmark.Fields[ "itembase"][ "createdon"]= ( object) createdOn.Value;
			} else {
				// An existing bookmark keeps its stored title and creation date; the title and
				// date passed in are ignored.
				bookmark= found[ 0];
			}
			bool hasFolder = EntityKey.AreNotEqual( folder, null);
			// The folder link is added for new and existing bookmarks alike, so one url can
			// collect several folders.
			if( hasFolder) bookmark.Fields[ "itembase"].Collections[ "folders"].Add( workspace[ folder]);
			workspace.Close();
			bool created= bookmark.IsCreated;
			if( created) TraceHub.NotifyInserted( this, DomainObject.GetId( bookmark));
			return bookmark.IsCreated;
		}
	}
}
