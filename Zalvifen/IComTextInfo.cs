/*
 * Dual COM interface of read-only document properties: text fields as BSTRs, state flags as
 * VARIANT_BOOLs, dates and owner as VARIANTs, and a page count.
 */
using System;
using System.Security;
using System.Windows.Forms;
namespace Zalvifen {
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("FECEAAA5-8405-11CF-8BA1-00AA00476DA6")]
    [System.Runtime.InteropServices.ComVisible(true)]
    [SuppressUnmanagedCodeSecurity()]
    public interface IComTextInfo {
        /// <summary>
        /// Declaration order fixes the vtable slots, so members stay in this sequence; strings
        /// arrive as BSTRs converted to managed strings.
        /// </summary>
        string GetTitle() ;
        string GetAuthor() ;
        string GetSubject();
        string GetKeywords();
        bool IsSaved();
        bool IsModified();
        object GetCreated();
        object GetModified();
        bool IsHidden();
        object GetOwner();
        string GetPath();
        string GetFormat();
        string GetVersion();
        string GetComment();
        string GetCategory();
        string GetLanguage();
        int GetPageCount() ;
        bool IsLocked();
        object GetTag() ;
    }
}
