using System;
using System.Security.Cryptography;

namespace Zalvifen
{
	/// <summary>
	/// Protects bytes with the system data protection (DPAPI), the work CryptoApi declares for
	/// crypt32. Ascending selects the machine store, which any user of the computer can read
	/// back; Descending selects the store of the current user.
	/// </summary>
	public class DpapiProtector : ICipher
	{
		public DataProtectionScope Scope;

		public DpapiProtector(SortDirection store)
		{
			Scope = store == SortDirection.Ascending ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
		}

		public byte[] Encrypt(byte[] data)
		{
			return ProtectedData.Protect(data, null, Scope);
		}

		public byte[] Decrypt(byte[] data)
		{
			return ProtectedData.Unprotect(data, null, Scope);
		}
	}
}
