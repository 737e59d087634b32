/*
 * Represents a signed-in user as both identity and principal for the .NET security interfaces. It
 * carries the user's object key, login and display names, an active flag and an optional password
 * codec. The constructor taking passwords builds a PasswordEncryptor from them, while the
 * three-argument one leaves the codec null. Most remaining properties are aliases returning these
 * same fields.
 */
using System;
using System.Web.UI;

using System.Security.Principal;

namespace Zalvifen {
	public class UserPrincipal : IIdentity, IPrincipal {
		
		public bool Active;
		public EntityKey UserObject;
		public string UserName;
		public string FullName;
		public IBinaryCodec Passwords;

		// Constructors -----------------------------------------------------
		public UserPrincipal (EntityKey userObject, string userName, string fullName) {
			UserObject = userObject;
			UserName = userName;
			FullName = fullName;
			Active = true;
			Passwords = null;
		}
		public UserPrincipal (EntityKey userObject, string userName, string fullName, params string[] passwords) : this (userObject, userName, fullName) {
			Passwords = new PasswordEncryptor (passwords);
		}
		
		// Info level -------------------------------------------------------
		string IIdentity.AuthenticationType { get {
			throw new Exception("The method or operation is not implemented.");
		} }
		public bool IsActive { get { return Active; } }
		string IIdentity.Name { get { return UserName; } }
		IIdentity IPrincipal.Identity { get { return this; } }
		/// <summary>
		/// Every role check through IPrincipal returns false.
		/// </summary>
		bool IPrincipal.IsInRole (string role) {
			return false;
		}

		// Conveniences -----------------------------------------------------
		public Guid UserId { get { return UserObject.Id; } }
		public EntityKey User { get { return UserObject; } }
		public EntityKey CurrentUser { get { return User; } }
		/// <summary>
		/// Clearing Active makes the identity report itself unauthenticated.
		/// </summary>
		bool IIdentity.IsAuthenticated { get { return Active; } }
		
		public string LoginName { get { return UserName; } }
		public string DisplayName { get { return FullName; } }
		/// <summary>
		/// This property and its three aliases return null when the object came from the
		/// three-argument constructor.
		/// </summary>
		public IBinaryCodec PasswordStore { get { return Passwords; } }
		public IBinaryCodec Crypto { get { return PasswordStore; } }
		public IBinaryCodec Encryption { get { return PasswordStore; } }
		public IBinaryCodec Protector { get { return PasswordStore; } }

		
		public override string ToString () {
			return FullName;
		}
	}
}
