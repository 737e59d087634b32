using System;

namespace Zalvifen
{
	/// <summary>
	/// Provides the current user from a per-thread context.
	/// </summary>
	public class ThreadContextProvider :  AccountService
	{
		#region " wThread Object Pool "
		//..............................................................
		[ThreadStatic]
		public UserPrincipal Context = null;
		//..............................................................
		#endregion		
		//..............................................................
		#region " Ctor and Dctor "
		//--------------------------------------------------------------
		public ThreadContextProvider(): base() { 
		}
		//..............................................................
		#endregion

		public override UserPrincipal CurrentUser {
			get {
				// Null until InitializeContext is called.
				return Context;
			}
		}


		/// <summary>
		/// The principal carries only the key; both string parts are empty.
		/// </summary>
		public void InitializeContext(EntityKey key)		{
			Context = new UserPrincipal(key, string.Empty, string.Empty);
		}
	}//cls ThreadContextProvider
}//nmsp Zalvifen
