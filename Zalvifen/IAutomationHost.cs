/*
 * Exposes a host to COM as a dual interface, so clients can call it through its vtable or
 * late-bound through IDispatch. It covers showing and visibility, setting lookup, lookup of
 * documents and children by name, binding handlers by name, and getter and setter pairs for a
 * title, a label, a flag, an enabled state and lettered arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    /// <summary>
    /// For a dual, COM-visible interface, member order fixes the vtable slots that clients compile
    /// against, so inserting, removing or reordering members shifts every later slot.
    /// </summary>
    [ComVisible(true)]
    [Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B")]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IAutomationHost {
        void Show();
        void SetVisible([In] bool visible);
        object GetSetting([In] String name);
        [return: MarshalAs(UnmanagedType.Interface)]
        IComSheet GetDocument();
        String GetName();
        /// <summary>
        /// Handlers are marshaled as IDispatch pointers, so any object passed must be exposable
        /// through IDispatch; TryBind returns a bool and Bind returns nothing.
        /// </summary>
        bool TryBind([In] String name, [In, MarshalAs(UnmanagedType.IDispatch)] object handler);
        void Bind([In] String name, [In, MarshalAs(UnmanagedType.IDispatch)] object handler);
        void SetArgA([In] object value);
        object GetArgA();
        void SetArgB([In] object value);

        object GetArgB();
        void SetArgC([In] object value);

        object GetArgC();
        void SetArgD([In] object value);

        object GetArgD();
        void SetArgE([In] object value);

        object GetArgE();
        void SetArgF([In] object value);

        object GetArgF();
        void SetArgG([In] object value);

        object GetArgG();
        void SetTitle([In] String title);

        String GetTitle();
        void SetArgH([In] object value);

        object GetArgH();
        void SetArgI([In] object value);

        object GetArgI();
        /// <summary>
        /// ArgJ and ArgK have getters only in this interface.
        /// </summary>
        object GetArgJ();

        object GetArgK();
        void SetFlag([In] bool value);

        bool GetFlag();
        void SetLabel([In] String label);

        String GetLabel();
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetWindow();

        void SetEnabled([In] bool enabled);

        bool IsEnabled();
        void SetArgL([In] object value);

        object GetArgL();
        [return: MarshalAs(UnmanagedType.Interface)]
        IComDispatch GetChild([In] String name);

        [return: MarshalAs(UnmanagedType.Interface)]
        IComSheet GetDocumentByName([In] String name);

        [return: MarshalAs(UnmanagedType.Interface)]
        IComDispatch GetChildByName([In] String name);
    }
}
