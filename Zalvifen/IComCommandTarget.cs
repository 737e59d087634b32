/*
 * Imports a dispatch-only COM interface. Every method except TryCommand receives an IHostObject;
 * TryCommand takes a command string, an argument string and integer flags and returns a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Zalvifen {
    [ComImport]
    [Guid("3050f625-98b5-11cf-bb82-00aa00bdce0b")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComCommandTarget {
        [DispId(1003)]
        void OnOpen(IHostObject host);
        [DispId(1008)]
        void OnSave(IHostObject host);
        [DispId(-2147418102)]
        bool CanClose(IHostObject host);
        [DispId(-2147418111)]
        void OnActivate(IHostObject host);
        [DispId(-2147418112)]
        void OnDeactivate(IHostObject host);
        [DispId(1002)]
        bool TryCommand(String command, String argument, Int32 flags);
        [DispId(1016)]
        void OnResize(IHostObject host);
        [DispId(1014)]
        void OnFocus(IHostObject host);
        [DispId(1017)]
        void OnBlur(IHostObject host);
        [DispId(1024)]
        void OnPrint(IHostObject host);
        [DispId(1025)]
        void OnRefresh(IHostObject host);
    }
}
