/*
 * Dual COM interface for named items with flags, a parent, late-bound invocation and indexed item
 * access; its Guid is the IID the runtime queries for.
 */
using System;
using System.Security;
using System.Windows.Forms;
namespace Zalvifen {
    [SuppressUnmanagedCodeSecurity()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B")]
    public interface IComDispatch {
        string GetName();
        void SetFlags(int flags) ;
        int GetFlags();
        /// <summary>
        /// Interface marshaling hands back the raw COM pointer, wrapped by the runtime in a
        /// callable wrapper.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetParent();
        /// <summary>
        /// The return is marshaled as an IDispatch pointer; both object arguments go out as
        /// VARIANTs.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object Invoke(object name, object arguments) ;
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetItem(object index) ;
    }
}
