/*
 * Declares the contracts, delegates and enums that other parts of the program implement and call.
 * The plain managed interfaces cover data binding, queries, database dialects, editor views and
 * XML output. Three interfaces, IHostObject, IPreferenceStore and IFormBinding, are exported to
 * COM as dual interfaces with fixed IIDs. IComWindow2 is imported from an existing COM type, so
 * managed code can drive a native object through it. No member has a body, so all behaviour lives
 * in implementers or in the COM object behind the imported interface. For every COM-facing
 * interface, the order in which members are declared fixes their vtable slots.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Resources;
using System.Drawing;
using System.Web;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Management;
using System.Security;
using System.Runtime.CompilerServices;
namespace Zalvifen
{
	/// <summary>
	/// Dual means COM clients can call either through the vtable or late through IDispatch, so
	/// reordering, inserting or removing members breaks existing native callers. These methods lack
	/// PreserveSig, so each return value travels in the COM retval slot. An exception thrown by a
	/// managed implementer reaches native callers as a failing HRESULT.
	/// SuppressUnmanagedCodeSecurity removes the full stack walk for the unmanaged-code permission
	/// on calls through this interface.
	/// </summary>
	[ComVisible(true), SuppressUnmanagedCodeSecurity, Guid("3050F32D-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IHostObject
	{
		/// <summary>
		/// The result is returned as a raw COM interface pointer rather than a VARIANT, as with
		/// GetChild and GetNext, so a null native pointer arrives as a null reference.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IComSheet GetParent();
		/// <summary>
		/// With no MarshalAs, a bool in a COM interface marshals as VARIANT_BOOL, so native callers
		/// see -1 for true and 0 for false; the same holds for IsVisible, IsLocked and IsSelected.
		/// </summary>
		bool IsEnabled();
		bool IsVisible();
		bool IsLocked();
		/// <summary>
		/// Object parameters and returns, including GetTag and GetData, marshal as VARIANT for COM
		/// callers, so the value must be of a kind a VARIANT can hold.
		/// </summary>
		void SetTag(object tag);
		object GetTag();
		void SetSelected(bool selected);
		bool IsSelected();
		[return: MarshalAs(UnmanagedType.Interface)]
		IComSheet GetChild();
		[return: MarshalAs(UnmanagedType.Interface)]
		IComSheet GetNext();
		void SetLevel([In] int level);
		int GetWidth();
		int GetHeight();
		string GetTitle();
		string GetCaption();
		int GetRow();
		int GetColumn();
		int GetIndex();
		int GetCount();
		int GetDepth();
		int GetOrder();
		int GetX();
		int GetY();
		int GetZ();
		object GetData();
	}
	/// <summary>
	/// A delegate type is not interchangeable with another delegate type that has the same
	/// signature. An instance of one cannot be assigned to the other, but a method group converts
	/// to either.
	/// </summary>
	public delegate void ItemSelectedHandler(object sender, CompositeAttributeEventArgs e);
	public delegate void CommandInvokedHandler(IRefreshable pimInvoke);
	/// <summary>
	/// This has the same shape as the Windows Forms MouseEventHandler but is a distinct type, so a
	/// MouseEventHandler instance cannot be stored in a field of this type without wrapping it.
	/// </summary>
	public delegate void MouseClickHandler(object sender, MouseEventArgs e);
	public interface IXmlWritable
	{
		/// <summary>
		/// The caller supplies both the writer and the element name, so one implementer can be
		/// serialized under different element names.
		/// </summary>
		void WriteXml(XmlWriter writer, string elementName);
	}
	public interface IRecordBinding
	{
		/// <summary>
		/// Every member is get-only, so consumers can inspect a binding through this interface but
		/// cannot change it.
		/// </summary>
		AttributeDef Owner { get; }
		object Payload { get; }
		bool IsLinked { get; }
		object Source { get; }
		bool IsCached { get; }
		object Context { get; }
		bool IsActive { get; }
	}
	public delegate void LookupEventHandler(AttributeDef lookupAttribute, ClosingArgs e);
	/// <summary>
	/// Ascending is declared first, so it has the value 0 and is what default(SortDirection) and
	/// unassigned fields hold; Descending is 1.
	/// </summary>
	public enum SortDirection
	{
		Ascending,
		Descending
	}
	public interface IValueConverter
	{
		/// <summary>
		/// The method takes and returns object, so value types are boxed on both sides and callers
		/// must cast the result to the type they expect.
		/// </summary>
		object Transform(object value);
	}

	/// <summary>
	/// This has the same signature as System.EventHandler but is a separate delegate type, so
	/// existing EventHandler instances cannot be assigned to it directly.
	/// </summary>
	public delegate void NotifyHandler(object sender, EventArgs e);
	/// <summary>
	/// Strings in a COM interface marshal as BSTR by default, and each setter marks its argument
	/// [In], so it is copied only from caller to callee. The getters hand back values through the
	/// retval slot.
	/// </summary>
	[ComVisible(true), SuppressUnmanagedCodeSecurity, Guid("163BB1E0-6E00-11CF-837A-48DC04C10000"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IPreferenceStore
	{
		void SetPath([In] string path);
		string GetPath();
		void SetFilter([In] string filter);
		string GetFilter();
		void SetSort([In] string sort);
		string GetSort();
		void SetGroup([In] string group);
		string GetGroup();
		void SetRegion([In] string region);
		string GetRegion();
		void SetLocale([In] string locale);
		string GetLocale();
		void SetStyle([In] string style);
		string GetStyle();
		void SetFormat([In] string format);
		string GetFormat();
		/// <summary>
		/// SetCompact, SetNote and SetComment have no matching getter, so those values cannot be
		/// read back through this interface.
		/// </summary>
		void SetCompact([In] bool compact);
		void SetNote([In] string note);
		void SetComment([In] string comment);
	}
	/// <summary>
	/// BackColor is the only member with a setter, and IsDirty is a get-only property separate from
	/// the HasChanges method.
	/// </summary>
	public interface IEditorView
	{
		IEditorProvider GetView();
		bool HasChanges();
		EntityGridView GetSelectionRange();
		void Undo();
		void Redo();
		void Save();
		void BindClick(object sender, EntityKey key);
		void BindOpen(object sender, EntityKey key);
		void BindClose(object sender, EntityKey key);
		void BindResize(object sender, EntityKey key);
		Entity GetToolbar();
		LayoutStyle GetStatusBar();
		void Clear();
		void Reset();
		void Refresh();
		/// <summary>
		/// Font is a disposable GDI+ object, and the signature does not say whether the implementer
		/// keeps the instance or copies it.
		/// </summary>
		void SetFont(Font font);
		Color BackColor { get; set; }
		bool IsDirty { get; }
	}

	public interface IDataHolder
	{
		object Data { get; }
	}
	/// <summary>
	/// By declaration order None is 0, Single 1 and Multiple 2, so inserting a member before
	/// another shifts the stored numbers of those after it.
	/// </summary>
	public enum SelectionMode2
	{
		None,
		Single,
		Multiple
	}
	public interface IComponentRegistry
	{
		/// <summary>
		/// IndexerName renames the compiled indexer from Item to Constraints, so languages without
		/// indexer syntax call get_Constraints. C# callers still write registry[id].
		/// </summary>
		[IndexerName("Constraints")]
		Constraint this[Guid id] { get; }
	}

	/// <summary>
	/// Implementers must satisfy both IValueHolder and this read-write Value property.
	/// </summary>
	public interface IExtendedState : IValueHolder
	{
		object Value { get; set; }
	}
	/// <summary>
	/// The name matches System.Linq.IQueryProvider, which is also imported above. Inside namespace
	/// Zalvifen, the type declared in the namespace is found before types imported by using
	/// directives, so unqualified uses here mean this interface.
	/// </summary>
	public interface IQueryProvider
	{
		string GetStatement(QueryPlan plan);
		string GetCommandText(QueryPlan plan);
		DomainObject OpenReader(ModelWorkspace workspace, QueryPlan plan);
		WorkingCollectionBase ExecuteQuery(ModelWorkspace workspace, QueryPlan plan);
		/// <summary>
		/// The scalar result is typed int, unlike the object that IDbCommand.ExecuteScalar returns.
		/// </summary>
		int ExecuteScalar(QueryPlan plan);
		DataTable FillTable(QueryPlan plan);
	}
	/// <summary>
	/// DbType is the System.Data enum, and OpenConnection returns the provider-neutral
	/// IDbConnection, so callers of this interface need no concrete ADO.NET provider type.
	/// </summary>
	public interface IDatabaseDialect
	{
		string ParameterPrefix { get; }
		DbType MapDbType(string typeName);
		string FormatLength(string typeName, int length);
		string QuoteName(string name);
		string NextParameterName { get; }
		IDbConnection OpenConnection(string connectionString);

		bool TableExists(string tableName);
		void DropTable(string tableName);
		void CreateTable(string tableName);
		bool IsOpen { get; }
		IBinaryStore Schema { get; }
	}
	/// <summary>
	/// All members are read-only. The DateTime values carry no declared DateTimeKind here, so the
	/// signatures do not say whether they are local or UTC.
	/// </summary>
	public interface IDocumentInfo
	{
		string DisplayName { get; }
		string Login { get; }
		string Email { get; }
		bool IsApproved { get; }
		bool IsLockedOut { get; }
		DateTime Created { get; }
		DateTime LastActivity { get; }
		DateTime LastLockout { get; }
		DateTime LastLogin { get; }
	}
	/// <summary>
	/// Casting a COM object to this type makes the runtime call QueryInterface for the Guid above,
	/// and the cast fails with InvalidCastException if the object does not support it. Vtable calls
	/// go by slot position, so member order must match the native interface exactly.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("3050F5D2-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IComWindow2
	{
		/// <summary>
		/// The six leading methods have no DispId or MethodImpl, so they take the first vtable
		/// slots and the attributed properties follow after them.
		/// </summary>
		void SetUrl(string url);
		string GetUrl();
		void SetTitle(string title);
		string GetTitle();
		void SetStatusText(string text);
		string GetStatusText();

		/// <summary>
		/// The DispId on the property and on its accessors names the member for late-bound
		/// IDispatch calls, so the values must equal those the native object publishes.
		/// </summary>
		[DispId(2001)]
		bool IsVisible
		{
			// InternalCall with MethodCodeType.Runtime marks the accessor as supplied by the
			// runtime's COM call path rather than by IL.
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2001)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2001)]
			[param: In]
			set;
		}

		[DispId(-2147418036)]
		bool IsEnabled
		{
			// TypeLibFunc only records flags in the type library and does not change how a call is
			// routed. The value varies between members (20, 84, 4 or none).
			[DispId(-2147418036), TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(-2147418036), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			[param: In]
			set;
		}

		/// <summary>
		/// This property is get-only, and the result marshals as a COM interface pointer, so a null
		/// native pointer surfaces as null.
		/// </summary>
		[DispId(-2147416108)]
		IItemCollection ActiveDocument
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(-2147416108), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(2002)]
		int Width
		{
			[TypeLibFunc((short)20), DispId(2002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2002)]
			[param: In]
			set;
		}

		[DispId(2003)]
		int Height
		{
			[DispId(2003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20), DispId(2003)]
			[param: In]
			set;
		}
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2004)]
		void Refresh();

		[DispId(-2147412082)]
		object Document
		{
			// UnmanagedType.Struct on an object marshals it as a VARIANT. Document, Selection,
			// Anchor, Host, Icon, Brush and Handle all use it, so each accepts any value a VARIANT
			// can carry.
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412082), TypeLibFunc((short)20)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412082), TypeLibFunc((short)20)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(-2147412102)]
		object Selection
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[DispId(-2147412102), TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[TypeLibFunc((short)20), DispId(-2147412102), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(-2147413029)]
		string Name
		{
			// BStr marshals the name as a COM length-prefixed string. Name is the only member here
			// with TypeLibFunc(84).
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(-2147413029), TypeLibFunc(84), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(-2147413029), TypeLibFunc(84), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(2005)]
		bool IsBusy
		{
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2005)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2005), TypeLibFunc((short)20)]
			[param: In]
			set;
		}
		/// <summary>
		/// This is a method rather than a property, and it returns an interface pointer typed as
		/// object, so callers must cast it to a concrete interface, which triggers another
		/// QueryInterface.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2006)]
		object GetChildWindow();

		[DispId(2007)]
		bool IsFullScreen
		{
			[DispId(2007), TypeLibFunc(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2007), TypeLibFunc(4)]
			[param: In]
			set;
		}

		[DispId(2008)]
		bool CanClose
		{
			[TypeLibFunc(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2008)]
			get;
			[TypeLibFunc(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2008)]
			[param: In]
			set;
		}

		[DispId(2009)]
		bool IsMaximized
		{
			[DispId(2009), TypeLibFunc(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2009), TypeLibFunc(4)]
			[param: In]
			set;
		}

		[DispId(2012)]
		object Anchor
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20), DispId(2012)]
			get;
			[TypeLibFunc((short)20), DispId(2012), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(2013)]
		int Left
		{
			[DispId(2013), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20), DispId(2013)]
			[param: In]
			set;
		}

		[DispId(2014)]
		int Top
		{
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20), DispId(2014)]
			get;
			[TypeLibFunc((short)20), DispId(2014), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(2010)]
		string Caption
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[TypeLibFunc((short)20), DispId(2010), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(2010), TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(2011)]
		string Label
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2011)]
			get;
			[TypeLibFunc((short)20), DispId(2011), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(2015)]
		string Description
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2015), TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2015)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(2016)]
		string Hint
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20), DispId(2016)]
			get;
			[TypeLibFunc((short)20), DispId(2016), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(2017)]
		string Footer
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2017), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[TypeLibFunc((short)20), DispId(2017), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		/// <summary>
		/// Identifier and IsReadOnly declare getters only, so assigning either through this
		/// interface is a compile error.
		/// </summary>
		[DispId(-2147412996)]
		string Identifier
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(-2147412996), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(2018)]
		bool IsReadOnly
		{
			[DispId(2018), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
		}

		[DispId(2019)]
		object Host
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[DispId(2019), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[DispId(2019), TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(-2147418039)]
		string Category
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147418039)]
			get;
			[DispId(-2147418039), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(-2147412080)]
		object Icon
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[DispId(-2147412080), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412080), TypeLibFunc((short)20)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(-2147412083)]
		object Brush
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412083)]
			get;
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412083)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(-2147412084)]
		object Handle
		{
			[return: MarshalAs(UnmanagedType.Struct)]
			[TypeLibFunc((short)20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147412084)]
			get;
			[TypeLibFunc((short)20), DispId(-2147412084), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		/// <summary>
		/// Priority and Revision carry DispId and MethodImpl but no TypeLibFunc.
		/// </summary>
		[DispId(-2147418107)]
		int Priority
		{
			[DispId(-2147418107), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-2147418107)]
			[param: In]
			set;
		}

		[DispId(-2147418106)]
		int Revision
		{
			[DispId(-2147418106), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			get;
			[DispId(-2147418106), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		[DispId(2020)]
		string Version
		{
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(2020), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			get;
			[DispId(2020), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc((short)20)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
	/// <summary>
	/// No member carries MarshalAs, so default COM marshalling applies: strings as BSTR, object as
	/// VARIANT and bool as VARIANT_BOOL. TrySetValue reports success through its bool retval. An
	/// exception thrown by a managed implementer reaches COM callers as a failing HRESULT rather
	/// than false.
	/// </summary>
	[ComVisible(true), SuppressUnmanagedCodeSecurity, Guid("3050f673-98b5-11cf-bb82-00aa00bdce0b"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IFormBinding
	{
		void Attach(object source, object target);
		bool IsAttached();
		bool IsEmpty();
		void SetHeader(object header);
		object GetHeader();
		void SetFooter(object footer);
		object GetFooter();
		void SetVisible(bool visible);
		bool IsShown();
		void SetDefault(object value);
		object GetDefault();
		void Commit();
		void SetDescription(string description);
		string GetDescription();
		bool IsDirty();
		void SetEnabled(bool enabled);
		bool IsReady();
		void SetReady(bool ready);
		bool IsValid();
		bool IsComplete();
		void SetOwner(object owner);
		object GetOwner();
		void SetParent(object parent);
		object GetParent();
		bool TrySetValue(string name, object value);
		void SetValue(object value);
		object GetValue();
		void SetKey(object key);
		object GetKey();
		void SetItem(object item);
		object GetItem();
		void SetTarget(object target);
		object GetTarget();
		void SetSource(object source);
		object GetSource();
		void SetFilter(object filter);
		object GetFilter();
		void SetScope(object scope);
		object GetScope();
		void SetContext(object context);
		object GetContext();
		bool IsLoaded();
		/// <summary>
		/// The count is a 32-bit int, which appears to COM callers as a long.
		/// </summary>
		int GetCount();
	}
}
