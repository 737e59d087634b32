/*
 * Manages user accounts of the "form" model: lookup by name, id or e-mail, creation, paging, and
 * password checks and changes. Each lookup opens a fresh ModelWorkspace over Model with Provider,
 * returns a record only when exactly one user matches, and turns exceptions into null. A stored
 * password is a tab-joined list of fields, encrypted with a StreamCipher keyed by the password
 * itself; the last field must equal that password. TryRename, TryMove and CheckPassword all verify
 * through DecodePasswordParts. A successful TryRename stores a UserPrincipal, which CurrentUser
 * and the IShellContext members then expose.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;

namespace Zalvifen
{
	public class AccountService : IShellContext
	{
		/// <summary>
		/// Null until a TryRename succeeds, which fills it with the decoded password fields; a
		/// failed attempt leaves it as it was.
		/// </summary>
		public UserPrincipal UserInfo;
        public IPathResolver Provider ;

        /// <summary>
        /// Uses the path resolver held by GlobalState.Provider.
        /// </summary>
        public AccountService() : this(GlobalState.Provider) { }

        public AccountService(IPathResolver serviceProvider)
        {
            Provider = serviceProvider;
        }

        virtual public UserPrincipal CurrentUser
        {
			get 
			{ 
				return UserInfo;
			}
		}

		/// <summary>
		/// The shell-context view maps ActiveFolder to CurrentUser and FolderCount to UserCount.
		/// </summary>
		UserPrincipal IShellContext.ActiveFolder { get { return CurrentUser; } }
		int IShellContext.FolderCount { get { return UserCount; } }


		/// <summary>
		/// Looked up in MetadataStore.ModelIndex on every access, not cached.
		/// </summary>
		virtual public EntityModel Model
        {
			get 
			{ 
				return MetadataStore.ModelIndex["form"];
			}
		}

        virtual public Entity UserEntity
        {
			get 
			{ 
				return Model.Entities["user"];
			}
		}

		virtual public IDocumentInfo FindUserById( Guid id )
		{
			return null;
		}

        //可以连接的用户数
        public Zalvifen.Pim.PimSettings Options { get { return Zalvifen.Pim.PimSettings.Default; } }

        public int UserCount
        {
            get
            {
                // The plan carries no conditions, so the scalar query covers the whole user entity
                // and runs through the handler that Provider resolves for Model.
                QueryPlan dr = new QueryPlan(UserEntity);
                IExtendedHandler handler = Provider.ResolvePath(Model);
                return handler.ExecuteScalar(dr);
             }
        }

        //验证用户名跟密码
        virtual public bool TryRename(string username, string password)
        {
            // Succeeds only when exactly one user has the name and the password decrypts that
            // user's stored fields; any exception is logged with its chain and reported as false.
            try
            {
                DomainObject eUser = FindAccount(username);
                if (null == eUser)
                    return false;

                string[] parts = DecodePasswordParts(eUser, password);
                if (null == parts)
                    return false;

                // UserInfo gets the record's id, username and fullname and all decoded fields,
                // with the password as the last field.
                UserInfo = new UserPrincipal( DomainObject.GetId(eUser), eUser["username"] as string, eUser["fullname"] as string, parts);
                return true;
            }
            catch (Exception e)
            {
                Log.LogExceptionChain(e);
                return false;
            }
        }

        // 设置密码
        public bool TryMove( string username, string oldPassword, string newPassword )
        {
            try
            {
                DomainObject eUser = FindAccount(username);
                if (null == eUser)
                    return false;

                string[] parts = DecodePasswordParts(eUser, oldPassword);
                if (null == parts)
                    return false;

                // Example: stored fields ["a"] with old password "a" and new password "b" give
                // plaintext "a\tb", encrypted under "b"; a later check with "b" returns ["a","b"],
                // so earlier fields are kept and the new password ends the list.
                string password = String.Join("\t", parts);
                password += "\t";
                password += newPassword;

                StreamCipher cipher = new StreamCipher( newPassword);
                eUser.SetNamedValue("password", cipher.Encrypt(ValueCodec.StringToBytes(password)));
                // Closes the session that owns the user record once the new value is set.
                eUser.Session.Close();
                return true;
            }
            catch
            {
                // Failures of any kind, including one from closing the session, report false.
                return false;
            }
        }

        // 创建新用户
        public DomainObject OpenFolder(string username, string password, string email)
        {
            // An existing match yields null; FindAccount also returns null for duplicate names or
            // a failed query, so those cases go on to creation.
            if (FindAccount(username) != null)
                return null;

            ModelWorkspace ws = new ModelWorkspace(Model, Provider);

            DomainObject eUser = ws.CreateNew(UserEntity);
            // A new account's plaintext is just the password, so the password is its only field
            // and also its key.
            StreamCipher cipher = new StreamCipher(password);

            eUser["username"] = username ;
            // fullname starts out equal to the username.
            eUser["fullname"] = username ;
            eUser.SetNamedValue("password", cipher.Encrypt(ValueCodec.StringToBytes(password)));
            eUser["email"] = email;
            ws.Close();
            // Returns the record re-read by its Uuid after the workspace is closed, or null if
            // that lookup does not find exactly one.
            return GetAccount(eUser.Uuid);
        }
        
        //设置 e-mail
        public void UpdateEmail(Guid userId, string email)
        {
            // The id must match exactly one user; otherwise GetAccount returns null and the
            // assignment throws.
            DomainObject eUser = GetAccount(userId);
            eUser["email"] = email;
            eUser.Session.Close();
        }

        // 根据用户名，取用户
        public DomainObject FindAccount(string username)
        {
            try
            {
                ModelWorkspace ws = new ModelWorkspace(Model, Provider);
                // Matches on username; zero or several hits, or any exception, give null.
                QueryPlan dr = new QueryPlan(UserEntity, 3);
                dr.AddValueCondition(dr.Definition.Attributes["username"], username);
                WorkingCollectionBase eUsers = ws.Compile(dr);
                if (eUsers.Count != 1)
                    return null;
                return eUsers[0];
            }
            catch
            {
                return null;
            }
        }

        // 根据用户 ID，取用户
        public DomainObject GetAccount(Guid userId)
        {
            try
            {
                ModelWorkspace ws = new ModelWorkspace(Model, Provider);
                QueryPlan dr = new QueryPlan(UserEntity, userId, 3);
                WorkingCollectionBase eUsers = ws.Compile(dr);
                if (eUsers.Count != 1)
                    return null;
                return eUsers[0];
            }
            catch
            {
                return null;
            }
        }

        // 根据 e-mail, 取用户名
        public string FindUsername(string email)
        {
            try
            {
                ModelWorkspace ws = new ModelWorkspace(Model, Provider);
                // Exactly one user with this e-mail is required; otherwise, or on any exception,
                // the result is null.
                QueryPlan dr = new QueryPlan(UserEntity, "username");
                dr.AddValueCondition(dr.Definition.Attributes["email"], email);
                WorkingCollectionBase eUsers = ws.Compile(dr);
                if (eUsers.Count != 1)
                    return null;
                DomainObject eUser = eUsers[0];
                return eUser["username"] as string;
            }
            catch
            {
                return null;
            }
        }

        // 取用户列表 (startIndex：起始序号; count:取的个数)
        public WorkingCollectionBase QueryUsers(int startIndex, int count, out int total)
        {           
            ModelWorkspace ws = new ModelWorkspace(Model, Provider);

            QueryPlan dr = new QueryPlan(UserEntity, 3);
            WorkingCollectionBase dg = ws.Compile(dr);

            // total counts all users, and the page holds items startIndex through
            // startIndex+count-1, cut off at total. Example: 25 users, startIndex 20 and count 10
            // give total 25 and a page of items 20 to 24.
            total = dg.Count;
            // All users are loaded first, then the window is copied into a fresh accessor for the
            // user entity.
            WorkingCollectionBase page = ws.CreateAccessor(UserEntity);
            for (int i = startIndex; i < total && i < startIndex + count; i++)
                page.Add(dg[i]);
            return page;
        }

        #region Password check
        //检查合法性
        public bool CheckPassword(string username, string password)
        {
            try
            {
                DomainObject eUser = FindAccount(username);
                if (null == eUser)
                    return false;
                // Same check as TryRename, but UserInfo is left untouched.
                return null != DecodePasswordParts(eUser, password);
            }
            catch
            {
                return false;
            }
        }

        //解密密码，取各部分
        public string[] DecodePasswordParts(DomainObject user, string password)
        {
            try
            {
                // Decrypting with the supplied password is the key check; a null result yields
                // null.
                byte[] encrypted = user.GetNamedValue("password") as byte[];
                StreamCipher cipher =  new StreamCipher(password);
                byte[] decrypted = cipher.Decrypt(encrypted);
                if (null == decrypted)
                    return null;
                string text =  ValueCodec.BytesToString(decrypted);
                string[] parts = text.Split('\t');
                // The last tab-separated field must equal the supplied password. Example: stored
                // "a\tb" decrypted with "b" splits into ["a","b"] and passes; any exception gives
                // null.
                if ( parts.Length == 0 || parts[parts.Length - 1] != password)
                    return null;
                else
                    return parts;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
