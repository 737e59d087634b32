/*
 * Exposes a dual COM interface for named entries and many single-value accessors. SetEntry,
 * GetEntry and HasEntry each take a name and integer flags, while RemoveEntry takes only the name.
 * Most other members are get and set pairs for strings, flags and 32-bit integers such as width,
 * height, left, top, depth and order.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    /// <summary>
    /// Member order is the vtable order that COM clients see, so new members belong after
    /// GetConfig.
    /// </summary>
    [ComVisible(true)]
    [Guid("3050f48B-98b5-11cf-bb82-00aa00bdce0b")]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConfigStore {
        void SetEntry(String name, object value, Int32 flags);
        object GetEntry(String name, Int32 flags);
        bool HasEntry(String name, Int32 flags);
        void RemoveEntry(String name);
        String GetName();
        /// <summary>
        /// The Read methods pass a VARIANT by reference with no In attribute, so it is marshaled
        /// both in and out.
        /// </summary>
        void ReadValue(ref object value);
        object GetValue();
        void WriteValue(ref object value);
        object GetOwner();
        void SetOwner(String owner);
        String GetTitle();
        void ReadTitle(ref object value);
        object GetMode();
        void SetFlagA(bool value);
        bool GetFlagA();
        void SetLabel(String label);
        String GetLabel();
        void ReadLabel(ref object value);
        object GetHint();
        void SetFlagB(bool value);
        bool GetFlagB();
        void SetFlagC(bool value);
        bool GetFlagC();
        void SetFlagD(bool value);
        bool GetFlagD();
        void ReadHint(ref object value);
        object GetData();
        void ReadData(ref object value);
        object GetExtra();
        void SetIndexA(Int32 index);
        Int32 GetIndexA();
        void SetKey(String key);
        String GetKey();
        void SetCaption(String caption);
        String GetCaption();
        void SetIndexB(Int32 index);
        Int32 GetIndexB();
        void SetIndexC(Int32 index);
        Int32 GetIndexC();
        void SetIndexD(Int32 index);
        Int32 GetIndexD();
        void SetWidth(Int32 width);
        Int32 GetWidth();
        void SetHeight(Int32 height);
        Int32 GetHeight();
        void SetLeft(Int32 left);
        Int32 GetLeft();
        void SetTop(Int32 top);
        Int32 GetTop();
        void SetDepth(Int32 depth);
        Int32 GetDepth();
        void SetOrder(Int32 order);
        Int32 GetOrder();
        void ReadOrder(ref object value);
        object GetState();
        object GetConfig();
    }
}
