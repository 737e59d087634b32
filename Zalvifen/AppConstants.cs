using System;
using System.IO;
using System.Web.Security;
using System.Management;

namespace Zalvifen
{
    public class AppConstants
    {
        /// <summary>
        /// Assigned only in the static constructor; readonly blocks any later change.
        /// </summary>
        public static readonly Guid RootFolderId;
        public static readonly Guid SettingTypeId = new Guid("8b3e541c-a3d3-4db3-b0ba-8b3474f0f9c5");
        public static readonly Guid ChildTypeId = new Guid("24ce2b84-0c98-42f1-a58f-1e784106fb28");
        public static readonly Guid FolderTypeId = new Guid("2c2ff5cc-3606-49a7-a878-1762825d01c5");
        public static readonly Guid ItemTypeId = new Guid("ba36d619-9029-4798-91a1-f46edd4dd9f7");
        public static readonly Guid FolderItemTypeId = new Guid("e97bffbc-47db-4956-8b21-2c578fabbd29");
        public static readonly Guid TaskTypeId = new Guid("f901a8e1-6a2b-40d3-95eb-74b121cd3f89");
        public static readonly Guid FileTypeId = new Guid("a3ba2cb4-beb7-4893-8b55-a88847688922");
        /// <summary>
        /// This must be set before any Active* or entity property is read, because those look it up
        /// by this key.
        /// </summary>
        public static string ActiveEntityName = null;

        static AppConstants() {
            String hardcodedId = "15255ecc-7345-41bd-a105-f503f6a90145";
            // The catch rethrows unchanged, so a bad literal still surfaces as a
            // TypeInitializationException whenever AppConstants is first used.
            try {
                RootFolderId = new Guid(hardcodedId);
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// The name of the active business model
        /// </summary>
        public static string ActiveEntityKey {
            get {
                return ActiveEntityName;
            }
            set {
                ActiveEntityName = value;
            }
        }
        /// <summary>
        /// The current business model
        /// </summary>
        public static EntityModel ActiveEntity {
            get {
                // Every model-dependent member below funnels through this lookup, so a null or
                // unknown ActiveEntityName breaks all of them.
                return MetadataStore.ModelIndex[ActiveEntityName];
            }
        }

        /// <summary>
        /// The view of the current business model
        /// </summary>
        public static ModelView ActiveEntityInfo {
            get {
                return MetadataStore.ModelViewIndex[ActiveEntity];
            }
        }
        /// <summary>
        /// The setting entity definition
        /// </summary>
        public static Entity SettingItem {
            get {
                return ActiveEntity.Entities["setting"];
            }
        }

        /// <summary>
        /// The entity at the other end of the folder items relationship
        /// </summary>
        public static Entity RootItem {
            get {
                // Despite its name, this reads the Items association on the folder entity.
                return Items.Entity2;
            }
        }
        /// <summary>
        /// The end options of the folder items relationship
        /// </summary>
        public static LinkedEntity RootItems {
            get {
                return Items.EndOptions;
            }
        }
        /// <summary>
        /// The folder entity definition
        /// </summary>
        public static Entity FolderItem {
            get {
                return ActiveEntity.Entities["folder"];
            }
        }
        /// <summary>
        /// Returns 'true' if the entity is the folder entity
        /// </summary>
        public static bool IsFolder(Entity entity) {
            // The check compares type-id Guids, so it works across model instances as long as
            // those share these ids.
            return entity.Id == FolderTypeId;
        }
        /// <summary>
        /// Returns 'true' if the entity is the file entity
        /// </summary>
        public static bool IsFile(Entity entity) {
            return entity.Id == FileTypeId;
        }

        /// <summary>
        /// Returns true if the entity is the task entity
        /// </summary>
        public static bool IsTask(Entity entity) {
            return entity.Id == TaskTypeId;
        }

        /// <summary>
        /// Returns true if the entity is the folder item entity
        /// </summary>
        public static bool IsFolderItem(Entity entity) {
            return entity.Id == FolderItemTypeId;
        }

        /// <summary>
        /// Returns 'true' if the entity is the item entity
        /// </summary>
        public static bool IsItem(Entity entity) {
            return entity.Id == ItemTypeId;
        }

        /// <summary>
        /// Returns true if the entity is the bookmark entity, whose records hold a url
        /// </summary>
        public static bool IsUrl(Entity entity) {
            return entity.LogicalName == "bookmark";
        }

        /// <summary>
        /// The item entity definition
        /// </summary>
        public static Entity FolderItemEntry {
            get {
                return ActiveEntity.Entities["folderitem"];
            }
        }

        /// <summary>
        /// The File entity definition
        /// </summary>
        public static Entity FileItem {
            get {
                return ActiveEntity.Entities["file"];
            }
        }
        /// <summary>
        /// The Task entity definition
        /// </summary>
        public static Entity TaskItem {
            get {
                return ActiveEntity.Entities["task"];
            }
        }
        /// <summary>
        /// The hierarchy relationship between a folder and its subfolders
        /// </summary>
        public static AggregateAttributeDefinition ChildFolders {
            get {
                return (AggregateAttributeDefinition)FolderItem.Attributes["childfolders"];
            }
        }

        /// <summary>
        /// The hierarchy relationship between folders and the items they contain
        /// </summary>
        public static AssociationEnd Items {
            get {
                return (AssociationEnd)FolderItem.Attributes["items"];
            }
        }

        /// <summary>
        /// The reference (foreign key) relationship between a folder and its parent folder
        /// </summary>
        public static AggregatingRecord ParentItem {
            get {
                return (AggregatingRecord)FolderItem.Attributes["parentitem"];
            }
        }

        /// <summary>
        /// The reference (foreign key) relationship between 
        /// items and the folders they belong to
        /// </summary>
        public static AggregatingRecord ParentFolder {
            get {
                // Despite the summary, this reads "parentfolder" from the folder entity, not from
                // an item entity.
                return (AggregatingRecord)FolderItem.Attributes["parentfolder"];
            }
        }
    }
}
