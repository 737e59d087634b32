/*
 * Wraps a domain object of the model's folder type and exposes its fields as typed properties by
 * reading and writing named entries on the wrapped object. Implicit conversions let a Folder2
 * stand in for the object and back, and identity comes from the object's Uuid.
 */
using System;
using System.Data;


namespace Zalvifen
{
    //************
    //业务对象类
    //************
	public class Folder2 : IFolderSource
	{
        //待初始化的workflow
        public Folder2(ModelWorkspace ws)
        {
            WorkObject = null;
            // Creates a fresh object of the "folder" type in the given workspace, so each wrapper
            // built this way starts on a new object.
            WorkObject = ws.CreateNew(ws.Model.Types["folder"]);
        }
        public DomainObject WorkObject = null;
        public Folder2(DomainObject wbo)
        {
            WorkObject = wbo;
        }

        #region wbo interface implementation

        /// <summary>
        /// A null wrapper converts to null instead of throwing, in both directions.
        /// </summary>
        public static implicit operator EntityKey(Folder2 wbo) { return wbo != null ? wbo.WorkObject : null; }
        public static implicit operator DomainObject(Folder2 wbo) { return wbo != null ? wbo.WorkObject : null; }
        /// <summary>
        /// Each conversion builds a new wrapper, so two wrappers of one object are different
        /// references; compare them with Equals.
        /// </summary>
        public static implicit operator Folder2(DomainObject obj) { return obj != null ? new Folder2(obj) : null; }
        public static Folder2 FromStorageObject(DomainObject obj) { return obj; }
        public static DomainObject ToStorageObject(Folder2 wbo) { return wbo; }

        //property io dict get/set
        public virtual string FolderName { get { return (string)WorkObject["foldername"]; } set { WorkObject["foldername"] = value; } }
        public virtual string Description { get { return (string)WorkObject["description"]; } set { WorkObject["description"] = value; } }
        public virtual DateTime CreatedOn { get { return (DateTime)WorkObject["createdon"]; } set { WorkObject["createdon"] = value; } }
        public virtual DateTime ModifiedOn { get { return (DateTime)WorkObject["modifiedon"]; } set { WorkObject["modifiedon"] = value; } }
        public virtual DateTime VisitedOn { get { return (DateTime)WorkObject["visitedon"]; } set { WorkObject["visitedon"] = value; } }
        public virtual Boolean IsDeleted { get { return (Boolean)WorkObject["isdeleted"]; } set { WorkObject["isdeleted"] = value; } }

        //class collection io situation
        public RecordCollection ChildFolders { get { return RecordCollection.FromRecordSet((RemoteAssociateCollection)WorkObject.Collections["childfolders"]); } }

        //instanceof io situation
        public Folder2 ParentFolder { get { return WorkObject.Fields["parentfolder"]; } set { WorkObject.Fields["parentfolder"] = value; } }
        public Folder ParentItem { get { return WorkObject.Fields["parentitem"]; } set { WorkObject.Fields["parentitem"] = value; } }

        //general attribute io situation
        public Guid Id { get { return WorkObject.Uuid; } }
        public string Label { get { return WorkObject.DebugText; } }
        public string Alias { get { return WorkObject.FullText; } }

        /// <summary>
        /// Wrappers are equal when their Ids match, whatever object they wrap; GetHashCode uses the
        /// same Id to stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Folder2 ? ((Folder2)obj).Id == Id : false;
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public DomainObject Underlying { get { return WorkObject; } }

        /// <summary>
        /// Raw access to any named field, for keys the typed properties do not cover.
        /// </summary>
        public object this[string key]
        {
            get { return WorkObject[key]; }
            set { WorkObject[key] = value; }
        }
        #endregion
    }
}
