/*
 * Dual COM interface over a sheet, with cell formulas, ranges, names, navigation to neighbouring
 * sheets, dimensions and many object-valued properties. Member order fixes the vtable slots, so
 * the declaration sequence is part of the contract with the native object. Sheet-typed returns let
 * callers chain from one sheet to the next or back to its workbook as IComDocument. Object-typed
 * members pass VARIANTs, and strings pass as BSTRs.
 */
using System;
using System.Windows.Forms;
using System.Security;
namespace Zalvifen {
    /// <summary>
    /// Skips the unmanaged-code permission stack walk on every call made through this interface.
    /// </summary>
    [SuppressUnmanagedCodeSecurity()]
    [System.Runtime.InteropServices.Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IComSheet {
        /// <summary>
        /// The cell address is a string, the formula a VARIANT and flags a 32-bit int, passed in
        /// that order.
        /// </summary>
        void SetCellFormula(string cell, object formula, int flags);
        object GetCellFormula(string cell, int flags);
        bool HasCellFormula(string cell, int flags);
        void ClearRange(string range);
        string GetSheetName();
        void SetSheetName(string name);
        string GetSheetPath();
        string GetSheetTitle();
        IComSheet GetNextSheet();
        /// <summary>
        /// Returns a COM pointer that the runtime wraps as IComSettings.
        /// </summary>
        IComSettings GetSheetCells();
        void SetSheetCells(object cells);
        object GetSheetRange();
        void SetSheetRange(object range);
        object GetSheetRows();
        void SetSheetRows(object rows);
        object GetSheetColumns();
        void SetSheetColumns(object columns);
        object GetSheetData();
        void SetSheetData(object data);
        object GetSheetItems();
        void SetSheetItems(object items);
        object GetSheetValues();
        void SetSheetValues(object values);
        object GetSheetResult();
        void SetSheetResult(object result);
        object GetSheetError();
        void SetSheetError(object error);
        object GetSheetState();
        void SetSheetState(object state);
        object GetSheetMode();
        void SetSheetMode(object mode);
        object GetSheetOptions();
        /// <summary>
        /// Explicit Interface marshaling returns the owning document as an IComDocument wrapper.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IComDocument GetSheetWorkbook();
        void SetSheetTitle(string title);
        string GetSheetTitleText();
        void SetSheetAuthor(string author);
        string GetSheetAuthor();
        void SetSheetFilter(object filter);
        object GetSheetFilter();
        void SetSheetSort(object sort);
        /// <summary>
        /// The other sheet is passed back to COM as its interface pointer.
        /// </summary>
        bool IsSameSheet(IComSheet other);
        int GetSheetIndex();
        object GetSheetTag();
        void SetSheetTag(string tag);
        string GetSheetLabel();
        int GetRowCount();
        int GetColumnCount();
        int GetFirstRow();
        int GetFirstColumn();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        IComSheet GetSheetCopy();
        void SetSheetLabel(string label);
        string GetSheetNote();
        void SetSheetNote(string note);
        string GetSheetColor();
        void SetSheetColor(string color);
        string GetSheetStyle();
        void SetSheetStyle(string style);
        string GetSheetLayout();
        /// <summary>
        /// Takes two BSTRs, name then value.
        /// </summary>
        void SetSheetLayout(string name, string value);
        void SetSheetRange2(string first, string last);
        IComSheet GetSheetPrevious();
        bool IsSheetVisible();
        void ClearSheet();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        object GetSheetObject();
        void SetSheetObject(object value);
        object GetSheetSelection();
        string GetSheetSummary();
        void SetSheetSelection(object selection);
        object GetSheetSource();
        void SetSheetSource(object source);
        object GetSheetTarget();
        void SetSheetTarget(object target);
        object GetSheetHeader();
        void SetSheetHeader(object header);
        object GetSheetFooter();
        void SetSheetFooter(object footer);
        object GetSheetMargins();
        void SetSheetMargins(object margins);
        object GetSheetPrint();
        void SetSheetPrint(object print);
        object GetSheetPageSetup();
        void SetSheetPageSetup(object pageSetup);
        object GetSheetProtection();
        void SetSheetProtection(object protection);
        object GetSheetViews();
        /// <summary>
        /// Both application and parent come back as IDispatch pointers for late-bound use.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetSheetApplication();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        object GetSheetParent();
    }
}
