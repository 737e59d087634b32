/*
 * Declares a large dual COM interface, so the object can be driven both early-bound and
 * late-bound. Besides accessors for title, name, path, filter and lettered values, it returns
 * other interfaces for document, parent, window, selection, folder and enumerator. It can open or
 * return another IAutomationObject, and it offers search, find, replace, activation, positioning
 * and sizing calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    /// <summary>
    /// Member order defines the vtable layout of a dual interface, so new members must go after
    /// GetValueP or existing COM clients will call the wrong slots.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("332C4427-26CB-11D0-B483-00C04FD90119")]
    [SuppressUnmanagedCodeSecurity]
    public interface IAutomationObject {
        /// <summary>
        /// The index is a VARIANT passed by reference, and the result comes back as an IDispatch
        /// pointer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Evaluate([In] ref object index);
        Int32 GetCount();
        [return: MarshalAs(UnmanagedType.Interface)]
        IResolver GetDocument();
        void SetTitle([In] String title);
        String GetTitle();
        void SetName([In] String name);
        String GetName();
        /// <summary>
        /// Search and Seek share one shape: text, integer flags and a VARIANT argument passed by
        /// reference, returning a 32-bit integer.
        /// </summary>
        Int32 Search([In] String text, [In] Int32 flags, [In] ref object argument);
        void SetIndex([In] Int32 index);
        void SetPath([In] String path);
        bool Exists([In] String name);
        /// <summary>
        /// MarshalAs Struct returns the object as a VARIANT, so Lookup and Resolve can yield any
        /// automation type, not only interfaces.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object Lookup([In] String name, [In] String category);
        object GetItem();
        [return: MarshalAs(UnmanagedType.Interface)]
        IPreferenceStore GetParent();
        [return: MarshalAs(UnmanagedType.Interface)]
        IJobControl GetWindow();
        void Reset();
        void SetContext([In] object context);
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetContext();
        [return: MarshalAs(UnmanagedType.Interface)]
        IComTextInfo GetSelection();
        void SetFilter([In] String filter);
        String GetFilter();
        [return: MarshalAs(UnmanagedType.Interface)]
        IAutomationObject GetRoot();
        [return: MarshalAs(UnmanagedType.Interface)]
        IAutomationObject Open([In] String url, [In] String name, [In] String features, [In] bool replace);
        object GetValueA();
        object GetValueB();
        object GetValueC();
        void SetKeyA([In] String key);
        void SetValueA([In] object value);
        object GetValueD();
        void SetValueB([In] object value);
        object GetValueE();
        void SetValueC([In] object value);
        object GetValueF();
        void SetValueD(object value);
        object GetValueG();
        void SetValueE([In] object value);
        object GetValueH();
        void SetValueF(object value);
        object GetValueI();
        void SetValueG([In] object value);
        object GetValueJ();
        void SetValueH([In] object value);
        object GetValueK();
        void SetValueI([In] object value);
        object GetValueL();
        [return: MarshalAs(UnmanagedType.Interface)]
        IComDocument GetItemList();
        [return: MarshalAs(UnmanagedType.Interface)]
        IHostObject GetFolder();
        object GetSelectionB();
        /// <summary>
        /// Find passes both its argument and its result slot as VARIANTs by reference, and both are
        /// marked In.
        /// </summary>
        object Find([In] String name, [In] ref object argument, [In] ref object result);
        void Replace([In] String name, [In] object value, [In] String language);
        [return: MarshalAs(UnmanagedType.Interface)]
        IComCounter GetEnumeratorB();
        object GetValueM();
        void Activate();
        bool IsActive();
        void Deactivate();
        /// <summary>
        /// The coordinate calls below take x and y, and the sizing calls take width and height, all
        /// as 32-bit integers.
        /// </summary>
        void SetSize([In] Int32 width, [In] Int32 height);
        object GetValueN();
        Int32 Seek([In] String text, [In] Int32 flags, [In] ref object argument);
        void SetMode([In] Int32 mode);
        void SetHandler([In] object handler);
        object GetValueO();
        [return: MarshalAs(UnmanagedType.Struct)]
        object Resolve([In] String name, [In] String category);
        String GetPath();
        void MoveTo([In] Int32 x, [In] Int32 y);
        void ResizeTo([In] Int32 width, [In] Int32 height);
        void ScrollTo([In] Int32 x, [In] Int32 y);
        void SetPosition([In] Int32 x, [In] Int32 y);
        void SetOffset([In] Int32 x, [In] Int32 y);
        void SetBounds([In] Int32 width, [In] Int32 height);
        object GetValueP();
    }
}
