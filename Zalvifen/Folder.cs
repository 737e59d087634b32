/*
 * Wraps a DomainObject and exposes its named fields as typed properties, reading and writing
 * through the object's string indexer. Implicit conversions let a Folder stand in for its backing
 * object or key, and the backing object stand in for a Folder, with null mapping to null. Equality
 * and hashing use the backing object's Uuid, so two wrappers of the same object compare equal.
 */
namespace Zalvifen
{
    using System;

    public class Folder : IFolderSource
    {
        /// <summary>
        /// Creates a new backing object of the model's "item" entity through the workspace.
        /// </summary>
        public Folder(ModelWorkspace ws)
        {
            BackingEntity = ws.CreateNew(ws.Model.Entities["item"]);
        }

        /// <summary>
        /// Every property reads through this field, so members other than the conversions throw if
        /// it is null.
        /// </summary>
        public DomainObject BackingEntity = null;

        public Folder(DomainObject wbo)
        {
            BackingEntity = wbo;
        }

        /// <summary>
        /// A null folder passes null on to DomainObject.GetId.
        /// </summary>
        static public implicit operator EntityKey(Folder folder)
        {
            return DomainObject.GetId(folder == null ? null : folder.BackingEntity);
        }

        static public implicit operator DomainObject(Folder folder)
        {
            return folder == null ? null : folder.BackingEntity;
        }

        /// <summary>
        /// Each conversion builds a new wrapper, so two wrappers of one object are distinct
        /// references, and Equals compares ids instead.
        /// </summary>
        static public implicit operator Folder(DomainObject entity)
        {
            return entity == null ? null : new Folder(entity);
        }
        static public Folder FromEntity(DomainObject entity) { return entity; }
        static public DomainObject ToEntity(Folder folder) { return folder; }

        public virtual string Name
        {
            get
            {
                return (string)BackingEntity["name"];
            }
            set
            {
                BackingEntity["name"] = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return (string)BackingEntity["description"];
            }
            set
            {
                BackingEntity["description"] = value;
            }
        }

        /// <summary>
        /// These casts unbox a value type, so they throw if the stored value is null or of another
        /// type; the bool properties below behave the same way.
        /// </summary>
        public virtual DateTime CreatedOn
        {
            get
            {
                return (DateTime)BackingEntity["createdon"];
            }
            set
            {
                BackingEntity["createdon"] = value;
            } 
        }

        public virtual DateTime ModifiedOn
        {
            get
            {
                return (DateTime)BackingEntity["modifiedon"];
            }
            set
            {
                BackingEntity["modifiedon"] = value;
            } 
        }

        public virtual DateTime VisitedOn
        {
            get
            {
                return (DateTime)BackingEntity["visitedon"];
            }
            set
            {
                BackingEntity["visitedon"] = value;
            } 
        }

        public virtual bool IsDeleted
        {
            get
            {
                return (bool)BackingEntity["isdeleted"];
            }
            set
            {
                BackingEntity["isdeleted"] = value;
            } 
        }

        public virtual bool IsPublic
        {
            get
            {
                return (bool)BackingEntity["ispublic"];
            }
            set
            {
                BackingEntity["ispublic"] = value;
            } 
        }

        /// <summary>
        /// Goes through the Fields collection and Folder2's storage conversions instead of the
        /// plain indexer.
        /// </summary>
        public Folder2 PrivateFolder
        {
            get
            {
                return Folder2
                    .FromStorageObject(BackingEntity.Fields["privatefolder"]);
            }
            set
            {
                BackingEntity.Fields["privatefolder"] = 
                    Folder2.ToStorageObject(value);
            }
        }

        public Guid Id
        {
            get 
            { 
                return BackingEntity.Uuid; 
            }
        }

        public string DebugText
        {
            get
            {
                return BackingEntity.DebugText;
            }
        }

        public string Title
        {
            get
            {
                return BackingEntity.FullText;
            }
        }

        /// <summary>
        /// Any Folder with the same backing Uuid is equal, which keeps Equals consistent with
        /// GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is Folder) && 
                (((Folder) obj).Id == Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public DomainObject EntityData
        {
            get
            {
                return BackingEntity;
            }
        }

        /// <summary>
        /// Names the indexer Value for languages that see it as a named property, and passes any
        /// field name straight to the backing object.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Value")]
        public object this[string name]
        {
            get
            {
                return BackingEntity[name];
            }
            set
            {
                BackingEntity[name] = value;
            }
        }
    }
}
