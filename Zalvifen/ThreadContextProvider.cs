/*
 * Supplies the current user per thread: InitializeContext stores a new UserPrincipal for the key
 * in a thread-static field, and CurrentUser returns what the calling thread last stored, or null
 * if that thread never called InitializeContext.
 */
using System;

namespace Zalvifen
{
	public class ThreadContextProvider :  AccountService
	{
		#region " wThread Object Pool "
		//..............................................................
		[ThreadStatic]
		private static UserPrincipal threadContext;
		/// <summary>
		/// Keeps the principal this instance last created, even when read from another thread.
		/// </summary>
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
				return threadContext;
			}
		}


		public void InitializeContext(EntityKey key)		{
			threadContext = new UserPrincipal(key, string.Empty, string.Empty);
			Context = threadContext;
		}
	}//cls ThreadContextProvider
}//nmsp Zalvifen
