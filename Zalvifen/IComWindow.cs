/*
 * Dual COM interface over a window-like object, with many VARIANT get/set pairs, item lookup,
 * geometry and scroll values, event handler attachment, sheet insertion and replacement, and a
 * command call that returns a code plus an out value. Each member maps to the next vtable slot in
 * declaration order, so the long run of similar setters and getters must stay exactly as declared.
 * Strings travel as BSTRs and objects as VARIANTs.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Zalvifen {
    /// <summary>
    /// Dual means the object can be reached through its vtable or late through IDispatch.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("3050f434-98b5-11cf-bb82-00aa00bdce0b")]
    [SuppressUnmanagedCodeSecurity()]
    [ComVisible(true)]
    public interface IComWindow {
        string GetName();
        void SetActive(bool p);
        void Activate();
        void SetOwner(object p);
        object GetOwner();
        string GetTextAt(int x, int y);
        void SetContent(object p);
        void SetValueA(object p);
        object GetValueA();
        void SetValueB(object p);
        object GetValueB();
        void SetValueC(object p);
        object GetValueC();
        void SetValueD(object p);
        object GetValueD();
        void SetValueE(object p);
        object GetValueE();
        void SetValueF(object p);
        object GetValueF();
        void SetValueG(object p);
        object GetValueG();
        void SetValueH(object p);
        object GetValueH();
        void SetValueI(object p);
        object GetValueI();
        void SetValueJ(object p);
        object GetValueJ();
        void SetValueK(object p);
        object FindA(object key);
        void SetValueL(object p);
        object FindB(object key);
        void SetValueM(object p);
        object FindC(object key);
        object GetValueN();
        void SetValueN(object p);
        object FindD(object key);
        object GetValueO();
        object GetValueP();
        void Configure(string first, string second, string third);
        object GetByName(string name);
        bool Contains(string name);
        void SetIndex(int index);
        /// <summary>
        /// A 16-bit result, so the native side must return a short.
        /// </summary>
        short GetCode();
        void Clear();
        void SetText(string p);
        string GetText();
        void SetValueQ(object p);
        object GetValueQ();
        void SetValueR(object p);
        object GetValueR();
        void SetValueS(object p);
        object GetValueS();
        void Refresh();
        void AddItem(object item);
        void RemoveItem(object item);
        int GetLeft();
        int GetTop();
        int GetWidth();
        int GetHeight();
        /// <summary>
        /// The handler is passed one way as an IDispatch pointer, so any object exposing IDispatch
        /// can be attached under an event name.
        /// </summary>
        bool AttachHandler(string eventName, [In] [MarshalAs(UnmanagedType.IDispatch)] object handler);
        void DetachHandler(string eventName, [In] [MarshalAs(UnmanagedType.IDispatch)] object handler);
        object GetValueT();
        void SetValueT(object p);
        object GetValueU();
        void SetValueU(object p);
        object GetValueV();
        void SetValueV(object p);
        object GetValueW();
        void SetValueW(object p);
        object GetValueX();
        void SetTitle(string p);
        string GetTitle();
        object GetValueY();
        int GetCount();
        int GetCapacity();
        void SetScrollX(int p);
        int GetScrollX();
        void SetScrollY(int p);
        int GetScrollY();
        void Close();
        void Post(object message);
        void SetValueZ(object p);
        object GetValueZ();
        [return: MarshalAs(UnmanagedType.Interface)]
        IComSheet InsertSheet(string name, [In] [MarshalAs(UnmanagedType.Interface)] IComSheet sheet);
        [return: MarshalAs(UnmanagedType.Interface)]
        IComSheet ReplaceSheet([In] [MarshalAs(UnmanagedType.Interface)] IComSheet sheet, string name);
        string Translate(string text);
        string Combine(string first, string second);
        bool IsReady();
        /// <summary>
        /// The ref parameter marshals as an in/out VARIANT, so the callee can replace the value the
        /// caller passed.
        /// </summary>
        int Execute(string command, ref object result);
        bool Supports(int feature);
        object GetSource();
        object GetTarget();
        void SetStatus(string p);
        string GetStatus();
        void SetData(object p);
        object GetData();
        int GetVersion();
        [return: MarshalAs(UnmanagedType.Interface)]
        IComDispatch GetDispatch(string name);
    }
}
