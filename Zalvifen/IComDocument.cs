/*
 * Dual COM interface over a document object, with getters, setters and lookups returning strings,
 * VARIANTs or further COM interfaces such as IComDispatch and IComSheet. Because it is dual,
 * callers can bind through the vtable or late through IDispatch. The runtime maps each member to a
 * vtable slot in declaration order, so adding, removing or reordering members misdirects every
 * later call. Most Get/Set names come in pairs, but each still occupies its own slot.
 */
using System;
using System.Security;
using System.Windows.Forms;
namespace Zalvifen {
    /// <summary>
    /// Calls through this interface skip the runtime's stack walk for the unmanaged-code
    /// permission.
    /// </summary>
    [SuppressUnmanagedCodeSecurity()]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    public interface IComDocument {
        /// <summary>
        /// Marshaled back as an IDispatch pointer, so the caller sees only a late-bound object.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetApplication();
        /// <summary>
        /// Interface-typed returns arrive as COM pointers that the runtime wraps so they can be
        /// used as IComDispatch or IComSheet.
        /// </summary>
        IComDispatch GetSheets();
        IComSheet GetActiveSheet();
        IComSheet GetSelection();
        IComDispatch GetHeader();
        IComDispatch GetFooter();
        IComDispatch GetTables();
        IComDispatch GetShapes();
        IComDispatch GetStyles();
        void SetName(string name);
        string GetPath();
        IComDispatch GetBookmarks();
        void SetAuthor(string author);
        string GetAuthor();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetBody();
        string GetStatus();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetParent() ;
        IComDispatch GetComments();
        IComDispatch GetRevisions();
        /// <summary>
        /// Parameters and returns typed object travel as VARIANTs by default, so only
        /// VARIANT-compatible values can pass.
        /// </summary>
        void SetContent(object content) ;
        object GetVariables();
        void SetVariables(object variables) ;
        object GetFields();
        void SetFields(object fields) ;
        object GetLinks();
        void SetLinks(object links) ;
        object GetNames();
        void SetNames(object names) ;
        object GetFilters();
        string GetSubject();
        /// <summary>
        /// The explicit Interface marshaling makes the returned pointer usable as IPreferenceStore
        /// through a runtime wrapper.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IPreferenceStore GetSettings();
        string GetTemplate();
        void SetTemplate(string template) ;
        string GetLocation();
        void SetLocation(string location) ;
        string GetVersion();
        void SetVersion(string version) ;
        string GetKind();
        void SetVisible(bool visible) ;
        /// <summary>
        /// COM interface booleans marshal by default as VARIANT_BOOL, and strings marshal as BSTRs.
        /// </summary>
        bool IsVisible();
        void SetTitle(string title) ;
        string GetTitle();
        void SetComment(string comment) ;
        string GetComment();
        string GetCategory();
        string GetLanguage();
        string GetFormat();
        string GetOwner();
        string GetPath2();
        string GetTag();
        string GetGroup();
        string GetRole();
        /// <summary>
        /// The array goes out as a SAFEARRAY; [In] marshals it toward the callee only, so changes
        /// made to it are not copied back.
        /// </summary>
        int CountItems([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_EMPTY)] object[] items);
        int CountValues([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_EMPTY)] object[] values);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object Query(string command, object first, object second, object third) ;
        void Refresh();
        void Reset();
        bool HasName(string name);
        bool HasPath(string path);
        bool HasTitle(string title);
        bool HasKey(string key);
        string GetKeyValue(string key);
        object GetNamedValue(string name);
        /// <summary>
        /// The parameter order name, overwrite, value must match the native signature, because COM
        /// binds by position, not by name.
        /// </summary>
        bool SetNamedValue(string name, bool overwrite, object value);
        bool RemoveNamed(string name);
        IComSheet GetRange(string range);
        void SetRange(object range);
        object GetRangeValue();
        void SetRangeValue(object value);
        object GetCell();
        void SetCell(object cell);
        object GetCellValue();
        void SetCellValue(object value);
        object GetRow();
        void SetRow(object row);
        object GetColumn();
        void SetColumn(object column);
        object GetData();
        void SetData(object data);
        object GetItems();
        void SetItems(object items);
        object GetValues();
        void SetValues(object values);
        object GetResult();
        void SetResult(object result);
        object GetError();
        void SetError(object error);
        object GetState();
        void SetState(object state);
        object GetMode();
        void SetMode(object mode);
        object GetOptions();
        void SetOptions(object options);
        object GetFilter();
        void SetFilter(object filter);
        object GetSort();
        void SetSort(object sort);
        object GetGroupBy();
        void SetGroupBy(object groupBy);
        object GetPivot();
        /// <summary>
        /// Row and column are 32-bit ints on both sides of the call.
        /// </summary>
        IComSheet GetCellAt(int row, int column);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IAutomationObject GetWorkbook();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetWindow();
        void SetWindow(object window);
        object GetPane();
        void SetPane(object pane);
        object GetView();
        string GetZoom();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetNamedItem(string name, int index) ;
    }
}
