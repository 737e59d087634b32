/*
 * Exposes a dual COM document object with open state, attachment, access to site and container,
 * creation by name and type, a caption, and property lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Zalvifen {
    [ComVisible(true)]
    [Guid("3050F69A-98B5-11CF-BB82-00AA00BDCE0B")]
    [SuppressUnmanagedCodeSecurity]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDocumentObject {
        void Open();
        bool IsOpen();
        void Attach(object target);
        object GetSite();
        object GetContainer();
        object Create(String name, String type);
        void SetCaption(String caption);
        String GetCaption();
        /// <summary>
        /// The name is an optional VARIANT passed by reference, so late-bound callers may omit it.
        /// </summary>
        object GetProperty([In, Optional] ref object name);
        bool HasProperty(String name);
        object GetPropertyValue(String name);
        void SetPropertyValue(object value);
        object GetFrame();
        String GetText();
    }
}
