/*
 * Exposes a small dual COM interface: Invoke takes a VARIANT by reference and returns IDispatch,
 * and GetHost returns an interface pointer typed as object.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    [SuppressUnmanagedCodeSecurity]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3050f6cf-98b5-11cf-bb82-00aa00bdce0b")]
    public interface IHostObject2 {
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Invoke([In] ref object argument);
        [return: MarshalAs(UnmanagedType.Interface)]
        object GetHost();
    }
}
