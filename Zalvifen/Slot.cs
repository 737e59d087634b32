/*
 * Sequential layout keeps Index before Handle when marshaled to native code.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;
namespace Zalvifen {
    [StructLayout(LayoutKind.Sequential)]
    public struct Slot {
        public int Index;
        public IntPtr Handle;
    }
}
