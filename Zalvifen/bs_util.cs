/*
 * Holds a set of Windows Forms controls and domain-object wrappers. MiddleTextControl centres a
 * single TextBox vertically and forwards only Return key presses, and OpenSaveForm records which
 * button closed it as an Alignment value. FilterWrapper and CellWrapper read and write fields of a
 * wrapped DomainObject by string key and compare by its Uuid. The two tab pages paint their
 * backgrounds and intercept window messages, and GlobalState keeps static session objects with
 * null-safe lookups. ValueListExpression is a rule that tests collection membership in memory or
 * writes an SQL exists clause, while DateTimeFilterBase applies to datetime attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace Zalvifen {
	/// <summary>
	/// A transparent user control with one TextBox stretched across its full width and kept
	/// vertically centred on each layout pass.
	/// </summary>
	public class MiddleTextControl : UserControl {
		public TextBox InnerTextBox;
		public NotifyHandler PreviewKeyHandlers = null;
		public IContainer Components = null;

		/// <summary>
		/// SetStyle must come before the transparent BackColor, because WinForms rejects a
		/// transparent back colour unless SupportsTransparentBackColor is on. InnerTextBox only
		/// exists once InitializeComponent has run.
		/// </summary>
		public MiddleTextControl() {
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			base.BackColor = Color.Transparent;
			InitializeComponent();
		}

		/// <summary>
		/// Text reads and writes the inner TextBox, so the control's own text storage is never
		/// used.
		/// </summary>
		public override string Text {
			get {
				return InnerTextBox.Text;
			}

			set {
				InnerTextBox.Text = value;
			}
		}

		/// <summary>
		/// Centres the box using the leftover height. For example, a height of 25 and a box height
		/// of 22 give c = 3 and Top = 1 after integer division. When the box is taller than the
		/// control, Top goes negative.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			int c = this.Height - InnerTextBox.Height;
			InnerTextBox.Top = c / 2;
			InnerTextBox.Left = 0;
			InnerTextBox.Width = this.Width;
		}

		/// <summary>
		/// The accessors are synchronized, so they lock on this instance while they change the
		/// shared delegate field.
		/// </summary>
		public event NotifyHandler PreviewKeyPressed {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				PreviewKeyHandlers += value;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				PreviewKeyHandlers -= value;
			}
		}

		/// <summary>
		/// Only Return is forwarded, and it is forwarded only when a handler exists. The sender
		/// passed on is the original sender from the TextBox event, not this control.
		/// </summary>
		public void OnTextBoxPreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if (e.KeyCode == Keys.Return && PreviewKeyHandlers != null)
				PreviewKeyHandlers(sender, e);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (Components != null)) {
				Components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code

		public void InitializeComponent() {
			this.InnerTextBox = new TextBox();
			SuspendLayout();
			// 
			// textBox 
			// 
			this.InnerTextBox.Location = new System.Drawing.Point(0, 0);
			this.InnerTextBox.Margin = new System.Windows.Forms.Padding(0);
			this.InnerTextBox.Name = "textBox";
			this.InnerTextBox.Size = new System.Drawing.Size(199, 22);
			this.InnerTextBox.TabIndex = 0;
			this.InnerTextBox.PreviewKeyDown += new PreviewKeyDownEventHandler(OnTextBoxPreviewKeyDown);
			// 
			// MiddleText 
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.InnerTextBox);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "MiddleText";
			this.Size = new System.Drawing.Size(200, 25);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}

namespace Zalvifen {
	/// <summary>
	/// A small dialog that closes on any button and reports the pressed button through UserChoice
	/// as an Alignment value.
	/// </summary>
	public class OpenSaveForm : Form {
		public Label PromptLabel;
		public Button OpenButton;
		public Button SaveButton;
		public Button CancelButton;
		/// <summary>
		/// Starts as Right, the same value Cancel sets, so closing the window without a button also
		/// reads as cancel.
		/// </summary>
		public Alignment Choice = Alignment.Right;
		public IContainer Components = null;

		/// <summary>
		/// The title set here replaces the one InitializeComponent assigns, because it runs
		/// afterwards.
		/// </summary>
		public OpenSaveForm() {
			InitializeComponent();
			this.Text = "Open or Save";
			this.Font = PimSettingsStore.PimFont;
		}

		/// <summary>
		/// Save maps to Center, Open to Left and Cancel to Right. Callers must decode UserChoice
		/// with this same mapping.
		/// </summary>
		public void OnSaveClick(object sender, EventArgs e) {
			Choice = Alignment.Center;
			Close();
		}

		public void OnOpenClick(object sender, EventArgs e) {
			Choice = Alignment.Left;
			Close();
		}

		public void OnCancelClick(object sender, EventArgs e) {
			Choice = Alignment.Right;
			Close();
		}

		public Alignment UserChoice {
			get {
				return Choice;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (Components != null)) {
				Components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		public void InitializeComponent() {
			this.PromptLabel = new System.Windows.Forms.Label();
			this.OpenButton = new System.Windows.Forms.Button();
			this.SaveButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1 
			// 
			this.PromptLabel.AutoSize = true;
			this.PromptLabel.BackColor = System.Drawing.SystemColors.Info;
			this.PromptLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.PromptLabel.Location = new System.Drawing.Point(13, 21);
			this.PromptLabel.Name = "label1";
			this.PromptLabel.Size = new System.Drawing.Size(333, 13);
			this.PromptLabel.TabIndex = 0;
			this.PromptLabel.Text = "Would you like to open or save the file to your computer?";
			// 
			// btnOpen 
			// 
			this.OpenButton.Location = new System.Drawing.Point(61, 57);
			this.OpenButton.Name = "btnOpen";
			this.OpenButton.Size = new System.Drawing.Size(75, 23);
			this.OpenButton.TabIndex = 1;
			this.OpenButton.Text = "&Open";
			this.OpenButton.UseVisualStyleBackColor = true;
			this.OpenButton.Click += new System.EventHandler(this.OnOpenClick);
			// 
			// btnSave 
			// 
			this.SaveButton.Location = new System.Drawing.Point(142, 57);
			this.SaveButton.Name = "btnSave";
			this.SaveButton.Size = new System.Drawing.Size(75, 23);
			this.SaveButton.TabIndex = 2;
			this.SaveButton.Text = "&Save";
			this.SaveButton.UseVisualStyleBackColor = true;
			this.SaveButton.Click += new System.EventHandler(this.OnSaveClick);
			// 
			// btnCancel 
			// 
			this.CancelButton.Location = new System.Drawing.Point(223, 57);
			this.CancelButton.Name = "btnCancel";
			this.CancelButton.Size = new System.Drawing.Size(75, 23);
			this.CancelButton.TabIndex = 3;
			this.CancelButton.Text = "&Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.OnCancelClick);
			// 
			// OpenSaveForm 
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(359, 83);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.SaveButton);
			this.Controls.Add(this.OpenButton);
			this.Controls.Add(this.PromptLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "OpenSaveForm";
			this.Text = "Open or Save File";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}

namespace Zalvifen {
	/// <summary>
	/// Gives typed property access to a DomainObject of the "datafilter" entity. Every property
	/// reads or writes a named field on WrappedObject.
	/// </summary>
	public class FilterWrapper : IFolderSource {
		/// <summary>
		/// Creates a fresh object through the workspace, using the entity looked up by the key
		/// "datafilter".
		/// </summary>
		public FilterWrapper(ModelWorkspace ws) {
			WrappedObject = null;
			WrappedObject = ws.CreateNew(ws.Model.Entities["datafilter"]);
		}

		public DomainObject WrappedObject = null;

		public FilterWrapper(DomainObject wbo) {
			WrappedObject = wbo;
		}

		/// <summary>
		/// Passes null to DomainObject.GetId when the wrapper is null, so a null wrapper is handled
		/// inside GetId.
		/// </summary>
		public static EntityKey ToObjectItem(FilterWrapper wrapper) {
			return DomainObject.GetId((wrapper == null) ? null : wrapper.WrappedObject);
		}

		public static DomainObject UnwrapObject(FilterWrapper wrapper) {
			return (((FilterWrapper)(wrapper)) == null) ? null : ((DomainObject)(((FilterWrapper)(wrapper)).WrappedObject));
		}

		/// <summary>
		/// Returns null for a null object, so wrapping and unwrapping preserve null in both
		/// directions.
		/// </summary>
		public static FilterWrapper WrapObject(DomainObject obj) {
			return (((DomainObject)(obj)) == null) ? null : ((FilterWrapper)(new FilterWrapper(((DomainObject)(obj)))));
		}

		public virtual string Name {
			get {
				return ((string)(((DomainObject)(WrappedObject))["name"]));
			}

			set {
				((DomainObject)(WrappedObject))["name"] = value;
			}
		}

		public virtual string Description {
			get {
				return ((string)(((DomainObject)(WrappedObject))["description"]));
			}

			set {
				((DomainObject)(WrappedObject))["description"] = ((string)(value));
			}
		}

		public virtual string FilterExpression {
			get {
				return ((string)(((DomainObject)(WrappedObject))["filterexpr"]));
			}

			set {
				((DomainObject)(WrappedObject))["filterexpr"] = ((string)(value));
			}
		}

		/// <summary>
		/// Unboxing to int requires the field to hold a boxed int. A null or differently typed
		/// value throws.
		/// </summary>
		public virtual int Order {
			get {
				return ((int)(((DomainObject)(WrappedObject))["order"]));
			}

			set {
				((DomainObject)(WrappedObject))["order"] = ((int)(value));
			}
		}

		/// <summary>
		/// Converts between the stored "dataview" field value and a ViewWrapper through
		/// ViewWrapper's own helpers.
		/// </summary>
		public ViewWrapper DataView {
			get {
				return ViewWrapper.FromItem(((DomainObject)(WrappedObject)).Fields["dataview"]);
			}

			set {
				((DomainObject)(WrappedObject)).Fields["dataview"] = ViewWrapper.ToItem(((ViewWrapper)(value)));
			}
		}

		public Guid Id {
			get {
				return ((DomainObject)(WrappedObject)).Uuid;
			}
		}

		public string Label {
			get {
				return ((DomainObject)(WrappedObject)).DebugText;
			}
		}

		public string Alias {
			get {
				return ((DomainObject)(WrappedObject)).FullText;
			}
		}

		/// <summary>
		/// Two wrappers are equal when their wrapped objects share a Uuid, even if they are
		/// different wrapper instances. GetHashCode uses the same Uuid, so the two stay consistent
		/// for dictionaries.
		/// </summary>
		public override bool Equals(object obj) {
			return ((obj is FilterWrapper) && ((Guid)(((FilterWrapper)(obj)).Id)) == ((Guid)(((FilterWrapper)(this)).Id)));
		}

		public override int GetHashCode() {
			return ((int)(((FilterWrapper)(this)).Id.GetHashCode()));
		}

		public DomainObject BaseObject {
			get {
				return ((DomainObject)(WrappedObject));
			}
		}

		/// <summary>
		/// Passes any field name straight to the wrapped object, with no check against the typed
		/// properties above.
		/// </summary>
		public object this[string name] {
			get {
				return WrappedObject[name];
			}

			set {
				WrappedObject[name] = value;
			}
		}
	}
}
namespace Zalvifen {
	/// <summary>
	/// A mutable record pairing a folder key with an item key, plus a flag that marks the entry as
	/// a folder.
	/// </summary>
	public class FolderEntry {
		public EntityKey FolderItemStorage = null;
		public EntityKey PimItemStorage = null;
		public bool IsFolderStorage = false;

		public FolderEntry(EntityKey folderitem, EntityKey pimitem, bool isfolder) {
			FolderItemStorage = folderitem;
			PimItemStorage = pimitem;
			IsFolderStorage = isfolder;
		}

		public EntityKey FolderItem {
			get {
				return FolderItemStorage;
			}

			set {
				FolderItemStorage = value;
			}
		}

		public EntityKey PimItem {
			get {
				return PimItemStorage;
			}

			set {
				PimItemStorage = value;
			}
		}

		public bool IsFolder {
			get {
				return IsFolderStorage;
			}

			set {
				IsFolderStorage = value;
			}
		}
	}
}
namespace Zalvifen {
	/// <summary>
	/// A tab page that can draw a highlight border and that handles mouse and key messages itself.
	/// </summary>
	public class BorderedTabPage : TabPage {
		public const int BorderWidth = 2;
		public bool ShowBorderValue = false;

		public BorderedTabPage() {
			this.Cursor = Cursors.Default;
		}

		public bool ShowBorder {
			get {
				return ShowBorderValue;
			}

			set {
				ShowBorderValue = value;
			}
		}

		/// <summary>
		/// Draws BorderWidth nested rectangles, each shrunk by one pixel. A clip of (0,0,100,50)
		/// gives (1,1,98,48) and then (2,2,96,46). The rectangles follow this paint's clip region,
		/// so a partial repaint draws them around that region.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);
			if (ShowBorder) {
				Rectangle rect = e.ClipRectangle;
				for (int i = 0; (i < BorderWidth); i++) {
					rect.Inflate(-1, -1);
					e.Graphics.DrawRectangle(DrawingDefaults.HighlightPen, rect);
				}
			}
		}

		/// <summary>
		/// A left button press shows a menu at the click point and is not passed on. Other relevant
		/// mouse and key messages are dropped. Everything else reaches the base TabPage.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if (m.Msg == WindowMessageFilter.LeftButtonDown) {
				MessageFilter.ShowMenuAtClick(this, m);
				return;
			}
			if (MessageFilter.IsRelevantMouseMessage(m) || MessageFilter.IsKeyMessage(m)) {
				return;
			}
			base.WndProc(ref m);
		}
	}
}
namespace Zalvifen {
	/// <summary>
	/// A tab page filled with a dotted grid that consumes mouse and key input.
	/// </summary>
	public class HatchedTabPage : TabPage {
		public HatchedTabPage() {
			this.Cursor = Cursors.Default;
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);
			// A new brush is made on each paint and disposed right after filling, so no GDI object
			// outlives the call.
			HatchBrush hb = new HatchBrush(HatchStyle.DottedGrid, System.Drawing.SystemColors.ControlDarkDark, System.Drawing.SystemColors.Control);
			e.Graphics.FillRectangle(hb, e.ClipRectangle);
			hb.Dispose();
		}

		/// <summary>
		/// A left button press refreshes the control instead of reaching the base handler. Other
		/// mouse and key messages are discarded.
		/// </summary>
		protected override void WndProc(ref Message m) {
			if (m.Msg == WindowMessageFilter.LeftButtonDown) {
				ShellUtilities.RefreshControl(this);
				return;
			}
			if (WindowMessageFilter.IsMouseMessage(m) || WindowMessageFilter.IsKeyMessage(m)) {
				return;
			}
			base.WndProc(ref m);
		}
	}
}

namespace Zalvifen {
	/// <summary>
	/// Process-wide static state: a session Guid, a path resolver, the shell context and a settings
	/// store. Each property reads or writes the matching public field.
	/// </summary>
	public class GlobalState {
		public static Guid SessionId = Guid.Empty;
		public static IPathResolver Provider2 = null;
		public static IShellContext CurrentState2 = null;
		public static AppSettingsStore Registry2 = new AppSettingsStore();

		public static Guid SessionId2 {
			get {
				return SessionId;
			}

			set {
				SessionId = value;
			}
		}

		public static IPathResolver Provider {
			get {
				return Provider2;
			}

			set {
				Provider2 = value;
			}
		}

		public static IShellContext CurrentState {
			get {
				return CurrentState2;
			}

			set {
				CurrentState2 = value;
			}
		}

		/// <summary>
		/// Has no setter, but the public Registry2 field can still be replaced directly.
		/// </summary>
		public static AppSettingsStore Registry {
			get {
				return Registry2;
			}
		}

		/// <summary>
		/// Yields null when no shell context is set. Otherwise it returns that context's
		/// ActiveFolder.
		/// </summary>
		public static UserPrincipal ActiveContext {
			get {
				UserPrincipal result;
				if (CurrentState2 != null) {
					result = CurrentState2.ActiveFolder;
				} else {
					result = null;
				}
				return result;
			}
		}

		/// <summary>
		/// Yields null when no resolver is set, instead of throwing.
		/// </summary>
		public static IExtendedHandler ResolveItem(EntityModel model) {
			IExtendedHandler result;
			if (Provider2 != null) {
				result = Provider2.ResolvePath(model);
			} else {
				result = null;
			}
			return result;
		}
	}
}
namespace Zalvifen {
	/// <summary>
	/// Gives typed property access to a DomainObject of the "cell" entity. Each property reads or
	/// writes one named field, and int and bool getters need a boxed value of that exact type.
	/// </summary>
	public class CellWrapper : IFolderSource {
		/// <summary>
		/// Creates a new object of the entity looked up by the key "cell" in the workspace model.
		/// </summary>
		public CellWrapper(ModelWorkspace ws) {
			WrappedObject = null;
			WrappedObject = ws.CreateNew(ws.Model.Entities["cell"]);
		}

		public DomainObject WrappedObject = null;

		public CellWrapper(DomainObject wbo) {
			WrappedObject = wbo;
		}

		public static EntityKey ToObjectItem(CellWrapper wrapper) {
			return DomainObject.GetId((wrapper == null) ? null : wrapper.WrappedObject);
		}

		public static DomainObject UnwrapObject(CellWrapper wrapper) {
			return (((CellWrapper)(wrapper)) == null) ? null : ((DomainObject)(((CellWrapper)(wrapper)).WrappedObject));
		}

		public static CellWrapper WrapObject(DomainObject obj) {
			return (((DomainObject)(obj)) == null) ? null : ((CellWrapper)(new CellWrapper(((DomainObject)(obj)))));
		}

		public virtual string Label {
			get {
				return ((string)(((DomainObject)(WrappedObject))["label"]));
			}

			set {
				((DomainObject)(WrappedObject))["label"] = ((string)(value));
			}
		}

		public virtual string CellType {
			get {
				return ((string)(((DomainObject)(WrappedObject))["celltype"]));
			}

			set {
				((DomainObject)(WrappedObject))["celltype"] = ((string)(value));
			}
		}

		public virtual string CellName {
			get {
				return ((string)(((DomainObject)(WrappedObject))["cellname"]));
			}

			set {
				((DomainObject)(WrappedObject))["cellname"] = ((string)(value));
			}
		}

		public virtual int CellCode {
			get {
				return ((int)(((DomainObject)(WrappedObject))["cellcode"]));
			}

			set {
				((DomainObject)(WrappedObject))["cellcode"] = ((int)(value));
			}
		}

		public virtual int Order {
			get {
				return ((int)(((DomainObject)(WrappedObject))["order"]));
			}

			set {
				((DomainObject)(WrappedObject))["order"] = ((int)(value));
			}
		}

		public virtual int ColSpan {
			get {
				return ((int)(((DomainObject)(WrappedObject))["colspan"]));
			}

			set {
				((DomainObject)(WrappedObject))["colspan"] = ((int)(value));
			}
		}

		public virtual int RowSpan {
			get {
				return ((int)(((DomainObject)(WrappedObject))["rowspan"]));
			}

			set {
				((DomainObject)(WrappedObject))["rowspan"] = ((int)(value));
			}
		}

		public virtual int Row {
			get {
				return ((int)(((DomainObject)(WrappedObject))["row"]));
			}

			set {
				((DomainObject)(WrappedObject))["row"] = ((int)(value));
			}
		}

		public virtual int Column {
			get {
				return ((int)(((DomainObject)(WrappedObject))["col"]));
			}

			set {
				((DomainObject)(WrappedObject))["col"] = ((int)(value));
			}
		}

		public virtual bool ShowLabel {
			get {
				return ((bool)(((DomainObject)(WrappedObject))["showlabel"]));
			}

			set {
				((DomainObject)(WrappedObject))["showlabel"] = ((bool)(value));
			}
		}

		public virtual int EditMask {
			get {
				return ((int)(((DomainObject)(WrappedObject))["editmask"]));
			}

			set {
				((DomainObject)(WrappedObject))["editmask"] = ((int)(value));
			}
		}

		public virtual string SpanType {
			get {
				return ((string)(((DomainObject)(WrappedObject))["spantype"]));
			}

			set {
				((DomainObject)(WrappedObject))["spantype"] = ((string)(value));
			}
		}

		public virtual string CellExpression {
			get {
				return ((string)(((DomainObject)(WrappedObject))["cellexpr"]));
			}

			set {
				((DomainObject)(WrappedObject))["cellexpr"] = ((string)(value));
			}
		}

		public virtual string DefaultExpression {
			get {
				return ((string)(((DomainObject)(WrappedObject))["defaultexpr"]));
			}

			set {
				((DomainObject)(WrappedObject))["defaultexpr"] = ((string)(value));
			}
		}

		public virtual string SampleText {
			get {
				return ((string)(((DomainObject)(WrappedObject))["sampletext"]));
			}

			set {
				((DomainObject)(WrappedObject))["sampletext"] = ((string)(value));
			}
		}

		/// <summary>
		/// Converts the "section" field to and from FormSection through FormSection's own helpers.
		/// </summary>
		public FormSection Section {
			get {
				return FormSection.FromWebObject(((DomainObject)(WrappedObject)).Fields["section"]);
			}

			set {
				((DomainObject)(WrappedObject)).Fields["section"] = FormSection.ToWebObject(((FormSection)(value)));
			}
		}

		public Guid Id {
			get {
				return ((DomainObject)(WrappedObject)).Uuid;
			}
		}

		public string Caption {
			get {
				return ((DomainObject)(WrappedObject)).DebugText;
			}
		}

		public string Tag {
			get {
				return ((DomainObject)(WrappedObject)).FullText;
			}
		}

		/// <summary>
		/// Equality and hashing both rest on the wrapped object's Uuid.
		/// </summary>
		public override bool Equals(object obj) {
			return ((obj is CellWrapper) && ((Guid)(((CellWrapper)(obj)).Id)) == ((Guid)(((CellWrapper)(this)).Id)));
		}

		public override int GetHashCode() {
			return ((int)(((CellWrapper)(this)).Id.GetHashCode()));
		}

		public DomainObject BaseObject {
			get {
				return ((DomainObject)(WrappedObject));
			}
		}

		public object this[string name] {
			get {
				return WrappedObject[name];
			}

			set {
				WrappedObject[name] = value;
			}
		}
	}
}

namespace Zalvifen {
	/// <summary>
	/// A rule that holds when every listed value is a member of the collection produced by the
	/// argument term.
	/// </summary>
	public class ValueListExpression : BaseRule {
		public const string ArgName = "arg";
		public const string ValueName = "value";
		public ITerm ArgExpr;
		public List<ITerm> ValueExprs;


		public ValueListExpression(ITerm argExpr, params ITerm[] valueExprs) {
			ArgExpr = argExpr;
			ValueExprs = new List<ITerm>(valueExprs);
		}

		/// <summary>
		/// Turns each raw value into an AttributeValue2 tagged "lookup". IsReadOnly and Bind depend
		/// on that type.
		/// </summary>
		public ValueListExpression(IRowCollection compositeAttribute, params object[] values) {
			ArgExpr = new EntityAttributeField(compositeAttribute);
			ValueExprs = new List<ITerm>();
			foreach (object value in values) {
				AttributeValue2 valueExpr = new AttributeValue2("lookup", value);
				ValueExprs.Add(valueExpr);
			}
		}

		/// <summary>
		/// Steps past the opening element, reads the argument operand, and records the depth the
		/// value operands sit at. It then reads operands until the depth drops or the input ends,
		/// and finally steps past the closing element. The loop relies on each Create call moving
		/// the reader forward.
		/// </summary>
		internal ValueListExpression(System.Xml.XmlReader xmlreader, MetadataStore cache) {
			xmlreader.Read();
			this.ArgExpr = OperandFactory.Create(xmlreader, cache);
			this.ValueExprs = new List<ITerm>();
			int depth = xmlreader.Depth;
			while (!((xmlreader.EOF || (xmlreader.Depth < depth)))) {
				this.ValueExprs.Add(OperandFactory.Create(xmlreader, cache));
			}
			xmlreader.Read();
		}

		/// <summary>
		/// The rule's type name is "include", even though the class name differs.
		/// </summary>
		public override string TypeName {
			get {
				return "include";
			}
		}

		public List<ITerm> ValueExprList {
			get {
				return ValueExprs;
			}
		}

		/// <summary>
		/// Writes the argument under "arg" and each value under "value", the layout the XML
		/// constructor reads back.
		/// </summary>
		public override void WriteXmlBody(System.Xml.XmlWriter writer) {
			ArgExpr.WriteXml(writer, ArgName);
			foreach (ITerm valueExpr in ValueExprs) valueExpr.WriteXml(writer, ValueName);
		}

		/// <summary>
		/// The argument must evaluate to an EntityCollection2, or to a WorkingCollectionBase that
		/// is converted to one. Anything else fails. Each value must be a DomainObject or EntityKey
		/// found in that collection, and the first miss or null returns false. With an empty value
		/// list, any collection passes.
		/// </summary>
		public override bool CanOpen(DomainObject obj) {
			object result = ArgExpr.GetValue(obj);
			EntityCollection2 resultEnum = null;
			if (result is EntityCollection2) resultEnum = result as EntityCollection2;
			else if (result is WorkingCollectionBase) resultEnum = WorkingCollectionBase.ToCollection(result as WorkingCollectionBase);
			if (resultEnum == null) return false;

			foreach (ITerm ve in ValueExprs) {
				object valueresult = ve.GetValue(obj);

				if (valueresult == null) {
					return false;
				} else if (valueresult is DomainObject) {
					if (!resultEnum.Contains(DomainObject.GetId(valueresult as DomainObject))) return false;
				} else if (valueresult is EntityKey) {
					if (!resultEnum.Contains(valueresult as EntityKey)) return false;
				} else {
					return false;
				} // if
			}//foreach
			return true;
		}

		/// <summary>
		/// Calls Remove on the argument and on every value term, passing the plan through.
		/// </summary>
		public override void Attach(QueryPlan plan) {
			ArgExpr.Remove(plan);
			foreach (ITerm valueExpr in ValueExprs) valueExpr.Remove(plan);
		}

		/// <summary>
		/// When IsReadOnly holds, it reads the collection at the argument's attribute path and adds
		/// the object found or created for each value's key. It then returns true without a
		/// membership test. Otherwise it defers to CanOpen.
		/// </summary>
		public override bool IsAllowed(DomainObject obj) {
			if (this.IsReadOnly) {
				EntityAttributeField vexpr = this.ArgExpr as EntityAttributeField;
				WorkingCollectionBase enumresult = obj.ReadPath(vexpr.Attribute) as WorkingCollectionBase;

				foreach (AttributeValue2 argexpr in this.ValueExprs)
					enumresult.Add(obj.Session.FindOrCreate(argexpr.Value as EntityKey));

				return true;

			} else {
				return CanOpen(obj);
			}
		}
		/// <summary>
		/// True only when the argument is an EntityAttributeField and every value is an
		/// AttributeValue2. An empty value list also counts as true.
		/// </summary>
		public override bool IsReadOnly {
			get {

				if (!(this.ArgExpr is EntityAttributeField)) return false;

				foreach (ITerm c in this.ValueExprs) {
					if (!(c is AttributeValue2)) return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Casts the argument and every value directly, so IsReadOnly's shape is a precondition and
		/// any other term type throws. If the last attribute is neither an aggregate nor an
		/// association end, nothing is written.
		/// </summary>
		public override void Bind(IStringFormatter formatter, QueryPlan plan) {
			EntityAttributeField varrefExpr = (EntityAttributeField)this.ArgExpr;
			QueryNode varrefSide = plan.Context.EnsurePath(varrefExpr.Attribute);

			if (varrefExpr.Attribute.Last is AggregateAttributeDefinition) {
				var enumDT = varrefExpr.Attribute.Last as AggregateAttributeDefinition;

				// Builds a parenthesised list, for example (1,2), formatting each value by the
				// aggregate rule's data kind. The AlternatingValue built from an empty string and
				// a comma supplies the separator placed before each item.
				StringBuilder argslist = new StringBuilder();
				argslist.Append("(");
				AlternatingValue comma = new AlternatingValue(string.Empty, ",");
				foreach (AttributeValue2 vexp in this.ValueExprs) {
					var argvalue = formatter.FormatValue(enumDT.Rule.DataKind, vexp.Value);
					argslist.Append(comma.Next);
					argslist.Append(argvalue);
				}
				argslist.Append(")");

				// The subquery matches rows whose id is in the list and whose rule column equals
				// the outer path node's id column.
				formatter.FormatAll("(exists (select 1 from {0} as e where {1} in {2} and {3} = {4}.{5} ))",
					formatter.Format(enumDT.Entity2.DbQualifiedName),
					enumDT.Entity2.IdAttributeName, argslist.ToString(),
					formatter.FormatWith(null, enumDT.Rule),
					varrefSide.Name, enumDT.Entity.IdAttributeName);

			} else if (varrefExpr.Attribute.Last is AssociationEnd) {
				AssociationEnd assocEnd = varrefExpr.Attribute.Last as AssociationEnd;
				LinkedEntity linked = assocEnd.EndOptions;

				StringBuilder argslist = new StringBuilder();
				argslist.Append("(");
				AlternatingValue comma = new AlternatingValue(string.Empty, ",");
				foreach (AttributeValue2 vexp in this.ValueExprs) {
					argslist.Append(comma.Next);
					// Each value is turned into a Guid and quoted in braced "B" form, as in
					// '{xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx}'.
					argslist.AppendFormat("'{0}'", DataTypeUtil.ToGuid(vexp.Value).ToString("B"));
				}
				argslist.Append(")");

				string tableField; string relField;

				// The column choice depends on which end is active. If this end matches its active
				// end's owner, the list filters the secondary column and joins on the primary one,
				// and otherwise the two are swapped.
				if (AttributeDef.IsSameAs(assocEnd, assocEnd.ActiveEnd.OwnerItem)) {
					tableField = linked.SecondaryTarget.ColumnName;
					relField = linked.PrimaryTarget.ColumnName;

				} else {
					tableField = linked.PrimaryTarget.ColumnName;
					relField = linked.SecondaryTarget.ColumnName;
				}

				formatter.FormatAll("(exists (select 1 from {0} as e where {1} in {2} and {3} = {4}.{5} ))",
					formatter.Format(assocEnd.EndOptions.DbQualifiedName),
					tableField, argslist.ToString(), relField,
					varrefSide.Name, varrefSide.Entity.IdAttributeName);
			}
		}
	}
}

namespace Zalvifen {
	/// <summary>
	/// Base binder for filters that apply only to attributes whose last element has the "datetime"
	/// data kind.
	/// </summary>
	public abstract class DateTimeFilterBase : AttributeBinder {
		protected DateTimeFilterBase() {
		}

		public override bool CanDelete(IRowCollection attribute) {
			return attribute.Last.DataKind == "datetime";
		}

		/// <summary>
		/// Expects the controller to be a CookieConstraint wrapping an AndFilter whose first
		/// constraint is a BinaryTerm with an EntityAttributeField on the left. Each cast uses as,
		/// so any other shape ends in a null dereference. It then loads that attribute's first
		/// element and this operator into the control and resets the value editor.
		/// </summary>
		public override void CopyTo(BinaryConstraintControl control, IFolderController controller) {
			CookieConstraint cookie = controller as CookieConstraint;
			AndFilter andFilter = cookie.InnerConstraint as AndFilter;
			BinaryTerm term = andFilter.ConstraintList[0] as BinaryTerm;
			EntityAttributeField field = term.LeftOperand as EntityAttributeField;
			control.Attribute = field.Attribute.First;
			control.SelectedOperator = this;
			control.ValueEditor.ShowAttributeEditor(null, null);
		}

		/// <summary>
		/// Only resets the value editor. The attribute argument is not read here.
		/// </summary>
		public override void MoveTo(BinaryConstraintControl control, IRowCollection attribute) {
			control.ValueEditor.ShowAttributeEditor(null, null);
		}
	}// DateTimeFilterBase
}// ns
