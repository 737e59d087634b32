/*
 * Holds one user account read from XML: its names, contact data, approval and lockout flags, and
 * four timestamps. ReadXml fills the public fields, one XML element per field, and the read-only
 * properties expose them under other names. Identity rests only on the user id given to the
 * constructor. Equals, GetHashCode and the static IsSameUser and IsDifferentUser helpers all
 * compare that id. The MetadataStore passed in is kept and exposed through Cache.
 */
#region Using References

using System;

#endregion

#region INamespaceProvider
namespace Zalvifen
{
    #region User Account

    public class MembershipUser2 : IDocumentInfo
    {

        #region 实体数据成员

        public string FullName = null;
        public string UserName = null;
        public string Description = null;
        public string DomainAccount = null;
        public string EmailAddress = null;
        public string Phone = null;
        /// <summary>
        /// Both flags stay false unless ReadXml reads a non-empty value for them.
        /// </summary>
        public bool Approved = false;
        public bool LockedOut = false;

        /// <summary>
        /// Each timestamp starts as the time the object is built; ReadXml overwrites it only when
        /// the matching element is present.
        /// </summary>
        public DateTime CreationDate = DateTime.Now;
        public DateTime LastActivityDate = DateTime.Now;
        public DateTime LastLockoutDate = DateTime.Now;
        public DateTime LastLoginDate = DateTime.Now;

        /// <summary>
        /// Set only by the constructor; every equality check and the hash code depend on it.
        /// </summary>
        public Guid userId = System.Guid.Empty;
        public MetadataStore cache = null;
        #endregion

        #region constructor and destructor
        /// <summary>
        /// Only the id and cache are set here; every descriptive field keeps its default until
        /// ReadXml runs.
        /// </summary>
        [Marker]
        internal MembershipUser2(Guid id, MetadataStore cache)
        {
            userId = id;
            this.cache = cache;
        }


        #endregion

        #region 公开属性

        public string DisplayName
        {
            get
            {
                return FullName;
            }
        }

        public string Login
        {
            get
            {
                return UserName;
            }
        }

        public string Email
        {
            get
            {
                return EmailAddress;
            }
        }

        public bool IsApproved
        {
            get
            {
                return Approved;
            }
        }

        public bool IsLockedOut
        {
            get
            {
                return LockedOut;
            }
        }

        public DateTime Created
        {
            get
            {
                return CreationDate;
            }
        }

        public DateTime LastActivity
        {
            get
            {
                return LastActivityDate;
            }
        }

        public DateTime LastLockout
        {
            get
            {
                return LastLockoutDate;
            }
        }

        public DateTime LastLogin
        {
            get
            {
                return LastLoginDate;
            }
        }

        public Guid UserId
        {
            get
            {
                return userId;
            }
        }
        #endregion

        #region 实体操作

        public MetadataStore Cache
        {
            get
            {
                return cache;
            }
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            // Sibling elements at the starting depth are read until EOF or until the reader climbs
            // above that depth.
            int depth = reader.Depth;
            string text;

            while (!reader.EOF && reader.Depth >= depth)
            {
                // Non-element nodes are skipped so that only elements reach the switch.
                if (reader.NodeType != System.Xml.XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }

                switch (reader.LocalName)
                {
                    case "fullname":
                        text = reader.ReadElementString();
                        // Empty text becomes null instead of being parsed.
                        FullName = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "username":
                        text = reader.ReadElementString();
                        UserName = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "description":
                        text = reader.ReadElementString();
                        // The description is parsed as "memo" text, unlike the other string
                        // fields, which use "string".
                        Description = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("memo", text);
                        break;
                    case "domainaccount":
                        text = reader.ReadElementString();
                        DomainAccount = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "email":
                        text = reader.ReadElementString();
                        EmailAddress = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "phone":
                        text = reader.ReadElementString();
                        Phone = string.IsNullOrEmpty(text) ? null : (string)DataTypeUtil.ParseValue("string", text);
                        break;
                    case "isapproved":
                        text = reader.ReadElementString();
                        // An empty value gives false. Otherwise the result of ParseValue is cast
                        // to bool, which throws unless a boolean comes back.
                        Approved = string.IsNullOrEmpty(text) ? false : (bool)DataTypeUtil.ParseValue("boolean", text);
                        break;
                    case "islockedout":
                        text = reader.ReadElementString();
                        LockedOut = string.IsNullOrEmpty(text) ? false : (bool)DataTypeUtil.ParseValue("boolean", text);
                        break;
                    case "creationdate":
                        text = reader.ReadElementString();
                        // An empty element sets the time of reading, not the construction-time
                        // default. For example, an empty creationdate element sets CreationDate to
                        // DateTime.Now at that moment.
                        CreationDate = string.IsNullOrEmpty(text) ? DateTime.Now : (DateTime)DataTypeUtil.ParseValue("datetime", text);
                        break;
                    case "lastactivitydate":
                        text = reader.ReadElementString();
                        LastActivityDate = string.IsNullOrEmpty(text) ? DateTime.Now : (DateTime)DataTypeUtil.ParseValue("datetime", text);
                        break;
                    case "lastlockoutdate":
                        text = reader.ReadElementString();
                        LastLockoutDate = string.IsNullOrEmpty(text) ? DateTime.Now : (DateTime)DataTypeUtil.ParseValue("datetime", text);
                        break;
                    case "lastlogindate":
                        text = reader.ReadElementString();
                        LastLoginDate = string.IsNullOrEmpty(text) ? DateTime.Now : (DateTime)DataTypeUtil.ParseValue("datetime", text);
                        break;
                    default:
                        // An unknown element is skipped together with all its children.
                        reader.Skip();
                        break;
                }
            }
        }
        #endregion

        #region 相等比较_static

        /// <summary>
        /// Two nulls count as the same user, a single null does not, and otherwise UserId decides.
        /// </summary>
        public static bool IsSameUser(MembershipUser2 av, MembershipUser2 bv)
        {
            if (object.ReferenceEquals(av, bv)) return true;
            if (object.ReferenceEquals(av, null) || object.ReferenceEquals(bv, null)) return false;
            return av.UserId == bv.UserId;
        }
        /// <summary>
        /// This is the exact negation of IsSameUser for every pair of inputs.
        /// </summary>
        public static bool IsDifferentUser(MembershipUser2 av, MembershipUser2 bv)
        {
            if (object.ReferenceEquals(av, bv)) return false;
            if (object.ReferenceEquals(av, null) || object.ReferenceEquals(bv, null)) return true;
            return av.UserId != bv.UserId;
        }
        #endregion

        #region 相关覆盖_override
        /// <summary>
        /// Returns null when no full name has been read.
        /// </summary>
        public override string ToString()
        {
            return FullName;
        }
        /// <summary>
        /// Equality depends only on UserId, to match GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is MembershipUser2) && ((MembershipUser2)obj).UserId == UserId;
        }
        public override int GetHashCode()
        {
            return UserId.GetHashCode();
        }
        #endregion

    }

    #endregion
}
#endregion
