/*
 * Dual COM interface of integer getters and setters plus an enabled flag, callable through its
 * vtable or through IDispatch.
 */
using System;
using System.Security;
using System.Windows.Forms;
namespace Zalvifen {
    [SuppressUnmanagedCodeSecurity()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("3050f35c-98b5-11cf-bb82-00aa00bdce0b")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IComCounter {
        /// <summary>
        /// COM slots follow declaration order, so members must not be reordered or inserted.
        /// </summary>
        int GetValue();
        void SetValue(int value);
        int GetMin();
        int GetMax();
        int GetStep();
        void SetStep(int step);
        int GetCount();
        int GetCapacity();
        int GetOffset();
        bool IsEnabled();
    }
}
