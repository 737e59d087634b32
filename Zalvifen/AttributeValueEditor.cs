/*
 * A user control that stacks five editors (text, checkbox, date, lookup and picklist) in the same
 * area and shows the one that fits an attribute's data kind. ShowAttributeEditor hides every
 * editor and then chooses by the DataKind of the path's last attribute. Lookup and set kinds go to
 * the lookup editor, enum goes to the picklist, and any other kind goes to ShowValueEditor, which
 * chooses boolean, datetime or text by type name. The chosen editor is kept in currentView, and
 * Value and CurrentValue read its data. Link clicks and selections in the lookup editor are raised
 * again through ValueChanged and ItemSelected.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Zalvifen
{
    public class AttributeValueEditor : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// InitializeEditors creates all five editors and docks each one to fill this control, so
        /// only the visible one is seen.
        /// </summary>
        public TextControl TextView;
        public BooleanCheckBoxControl BooleanView;
        public DateTimeControl DateView;
        public LookupControl LookupView;
        public PicklistControl EnumView;
        /// <summary>
        /// Set by ShowAttributeEditor or ShowValueEditor and null before either runs, so
        /// CurrentValue needs one of them to have been called first.
        /// </summary>
        public IPanelHost currentView;
        /// <summary>
        /// Backing delegate of ValueChanged; OnLookupChanged invokes it with the record that the
        /// lookup editor refers to.
        /// </summary>
        public FolderActionHandler valueChanged;
        /// <summary>
        /// Backing delegate of ItemSelected, invoked by OnItemSelected.
        /// </summary>
        public LookupEventHandler itemSelected;
        public System.ComponentModel.Container components = null;

        /// <summary>
        /// The layout is set first and the editors are created afterwards; EditorBorderStyle and
        /// the Show methods need the editors to exist.
        /// </summary>
        public AttributeValueEditor()
        {
            this.InitializeComponent();
            this.InitializeEditors();
        }

        /// <summary>
        /// The getter reads only the text editor's border, while the setter applies the style to
        /// both the text editor and the lookup editor's link.
        /// </summary>
        public BorderStyle EditorBorderStyle
        {
            get
            {
                return this.TextView.Border;
            }
            set
            {
                this.TextView.Border = value;
                this.LookupView.LinkBorderStyle = value;
            }
        }

        /// <summary>
        /// Hidden from the designer and from serialization because it only holds the editor chosen
        /// at runtime.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPanelHost CurrentView
        {
            get
            {
                return (this.currentView);
            }
        }
        /// <summary>
        /// Returns the same object as CurrentValue.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value { get { return CurrentValue; } }
        /// <summary>
        /// Reads the data of the current editor's panel item, so its type depends on which editor
        /// was chosen last.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object CurrentValue
        {
            get
            {
                return (this.currentView.PanelItem.Data);
            }
        }
        /// <summary>
        /// The accessors run with MethodImplOptions.Synchronized, so subscriptions added from
        /// several threads do not race on the delegate field.
        /// </summary>
        public event FolderActionHandler ValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.valueChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.valueChanged -= value;
            }
        }
        public event LookupEventHandler ItemSelected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.itemSelected += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.itemSelected -= value;
            }
        }
        /// <summary>
        /// Disposes the container when one exists, then the base control, which in turn disposes
        /// the child editors it holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Sets the control's name and a 376 by 21 size with no padding or margin, with layout
        /// suspended while these are set.
        /// </summary>
        public void InitializeComponent()
        {
            base.SuspendLayout();
            base.Name = "AttributeValue";
            base.Size = new Size(376, 21);
            base.Padding = new Padding(0);
            base.Margin = new Padding(0);
            base.ResumeLayout(false);
        }
        /// <summary>
        /// Only the text editor starts out visible and enabled; the other four start hidden and
        /// disabled. The lookup editor's link-click and selecting events are wired here to
        /// OnLookupChanged and OnItemSelected.
        /// </summary>
        public void InitializeEditors()
        {
            this.TextView = new TextControl();
            this.TextView.Dock = DockStyle.Fill;
            this.TextView.Padding = new Padding(0);
            this.BooleanView = new BooleanCheckBoxControl();
            this.BooleanView.Padding = new Padding(0);
            this.BooleanView.Dock = DockStyle.Fill;
            this.BooleanView.Visible = false;
            this.BooleanView.Enabled = false;
            this.EnumView = new PicklistControl();
            this.EnumView.Padding = new Padding(0);
            this.EnumView.Dock = DockStyle.Fill;
            this.EnumView.Visible = false;
            this.EnumView.Enabled = false;
            this.LookupView = new LookupControl();
            this.LookupView.Padding = new Padding(0);
            this.LookupView.Dock = DockStyle.Fill;
            this.LookupView.Visible = false;
            this.LookupView.Enabled = false;
            this.LookupView.ValueLinkClicked += new EventHandler(this.OnLookupChanged);
            this.LookupView.Selecting += new LookupEventHandler(this.OnItemSelected);
            this.DateView = new DateTimeControl();
            this.DateView.Padding = new Padding(0);
            this.DateView.Dock = DockStyle.Fill;
            this.DateView.Visible = false;
            this.DateView.Enabled = false;
            base.Controls.Add(this.TextView);
            base.Controls.Add(this.BooleanView);
            base.Controls.Add(this.EnumView);
            base.Controls.Add(this.LookupView);
            base.Controls.Add(this.DateView);
        }

        /// <summary>
        /// Hides and disables every editor. ShowAttributeEditor calls this first, so afterwards at
        /// most the editor it chooses is shown.
        /// </summary>
        public void HideAllEditors()
        {
            this.TextView.Visible = false;
            this.TextView.Enabled = false;
            this.BooleanView.Visible = false;
            this.BooleanView.Enabled = false;
            this.DateView.Visible = false;
            this.DateView.Enabled = false;
            this.LookupView.Visible = false;
            this.LookupView.Enabled = false;
            this.EnumView.Visible = false;
            this.EnumView.Enabled = false;
        }

        public void ShowAttributeEditor(IRowCollection path,
            object value)
        {
            this.HideAllEditors();
            // Without a path there is no attribute to choose by, so the text editor is shown and
            // its value is left as it was.
            if (path == null)
            {
                this.currentView = this.TextView;
                this.TextView.Visible = true;
                return;
            }
            // The as cast gives null when value is not an EntityKey, and the lookup cases below
            // treat that the same as a missing key.
            EntityKey hostValueObject =
                value as EntityKey;
            // Only the last hop of the path decides which editor is used.
            AttributeDef czMeta = path.Last;
            switch (czMeta.DataKind)
            {
                // For lookup the attribute is passed as an AggregatingRecord, and for set as an
                // EntityAttributeBase; a failed cast hands the editor null.
                case "lookup":
                    this.currentView = this.LookupView;
                    this.LookupView.AttributeValue = czMeta as AggregatingRecord;
                    // A missing key gives a reference to no record instead of leaving Value null.
                    if (EntityKey.AreEqual(hostValueObject, null))
                    {
                        this.LookupView.Value = new RecordReference((DomainObject)null);
                        break;
                    }
                    this.LookupView.Value = new RecordReference(
                        hostValueObject);
                    break;

                case "set":
                    this.currentView = this.LookupView;
                    this.LookupView.AttributeValue = czMeta as EntityAttributeBase;
                    if (EntityKey.AreEqual(hostValueObject, null))
                    {
                        this.LookupView.Value = new RecordReference((DomainObject)null);
                        break;
                    }
                    this.LookupView.Value = new RecordReference(
                        hostValueObject);
                    break;

                // The picklist takes the attribute as its source, and the raw value wrapped
                // together with that attribute as its selection.
                case "enum":
                    this.currentView = this.EnumView;
                    this.EnumView.Source = czMeta;
                    this.EnumView.Selected = new EnumValue(
                        czMeta, value);
                    break;

                // ShowValueEditor makes its own editor visible, so this case returns instead of
                // breaking to the lines below.
                default:
                    this.ShowValueEditor(
                        czMeta.DataKind, value);
                    return;
            }
            // Reached only for the lookup, set and enum cases.
            this.currentView.HostControl.Visible = true;
            this.currentView.HostControl.Enabled = true;
        }

        /// <summary>
        /// boolean and datetime get their own editors; any other name falls to the text editor,
        /// which receives the type name as its Value and the value wrapped with that name as its
        /// Content. Called on its own, this does not hide the editor shown before.
        /// </summary>
        public void ShowValueEditor(string typeName,
            object value)
        {
            switch (typeName)
            {
                case "boolean":
                    this.currentView = this.BooleanView;
                    this.BooleanView.Value = new BooleanValue(value);
                    break;

                case "datetime":
                    this.currentView = this.DateView;
                    this.DateView.DateValue = new DateTimeValue(value);
                    break;

                default:
                    this.currentView = this.TextView;
                    this.TextView.Value = typeName;
                    this.TextView.Content =
                        new TypedTextValue(typeName, value);
                    break;
            }
            this.currentView.HostControl.Visible = true;
            this.currentView.HostControl.Enabled = true;
        }

        /// <summary>
        /// Passes the lookup editor's attribute as the sender in place of the original sender,
        /// together with the unchanged closing arguments.
        /// </summary>
        public void OnItemSelected(object sender,
            ClosingArgs arg)
        {
            if (this.itemSelected != null)
                this.itemSelected(this.LookupView.AttributeValue, arg);
        }

        /// <summary>
        /// The sender must be the lookup editor, as wired in InitializeEditors. ValueChanged is
        /// raised with the referenced record, and nothing happens when the reference is null or no
        /// handler is subscribed.
        /// </summary>
        public void OnLookupChanged(object sender, EventArgs e)
        {
            LookupControl hungry = sender as LookupControl;
            RecordReference sel = hungry.Value;
            if ((sel != null) && (this.valueChanged != null))
                this.valueChanged(sel.RecordValue);
        }
    }
}
