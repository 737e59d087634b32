/*
 * Exposes a dual COM host with counts, named value setting, Query and Execute calls, and accessors
 * for source, target and parent.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    [SuppressUnmanagedCodeSecurity]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3050f4ae-98b5-11cf-bb82-00aa00bdce0b")]
    public interface IDocumentHost {
        int GetCount();
        int GetSize();
        /// <summary>
        /// Values travel as IDispatch pointers; TrySetValue returns a bool and SetValue returns
        /// nothing.
        /// </summary>
        bool TrySetValue(string name, [In, MarshalAs(UnmanagedType.IDispatch)] object value);
        void SetValue(string name, [In, MarshalAs(UnmanagedType.IDispatch)] object value);
        /// <summary>
        /// Query and Execute share one shape: input and output VARIANTs by reference around integer
        /// flags, returning an int.
        /// </summary>
        int Query([In] ref object input, int flags, [In] ref object output);
        int Execute([In] ref object input, int flags, [In] ref object output);
        void Clear();
        void Attach(object target);
        object GetSource();
        void SetSource(object source);
        object GetTarget();
        object GetParent();
        object Invoke(string name, object argument, object result);
    }
}
