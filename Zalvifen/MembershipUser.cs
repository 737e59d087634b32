/*
 * Wraps a stored DomainObject and exposes the fields of a user account as typed properties, each
 * reading or writing one named field of the record. Conversions turn a record into a user
 * implicitly and a user into its EntityKey. Equality and hashing go by UserId, which is the
 * record's Uuid.
 */
using System;


namespace Zalvifen
{
    /// <summary>
    /// A user account backed by a stored record.
    /// </summary>
    public class MembershipUser : IFolderSource
    {

        /// <summary>
        /// Constructor for a new user
        /// </summary>
        public MembershipUser(ModelWorkspace ws)
        {
            Record = null;
            // Creates the backing record from the workspace model's "user" entity.
            Record = ws.CreateNew(ws.Model.Entities["user"]);
        }//end constructor



        /// <summary>
        /// Every property dereferences this record, so it must not be null when a property is used.
        /// </summary>
        public DomainObject Record = null;

        public MembershipUser(DomainObject wbo)
        {
            Record = wbo;
        }

        /// <summary>
        /// A null user passes null to DomainObject.GetId instead of failing here.
        /// </summary>
        public static implicit operator EntityKey(MembershipUser user) { return DomainObject.GetId(user == null ? null : user.Record); }

        public static explicit operator DomainObject(MembershipUser user) { return user == null ? null : user.Record; }

        /// <summary>
        /// A null record converts to a null user, not to a wrapper around null.
        /// </summary>
        public static implicit operator MembershipUser(DomainObject record) { return record == null ? null : new MembershipUser(record); }

        #region Properties

        public virtual string FullName
        {
            get
            {
                // A direct cast: a field value that is not a string throws InvalidCastException.
                return (string)Record["fullname"];
            }
            set
            {
                Record["fullname"] = value;
            }
        }

        public virtual string UserName
        {
            get
            {
                return (string)Record["username"];
            }
            set
            {
                Record["username"] = value;
            }
        }

        public virtual string Description
        {
            get
            {
                return (string)Record["description"];
            }
            set
            {
                Record["description"] = value;
            }
        }

        public virtual string DomainAccount
        {
            get
            {
                return (string)Record["domainaccount"];
            }
            set
            {
                Record["domainaccount"] = value;
            }
        }

        public virtual string Email
        {
            get
            {
                return (string)Record["email"];
            }
            set
            {
                Record["email"] = value;
            }
        }


        public virtual string Phone
        {
            get
            {
                return (string)Record["phone"];
            }
            set
            {
                Record["phone"] = value;
            }
        }

        public virtual bool IsApproved
        {
            get
            {
                // Unboxing to bool throws if the field holds null or a value of another type. The
                // same holds for the other bool properties.
                return (bool)Record["isapproved"];
            }
            set
            {
                Record["isapproved"] = value;
            }
        }

        public virtual bool IsLockedOut
        {
            get
            {
                return (bool)Record["islockedout"];
            }
            set
            {
                Record["islockedout"] = value;
            }
        }

        public virtual System.DateTime CreationDate
        {
            get
            {
                // Unboxing to DateTime throws if the field holds null, so date fields that were
                // never set cannot be read this way.
                return (System.DateTime)Record["creationdate"];
            }
            set
            {
                Record["creationdate"] = value;
            }
        }

        public virtual System.DateTime LastActivityDate
        {
            get
            {
                return (System.DateTime)Record["lastactivitydate"];
            }
            set
            {
                Record["lastactivitydate"] = value;
            }
        }


        public virtual System.DateTime LastLockoutDate
        {
            get
            {
                return (System.DateTime)Record["lastlockoutdate"];
            }
            set
            {
                Record["lastlockoutdate"] = value;
            }
        }


        public virtual System.DateTime LastLoginDate
        {
            get
            {
                return (System.DateTime)Record["lastlogindate"];
            }
            set
            {
                Record["lastlogindate"] = value;
            }
        }




        public System.Guid UserId
        {
            get
            {
                // Equals and GetHashCode use this value, so two users compare as the same user
                // when their records have the same Uuid.
                return Record.Uuid;
            }
        }//end property

        public string ProviderName
        {
            get
            {
                // Taken from the record's DebugText, not from a stored field.
                return Record.DebugText;
            }
        }//end property

        public string ProviderAlias
        {
            get
            {
                // Taken from the record's FullText, not from a stored field.
                return Record.FullText;
            }
        }//end property


        #endregion


        #region Common: GetHashCode, Equals

        /// <summary>
        /// Two wrappers around different DomainObject instances are equal when their Uuids match.
        /// </summary>
        public override bool Equals(object obj) { return (obj is MembershipUser) && ((MembershipUser)obj).UserId == UserId; }

        public override int GetHashCode() { return UserId.GetHashCode(); }

        #endregion

        #region C#-Only

        public DomainObject RawRecord
        {
            get
            {
                return Record;
            }
        }//end property


        /// <summary>
        /// Gives untyped access to any field by key, without the casts done by the typed
        /// properties.
        /// </summary>
        public virtual object this[string key]
        {
            get { return Record[key]; }
            set { Record[key] = value; }
        }
        #endregion
    }
}
