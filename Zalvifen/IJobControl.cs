using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
	/// <summary>
	/// The history object of a browser window (IAutomationObject.GetWindow). Nothing calls into
	/// it, so it declares no members.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("FECEAAA2-8405-11CF-8BA1-00AA00476DA6")]
	public interface IJobControl {
	}
}
