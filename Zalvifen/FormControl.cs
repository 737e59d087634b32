/*
 * Hosts a form item's rendered tabs and fields inside a WinForms user control. Attaching a
 * FormItem stores it in Form and has it render and lay out its tabs into this control, and each
 * resize lays the tabs out again. Field values move between a DomainObject and the controls
 * through ApplyFieldsTo and RenderFieldsFrom, both handled by the form. Child controls report
 * changes through the Handle methods, which forward to virtual hooks that are empty here.
 * ControlMap, Documents and CurrentDocumentValue are the shared state; most methods read Form, so
 * the form must be attached before they are called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalvifen
{
    /// <summary>
    /// User control that displays the tabs and fields of a form item.
    /// </summary>
    public class FormControl : UserControl, IRootProvider
    {
        /// <summary>
        /// Backing delegate for the Selected event, invoked by RaiseSelected; it is null while
        /// nobody subscribes.
        /// </summary>
        public ChangedEventHandler                           SelectedHandler;
        /// <summary>
        /// Backing delegate for the Refreshed event, invoked by RaiseRefreshed.
        /// </summary>
        public NotifyEventHandler                            RefreshedHandler;

        /// <summary>
        /// The same instance is returned by IRootProvider.Root and by Children2.
        /// </summary>
        public PairDictionary                                Children                           = new PairDictionary();
        /// <summary>
        /// Keys are sender controls; HandleValueChanged reads the value as a FileNode. A sender
        /// that was never registered yields null, because Hashtable returns null for a missing key.
        /// </summary>
        public Hashtable                                     ControlMap                         = new Hashtable();
        /// <summary>
        /// FindDocument casts every element to HtmlEditor, so the list must hold only editors,
        /// which AddDocument enforces.
        /// </summary>
        public ArrayList                                     Documents                          = new ArrayList();
        public FormItem                                      Form                               = null;
        /// <summary>
        /// RaiseSelected overwrites this; a sender that is not an HtmlEditor sets it to null.
        /// </summary>
        public HtmlEditor                                    CurrentDocumentValue               = null;

        public  bool                                         HighlightFlag                       = false;
        public  bool                                         DirtyFlag                           = false;
        /// <summary>
        /// RenderFieldsFrom sets this back to false.
        /// </summary>
        public  bool                                         DetachPending                       = false;
        /// <summary>
        /// PlaceInControl resets this to false.
        /// </summary>
        public  bool                                         ModifiedFlag                        = false;
        /// <summary>
        /// Source of NextId: the first read returns 100, the next returns 101, and so on.
        /// </summary>
        public  int                                          IdCounter                           = 100;
        public  System.ComponentModel.Container              Components                          = null;

        /// <summary>
        /// The theme font is set after InitializeComponent, so it replaces any font applied from
        /// resources.
        /// </summary>
        protected FormControl():base()
        {
            InitializeComponent();
            this.Font = Theme.AltFont;
        }

        /// <summary>
        /// Chains to the base setup first, so the tabs are rendered onto an initialised control.
        /// </summary>
        public FormControl(FormItem form)
            : this()
        {
            AttachToForm(form);
        }

        PairDictionary IRootProvider.Root { get { return this.Children; } }

        public PairDictionary Children2
        {
            get
            {
                return this.Children;
            }
        }

        public bool IsHighlighted
        {
            get
            {
                return this.HighlightFlag;
            }
            set
            {
                this.HighlightFlag = value;
            }
        }

        public bool IsDirty
        {
            get
            {
                return this.DirtyFlag;
            }
            set
            {
                this.DirtyFlag = value;
            }
        }

        public bool HasDocuments()
        {
            return this.Documents.Count > 0;
        }

        public void AddDocument(HtmlEditor document)
        {
            this.Documents.Add(document);
        }

        public void RemoveDocument(HtmlEditor document)
        {
            this.Documents.Remove(document);
        }

        /// <summary>
        /// Returns the first editor whose Document compares equal with ==; returns null if there is
        /// none or the list is empty.
        /// </summary>
        public HtmlEditor FindDocument(System.Windows.Forms.HtmlDocument document)
        {
            foreach (HtmlEditor item in Documents)
            {
                if (document == item.Document)
                {
                    return item;
                }
            }

            return null;
        }

        public HtmlEditor CurrentDocument
        {
            get
            {
                return this.CurrentDocumentValue;
            }

            set
            {
                this.CurrentDocumentValue = value;
            }
        }

        public new FormItem ParentForm
        {
            get
            {
                return this.Form;
            }
        }

        /// <summary>
        /// False when no form is attached; otherwise the form validates this control.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return Form != null ? Form.IsValid(this) : false;
            }
        }

        public bool IsModified
        {
            get
            {
                return this.ModifiedFlag;
            }
            set
            {
                this.ModifiedFlag = value;
            }
        }

        /// <summary>
        /// Reading this getter consumes an id, because it returns the current counter and then
        /// increments it.
        /// </summary>
        public int NextId
        {
            get
            {
                return IdCounter++;
            }
        }

        /// <summary>
        /// Only TextCellEditor controls with IsUrl set, in line sections on every tab, are
        /// affected. Passing false sets IsPassword to true, so those values are masked.
        /// </summary>
        public void SetEditable(bool editable)
        {
            foreach (Section section in Form.TabList)
            {
                foreach (ReportSection item in section.Items)
                {
                    if (item.IsLineSection)
                    {
                        foreach (FormCell cell in item.Cells)
                        {
                            TextCellEditor editor = cell.GetControl(this) as TextCellEditor;

                            if (editor != null && editor.IsUrl)
                            {
                                editor.IsPassword = !editable;
                            }
                        }
                    }
                }
            }
        }

        public void FocusFirst()
        {
            FocusControlAt(0);
        }

        /// <summary>
        /// The index is a zero-based position in Form.TabList: index 1 skips the first tab and
        /// stops at the second.
        /// </summary>
        public void FocusControlAt(int index)
        {
            int cnt = 0;
            Section tab = null;

            foreach (Section item in Form.TabList)
            {
                if (cnt == index)
                {
                    tab = item;
                    break;
                }
                cnt++;
            }

            // Gives focus to the first enabled text or HTML control found in line sections,
            // checking text before HTML within each cell, and stops there. If no such control
            // exists, focus is left unchanged.
            foreach (ReportSection item in tab.Items)
            {
                if (item.IsLineSection)
                {
                    foreach (FormCell cell in item.Cells)
                    {
                        TextControl text = cell.GetControl(this) as TextControl;

                        if (text != null && text.Enabled)
                        {
                            text.Focus();
                            return;
                        }

                        HtmlControl html = cell.GetControl(this) as HtmlControl;

                        if (html != null && html.Enabled)
                        {
                            html.Focus();
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Components is disposed only on the managed disposing path; the base class is always
        /// called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (Components != null)
                {
                    Components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormControl));
            this.SuspendLayout();
            // 
            // FormControl
            // 
            this.Name = "FormControl";
            resources.ApplyResources(this, "$this");

            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Form is assigned before rendering, so OnSizeChanged and OnPaint see an attached form.
        /// Suspending layout means the controls RenderTabs adds are arranged by LayoutTabs rather
        /// than after each addition. ResumeLayout(false) does not force a layout pass afterwards.
        /// </summary>
        public void AttachToForm(FormItem form)
        {
            Form = form;

            this.SuspendLayout();
            form.RenderTabs(this);
            form.LayoutTabs(this);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layout on the container is suspended while the control is docked, named and added.
        /// ResumeLayout() then performs the pending layout once.
        /// </summary>
        public void PlaceInControl(Control containerControl, string name, int index)
        {
            containerControl.SuspendLayout();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = name;
            IsModified = false;
            this.TabIndex = index;
            containerControl.Controls.Add(this);
            containerControl.ResumeLayout();
        }

        /// <summary>
        /// Hook reached from HandleSelectionChanged and NotifyChildChanged; it does nothing unless
        /// overridden.
        /// </summary>
        public virtual void OnItemChanged(EntityKey key)
        {

        }

        /// <summary>
        /// Hook reached from HandleValueChanged, and only with a non-null file path.
        /// </summary>
        public virtual void OnValueChanged(string value)
        {

        }

        /// <summary>
        /// Hook reached through InvokeDataBound.
        /// </summary>
        public virtual void OnDataBound(AttributeDef attribute, ClosingArgs args)
        {

        }

        /// <summary>
        /// Returns no editor unless a derived class overrides it.
        /// </summary>
        public virtual IExtendedPanelHost CreateEditor(SimpleAttribute attribute)
        {
            return null;
        }

        /// <summary>
        /// By default the root view is the query the attached form creates.
        /// </summary>
        public virtual QueryPlan GetRootView()
        {
            return Form.CreateQuery();
        }

        /// <summary>
        /// The caption is taken from the form's DisplayName once, at load time.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Form != null) this.Text = Form.DisplayName;
        }

        /// <summary>
        /// Copies values from this control's fields into the domain object, using the form's logic.
        /// </summary>
        public void ApplyFieldsTo(DomainObject domainObject)
        {
            Form.ApplyFields(this, domainObject);
        }

        /// <summary>
        /// Fills the fields from the domain object, then clears DetachPending.
        /// </summary>
        public void RenderFieldsFrom(DomainObject domainObject)
        {
            Form.RenderFields(this, domainObject);
            DetachPending = false;
        }

        public void InvokeDataBound(AttributeDef attribute, ClosingArgs args)
        {
            this.OnDataBound(attribute, args);
        }

        /// <summary>
        /// Forwards only when the sender is a LookupControl with a non-null Value, passing on its
        /// RecordValue; any other sender is ignored.
        /// </summary>
        public void HandleSelectionChanged(object sender, System.EventArgs @event)
        {
            if (sender is LookupControl)
            {
                LookupControl control = sender as LookupControl;
                RecordReference reference = control.Value;

                if (reference != null)
                {
                    this.OnItemChanged(reference.RecordValue);
                }
            }
        }

        public void HandleValueChanged(object sender, System.EventArgs @event)
        {
            if (sender is FileSelectorControl2)
            {
                // The sender must have been registered in ControlMap with a FileNode, otherwise
                // the change is ignored. A null path is not forwarded.
                FileSelectorControl2 control = sender as FileSelectorControl2;
                FileNode node = (FileNode)ControlMap[sender];

                if (node == null)
                {
                    return;
                }

                if (control.FilePath != null)
                {
                    this.OnValueChanged(control.FilePath);
                }
            }
        }

        public void HandleEditorChanged(object sender, System.EventArgs @event)
        {
            FormCell cell = (FormCell)ControlMap[sender];
        }

        /// <summary>
        /// Lets outside code trigger the same OnItemChanged hook that lookup selections use.
        /// </summary>
        public void NotifyChildChanged(EntityKey key)
        {
            OnItemChanged(key);
        }

        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
        {
            base.OnLayout(e);
        }

        /// <summary>
        /// Tabs are laid out again on every resize once a form is attached.
        /// </summary>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);

            if (Form != null) Form.LayoutTabs(this);
        }

        /// <summary>
        /// When no form is attached, draws a one-pixel border and a prompt at (10,10). The
        /// rectangle uses Width - 1 and Height - 1 so its right and bottom edges fall inside the
        /// client area. The pen and brush are disposed after drawing.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            SolidBrush brush = null; Pen blackPen = null;

            if (Form == null)
            {
                blackPen = new Pen(Color.Indigo, 1);

                e.Graphics.DrawRectangle(blackPen, 0, 0, this.Width - 1, this.Height - 1);

                brush = new SolidBrush(Color.Black);

                e.Graphics.DrawString("Please specify a form and object", this.Font, brush, new PointF(10, 10));

                brush.Dispose();
                blackPen.Dispose();
            }
        }

        /// <summary>
        /// The accessors store subscribers in the public SelectedHandler field.
        /// </summary>
        public event ChangedEventHandler Selected
        {
            add
            {
                SelectedHandler += value;
            }
            remove
            {
                SelectedHandler -= value;
            }
        }

        public event NotifyEventHandler Refreshed
        {
            add
            {
                RefreshedHandler += value;
            }
            remove
            {
                RefreshedHandler -= value;
            }
        }

        /// <summary>
        /// The current document is recorded before subscribers run, so handlers that read
        /// CurrentDocument see the sender.
        /// </summary>
        public void RaiseSelected(object sender, System.EventArgs args)
        {
            CurrentDocumentValue = sender as HtmlEditor;

            if (SelectedHandler != null)
            {
                SelectedHandler(sender, args);
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers.
        /// </summary>
        public void RaiseRefreshed(object sender, System.EventArgs args)
        {
            if (RefreshedHandler != null)
            {
                RefreshedHandler(sender, args);
            }
        }
    }
}
