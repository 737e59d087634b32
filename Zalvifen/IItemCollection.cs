using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
	/// <summary>
	/// A form element of an HTML document. Only its elements are read, by enumerating it; the
	/// runtime enumerates a COM object through its IDispatch new-enum member.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[Guid("3050F1F7-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IItemCollection : System.Collections.IEnumerable {
	}
}
