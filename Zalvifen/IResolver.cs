using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
	/// <summary>
	/// The frames collection of a browser window (IAutomationObject.GetDocument). Nothing calls
	/// into it, so it declares no members; the Guid lets the interop layer hand it back.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("332C4426-26CB-11D0-B483-00C04FD90119")]
	public interface IResolver {
	}
}
