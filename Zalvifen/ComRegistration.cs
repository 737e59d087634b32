/*
 * Exposes the COM self-registration entry points of a native library as static methods, each
 * returning that library's HRESULT.
 */
using System.Runtime.InteropServices;
	
namespace Zalvifen {
	public class ComRegistration {
		/// <summary>
		/// SetLastError lets callers read the Win32 error with Marshal.GetLastWin32Error after a
		/// call.
		/// </summary>
		[DllImport("ieX.dll"
		, EntryPoint="DllRegisterServer"
		, SetLastError=true
		, CharSet=CharSet.Unicode
			)
		]
		public static extern int DllRegisterServer();
		
		[DllImport("ieX.dll"
		, EntryPoint="DllUnregisterServer"
		, SetLastError=true
		, CharSet=CharSet.Unicode
			)
		]
		public static extern int DllUnregisterServer();
	}
}
