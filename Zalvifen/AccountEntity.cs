using System;
using System.Data;
using System.Runtime.InteropServices;

namespace Zalvifen
{
    /// <summary>
    /// Wraps an account business object.
    /// </summary>
    public class AccountEntity : IFolderSource {
        /// <summary>
        /// The "account" entity must exist in the workspace's model, because the indexer lookup
        /// below needs it.
        /// </summary>
        public AccountEntity(ModelWorkspace ws) {
            Entity = null;
            Entity = ws.CreateNew(ws.Model.Entities["account"]);
        }
        public DomainObject Entity = null;
        public AccountEntity(DomainObject wbo) {
            Entity = wbo;
        }

        /// <summary>
        /// Returns the id of the business object that this view is based on.
        /// </summary>
        public static EntityKey ToEntityRef(AccountEntity account) {
            // A null account passes a null object to GetId rather than failing here.
            return DomainObject.GetId(account != null ? account.Entity : null);
        }

        /// <summary>
        /// Returns a WebBusinessObject instance that this view is based on.
        /// </summary>
        public static DomainObject ToBusinessObject(AccountEntity account) {
            return account != null ? account.Entity : null;
        }

        /// <summary>
        /// Returns a AccountView instance from a WebBusinessObject instance
        /// </summary>
        public static AccountEntity FromBusinessObject(DomainObject bo) {
            // A null object gives a null wrapper, so the null stays null across the conversion in
            // both directions.
            return bo != null ? new AccountEntity(bo) : null;
        }

        /// <summary>
        /// description property declaration
        /// </summary>
        public virtual string Description {
            get {
                // The direct cast throws InvalidCastException if the stored field holds anything
                // other than a string or null; the other string properties behave the same way.
                return (string)Entity["description"];
            }
            set {
                Entity["description"] = value;
            }
        }
        /// <summary>
        /// FormName property declaration
        /// </summary>
        public virtual string AccountFormName {
            get {
                return (string)Entity["accountformname"];
            }
            set {
                Entity["accountformname"] = value;
            }
        }
        /// <summary>
        /// AccountInputName property declaration
        /// </summary>
        public virtual string AccountInputName {
            get {
                return (string)Entity["accountinputname"];
            }
            set {
                Entity["accountinputname"] = value;
            }
        }
        /// <summary>
        /// PasswordFieldName property declaration
        /// </summary>
        public virtual string PasswordInputName {
            get {
                return (string)Entity["passwordinputname"];
            }
            set {
                Entity["passwordinputname"] = value;
            }

        }

        /// <summary>
        /// URL property declaration
        /// </summary>
        public virtual string Url {
            get {
                return (string)Entity["url"];
            }
            set {
                Entity["url"] = value;
            }

        }

        /// <summary>
        /// Email property declaration
        /// </summary>
        public virtual string Email {
            get {
                return (string)Entity["email"];
            }
            set {
                Entity["email"] = value;
            }
        }
        /// <summary>
        /// Phone property declaration
        /// </summary>
        public virtual string Phone {
            get {
                return (string)Entity["phone"];
            }
            set {
                Entity["phone"] = value;
            }
        }

        /// <summary>
        /// ItemBase property declaration
        /// </summary>
        public Folder ItemBase {
            get {
                // This goes through Fields rather than the value indexer, and Folder converts
                // between the folder wrapper and the stored entity in both directions.
                return Folder.FromEntity(Entity.Fields["itembase"]);
            }
            set {
                Entity.Fields["itembase"] = Folder.ToEntity(value);
            }
        }
        /// <summary>
        /// Uid property wrapper
        /// </summary>
        public Guid Id {
            get {
                return Entity.Uuid;
            }
        }
        /// <summary>
        /// Type Name property wrapper
        /// </summary>
        public string LogicalName {
            get {
                return Entity.DebugText;
            }
        }
        /// <summary>
        /// Display name property wrapper
        /// </summary>
        public string DisplayName {
            get {
                return Entity.FullText;
            }
        }

        /// <summary>
        /// Objects equality operator
        /// </summary>
        public override bool Equals(object obj) {
            // Two wrappers are equal when their entities share a Uuid, even if they are different
            // DomainObject instances.
            return ((obj is AccountEntity) && (((AccountEntity)obj).Id == this.Id));
        }
        /// <summary>
        /// Returns object HashCode
        /// </summary>
        public override int GetHashCode() {
            // The hash is taken from the same Id that Equals uses, so equal accounts hash alike;
            // Entity must not be null here.
            return Id.GetHashCode();
        }

        /// <summary>
        /// Represents a underlying WebBusinessObject instance.
        /// </summary>
        public DomainObject Wrapped {
            get {
                return Entity;
            }
        }

        #region field access

        /// <summary>
        /// Access to any field regardless whether it's mapped to an attribute.
        /// </summary>
        public object this[string fieldName] {
            // Reads and writes go straight to the entity by raw field name, with no typed property
            // in between.
            get {
                return Entity[fieldName];
            }
            set {
                Entity[fieldName] = value;
            }
        }
        #endregion

    }
}
