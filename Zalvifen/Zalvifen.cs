/*
 * Supplies Windows Forms pieces and model helpers for building and editing data-view filters. A
 * picklist control, an OR group panel and a modal filter editor turn user choices into constraint
 * objects, and the editor seeds its designer from a view definition parsed out of the data view's
 * tooltip text. AttributePath chains attribute steps and checks that each step starts where the
 * previous one ends. IdentityKey and EntityKey provide hashing and equality for lookups. A date
 * filter expands into a pair of bounded conditions, and the remaining small classes handle removal
 * from a workspace and flicker-free list painting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;


using System.Drawing;
using System.Drawing.Design;
using System.IO;

using System.Web;


namespace Zalvifen
{
    #region PicklistDesignControl
    /// <summary>
    /// User control that lets a user pick one of an attribute's enumerated options from a docked
    /// combo box, wraps the choice as an EnumValue for its panel host, and marks itself dirty
    /// whenever the selection changes.
    /// </summary>
    public class PicklistDesignControl : UserControl, IPanelHost
    {
        public PicklistDesignControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes straight through to the inner combo box, so callers can switch from the Simple
        /// style set in InitializeComponent to a drop-down style after construction.
        /// </summary>
        public System.Windows.Forms.ComboBoxStyle ComboStyle
        {
            get { return ValueComboBox.DropDownStyle; }
            set { ValueComboBox.DropDownStyle = value;  }
        }
      
        /// <summary>
        /// Setting this replaces every combo item with the entries of value.EnumSet; the setter
        /// dereferences value, so it must not be null, and any earlier selection is lost with the
        /// cleared items.
        /// </summary>
        public AttributeDef Source
        {
            get { return SourceValue; }
            set {
                SourceValue = value;
                ValueComboBox.Items.Clear();

                foreach (AttributeMetadata pv in value.EnumSet)
                    ValueComboBox.Items.Add(pv);
            }
        }

        /// <summary>
        /// The getter builds a new EnumValue around the current item on each read, so two reads
        /// give distinct wrappers; the setter selects by value.Option, which should be one of the
        /// AttributeMetadata items loaded through Source.
        /// </summary>
        public EnumValue SelectedValue
        {
            get { return new EnumValue((AttributeMetadata)ValueComboBox.SelectedItem); }
            set { ValueComboBox.SelectedItem = value.Option; }
        }
        #region IPanelHost Members

        UserControl IPanelHost.HostControl
        {
            get { return this; }
        }

        /// <summary>
        /// Hands the host the freshly wrapped selection, so each read reflects the combo box's
        /// state at that moment.
        /// </summary>
        IDataHolder IPanelHost.PanelItem
        {
            get
            {
                return this.SelectedValue;
            }
        }

        public bool IsDirty
        {
            get
            {
                return Dirty;
            }
            set
            {
                Dirty = value;
            }
        }
        #endregion

        /// <summary>
        /// The container is only disposed when called from Dispose() rather than a finalizer, and
        /// only if one was assigned, since Components starts as null.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(Components != null)
                {
                    Components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Must run before Source or ComboStyle are used, because it creates ValueComboBox; it also
        /// wires the selection handler that drives IsDirty.
        /// </summary>
        public void InitializeComponent()
        {
            this.ValueComboBox = new DropDownListComboBox();
            this.SuspendLayout();
            // 
            // ValueComboBox
            // 
            this.ValueComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.ValueComboBox.Location = new System.Drawing.Point(0, 0);
            this.ValueComboBox.Name = "cboValue";
            this.ValueComboBox.Size = new System.Drawing.Size(352, 21);
            this.ValueComboBox.TabIndex = 0;
            this.ValueComboBox.TabStop = false;
            this.ValueComboBox.SelectedIndexChanged += new System.EventHandler(this.ValueSelectionChanged);
            // 
            // PicklistDesignControl
            // 
            this.Controls.Add(this.ValueComboBox);
            this.Name = "PicklistDesignControl";
            this.Size = new System.Drawing.Size(352, 25);
            this.ResumeLayout(false);
        }
        #endregion

        public void ValueSelectionChanged(object sender, EventArgs e)
        {
            // Dirty is set before raising Validated, so handlers of that event already see IsDirty
            // as true.
            this.IsDirty = true;

            // Reuses the control's Validated event as the change notification, so listeners hear
            // about every selection change, not only about focus-driven validation.
            this.OnValidated(e);
        }

        public System.Windows.Forms.ComboBox ValueComboBox;
        public AttributeDef SourceValue;

        public bool Dirty = false;
        public Container Components = null;
    }


    #endregion

    #region AppException

    /// <summary>
    /// Serializable together with the SerializationInfo constructor below, so the exception can be
    /// rebuilt when deserialized across boundaries.
    /// </summary>
    [Serializable()]
    public class AppException : FormattedException3
    {
        #region Construction

        public AppException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards a format string and its arguments to the base exception, for example ("{0}
        /// missing", "Name").
        /// </summary>
        public AppException(string msg, params object[] args)
            : base(msg, args)
        {

        }
        #endregion
    }
    #endregion

    #region OrCondition
    /// <summary>
    /// Constraint group panel whose visible selector reads "OR" and whose Painter combines every
    /// child item into one OR constraint.
    /// </summary>
    public class OrCondition : ConstraintGroupPanel
    {
        #region Construction
        public OrCondition()
        {
            Selector.Text = "OR";
            Selector.Visible = true;
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, because the value is
        /// computed from the children on each read and has nothing to store.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IFolderController Painter
        {
            get
            {
                // A new OrConstraint is built on every get from the current child items, so edits
                // made later are picked up; the cast requires ChildItems to be usable as
                // IEnumerable of IFolderController.
                OrConstraint filter = new OrConstraint((IEnumerable<IFolderController>)this.Content.ChildItems);

                return filter;
            }
        }
        #endregion
    }
    #endregion

    #region FilterEditorForm
    public class FilterEditorForm : Form
    {
        /// <summary>
        /// InitializeLayout runs first because the later lines configure ConstraintPanel and
        /// ConstraintList, which it creates. The view definition is then parsed from the data
        /// view's Tooltip string as XML through a CacheClone metadata store, and its DataViewEntity
        /// becomes the designer's model.
        /// </summary>
        public FilterEditorForm(ViewWrapper oDataView)
        {
            this.InitializeLayout();
            DataView = oDataView;
            MetadataStore cache = new CacheClone();
            ViewDefinition view = cache.ReadDataView(XmlStringReader.ToXmlReader(new XmlStringReader(oDataView.Tooltip)));
            this.BackColor = PimSettingsStore.DefaultBackColor;
            this.Font = PimSettingsStore.PimFont;
            ConstraintPanel.Text = "Constraints";
            ConstraintList.Model = view.DataViewEntity;
            // Menu items are added in order: an entity-based check set first, then group and
            // OR-group items, which both receive the same MenuItems collection they are being
            // added to.
            ConstraintList.MenuItems.Add(new ConditionCheckSet(view.DataViewEntity));
            ConstraintList.MenuItems.Add(new ConditionGroup(ConstraintList.MenuItems));
            ConstraintList.MenuItems.Add(new OrCondition2(ConstraintList.MenuItems));
        }

        #region Properties
        /// <summary>
        /// Reads and writes the designer's conditions directly, so a value assigned before the
        /// dialog is shown is what the user edits.
        /// </summary>
        public ConstraintList Filter        
        {
            get { return ConstraintList.Conditions; }
            set { ConstraintList.Conditions = value; }
        }
        #endregion

        /// <summary>
        /// Serializes the current conditions under a "filter" element into a string XML writer; the
        /// button's DialogResult of OK is what ends a modal ShowDialog.
        /// </summary>
        public void OkClick(object sender, EventArgs e)
        {
            StringXmlWriter writer = new StringXmlWriter();
            Filter.WriteXml(writer, "filter");
        }

        #region IDisposable members
        protected override void Dispose(bool disposing)
        {
            if (disposing && Components != null)
            {
                Components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Builds the form's controls; the SuspendLayout calls are balanced by the ResumeLayout
        /// calls at the end so that the anchors and docking are applied once, after all sizes are
        /// set.
        /// </summary>
        public void InitializeLayout()
        {
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton = new System.Windows.Forms.Button();
            this.ConstraintPanel = new Zalvifen.CaptionedPanel();
            this.ConstraintList = new Zalvifen.ConstraintDesigner();
            this.ConstraintPanel.Content.SuspendLayout();
            this.ConstraintPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkButton
            // 
            this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            // Setting DialogResult makes a click close a modal dialog with OK without any extra
            // code; the Click handler above still runs first.
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(502, 531);
            this.OkButton.Name = "btnOK";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 1;
            this.OkButton.Text = "OK";
            this.OkButton.UseVisualStyleBackColor = true;
            // The Click handler is hooked here, so OkClick runs for every OK press that closes the
            // dialog.
            this.OkButton.Click += new System.EventHandler(this.OkClick);
            // 
            // CancelButton
            // 
            this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelButton.Location = new System.Drawing.Point(583, 531);
            this.CancelButton.Name = "btnCancel";
            this.CancelButton.Size = new System.Drawing.Size(75, 23);
            this.CancelButton.TabIndex = 1;
            this.CancelButton.Text = "Cancel";
            this.CancelButton.UseVisualStyleBackColor = true;
            // 
            // ConstraintPanel
            // 
            this.ConstraintPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // The designer is placed inside the captioned panel's content area and fills it, so
            // resizing the panel resizes the constraint list.
            this.ConstraintPanel.Content.Controls.Add(this.ConstraintList);
            this.ConstraintPanel.Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConstraintPanel.Content.Location = new System.Drawing.Point(1, 26);
            this.ConstraintPanel.Content.Name = "ContentPanel";
            this.ConstraintPanel.Content.Size = new System.Drawing.Size(644, 486);
            this.ConstraintPanel.Content.TabIndex = 1;
            this.ConstraintPanel.Location = new System.Drawing.Point(16, 12);
            this.ConstraintPanel.Name = "constraintPanel";
            this.ConstraintPanel.Padding = new System.Windows.Forms.Padding(1);
            this.ConstraintPanel.IsCaptionVisible = true;
            this.ConstraintPanel.IsHighlighted = false;
            this.ConstraintPanel.Size = new System.Drawing.Size(646, 513);
            this.ConstraintPanel.TabIndex = 5;
            // 
            // ConstraintList
            // 
            this.ConstraintList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConstraintList.Location = new System.Drawing.Point(0, 0);
            this.ConstraintList.Name = "constraintList";
            this.ConstraintList.Size = new System.Drawing.Size(644, 486);
            this.ConstraintList.TabIndex = 0;
            // 
            // FilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(670, 566);
            this.Controls.Add(this.ConstraintPanel);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.OkButton);
            this.Name = "FilterEditor";
            this.Text = "Filter Editor";
            this.ConstraintPanel.Content.ResumeLayout(false);
            this.ConstraintPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The data view whose tooltip text held the view definition parsed in the constructor.
        /// </summary>
        public ViewWrapper DataView;
        public ConstraintDesigner ConstraintList;
        public Button OkButton;
        public new Button CancelButton;
        public CaptionedPanel ConstraintPanel;
        public System.ComponentModel.IContainer Components = null;
    }
    #endregion

    #region IdentityKey
    /// <summary>
    /// Wraps an object so that dictionary or set lookups match on object identity rather than on
    /// the object's own Equals.
    /// </summary>
    public class IdentityKey
    {

        public IdentityKey(object value)
        {
            // A null value is rejected here because GetHashCode dereferences Value.
            DebugAssert.AssertTrue(value != null);
            this.Value = value;
        }

        #region GetHashCode/Equals

        public override int GetHashCode()
        {
            // Hashing through the object's own GetHashCode stays consistent with the identity
            // comparison, since the same reference always yields the same hash.
            return Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            IdentityKey vOther = obj as IdentityKey;

            // Two keys are equal only when they wrap the very same instance; for example, two
            // distinct strings with the same text make different keys.
            return vOther != null && ReferenceEquals(this.Value, vOther.Value);
        }

        #endregion


        #region Fields
        public System.Object Value;
        #endregion

    }
    #endregion

    #region CachedRecord [class]
    /// <summary>
    /// Relationship whose Entity is read from the metadata cache by its FromAttributeId.
    /// </summary>
    public class CachedRecord : Relationship
    {
        internal CachedRecord(Guid id, MetadataStore cache)
            : base(id, cache)
        {

        }

        public AggregatingRecord Entity
        {
            // The cast throws if the fetched value is some other non-null type.
            get { return (AggregatingRecord)CacheValue.FetchAttribute(FromAttributeId); }
        }

        
    }
    #endregion

    #region AttributePath
    /// <summary>
    /// Ordered chain of attribute steps in which each step must start at the entity where the
    /// previous step ends. It can be built from steps, from another row collection, or by parsing
    /// dotted or semicolon-separated attribute names against a starting entity.
    /// </summary>
    public class AttributePath : IEnumerable<AttributeDef>, IRowCollection
    {
        #region Builtin
        /// <summary>
        /// Separator used when joining step names in Path; parsing also accepts '.' through
        /// Delimiters.
        /// </summary>
        public const char StepSeparator = ';';
        public static readonly char[] Delimiters = new char[] { '.', ';' };
        #endregion

        #region Fields
        public List<AttributeDef> Steps = new List<AttributeDef>();
        /// <summary>
        /// Turns true once any LazyEntityCollection step is appended through AddStep, and it is
        /// never reset.
        /// </summary>
        public bool HasStatic = false;
        #endregion

        #region Construction
        public AttributePath(params AttributeDef[] steps)
            : this((IEnumerable<AttributeDef>)steps)
        {
        }

        public AttributePath(IEnumerable<AttributeDef> steps)
        {
            foreach (AttributeDef step in steps)
                AddStep(step);
        }

        /// <summary>
        /// The first string is parsed from the given entity. Each further string starts from the
        /// entity of the current last step when one exists, otherwise again from the given entity,
        /// although AddSteps switches to the last step's ActiveKey anyway.
        /// </summary>
        public AttributePath(Entity entity, string attributeSteps, params string[] additionalSteps)
        {

            AddSteps(entity, attributeSteps);
            foreach (string step in additionalSteps)
                AddSteps(AttributeDef.IsDifferentFrom(this.Last2, null) ? this.Last2.Entity : entity, step);
        }

        public AttributePath(IRowCollection compositeAttribute)
        {
            foreach (AttributeDef step in compositeAttribute)
                AddStep(step);
        }
        #endregion

        #region IEnumerable Members
        IEnumerator<AttributeDef> IEnumerable<AttributeDef>.GetEnumerator()
        {
            return (IEnumerator<AttributeDef>)Steps.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Steps.GetEnumerator();
        }
        #endregion

        #region Accessors
        public List<AttributeDef> StepList
        {
            get { return this.Steps; }
        }

        public int Count
        {
            get { return this.Steps.Count; }
        }

        public bool IsStaticChain
        {
            get { return this.HasStatic; }
        }

        public AttributeDef this[int index]
        {
            get { return this.Steps[index]; }
        }

        /// <summary>
        /// Joins the step names in order, placing the separator text taken from f.Next before each
        /// name.
        /// </summary>
        public string Path
        {
            get
            {
                StringBuilder sb = new StringBuilder(1024);
                AlternatingValue f = new AlternatingValue(string.Empty, new string(AttributePath.StepSeparator, 1));

                foreach (AttributeDef oStep in this.Steps)
                {
                    sb.Append(f.Next);
                    sb.Append(oStep.Name);
                }

                return sb.ToString();
            }
        }

        public AttributeDef First3
        {
            get { return this.Steps.Count > 0 ? this.Steps[0] : null; }
        }

        /// <summary>
        /// A trailing LazyEntityCollection is replaced by the last step of its own source, so the
        /// result may differ from this[Count - 1]; null is returned for an empty path.
        /// </summary>
        public AttributeDef Last2
        {
            get
            {
                if (this.Steps.Count == 0)
                    return null;

                AttributeDef rvalue = this.Steps[this.Steps.Count - 1];
                
                if (rvalue is LazyEntityCollection)
                    return DataTypeUtil.CastTo<LazyEntityCollection>(rvalue).Source.Last;

                return rvalue;
            }
        }

        /// <summary>
        /// Returns the DataKind of the resolved last step and throws on an empty path, since Last2
        /// is then null.
        /// </summary>
        public string LastName
        {
            get { return this.Last2.DataKind; }
        }
        string IRowCollection.Title { get { return Path; } }
        string IRowCollection.Key { get { return LastName; } }
        AttributeDef IRowCollection.First { get { return First3; } }
        AttributeDef IRowCollection.Last { get { return Last2; } }
        int IRowCollection.Size { get { return Count; } }
        /// <summary>
        /// Maps the interface's IsEmpty to whether a LazyEntityCollection step was added, not to
        /// Count being zero.
        /// </summary>
        bool IRowCollection.IsEmpty { get { return IsStaticChain; } }
        #endregion

        #region Methods
        /// <summary>
        /// Inserts the specified attribute as the first step.
        /// </summary>
        /// <param name="newFirst">Attribute step to insert.</param>
        public void PrependStep(AttributeDef newFirst)
        {
            // An empty path accepts any first step. Otherwise the new step must be a
            // BranchSelector whose ActiveKey is the current first step's entity, or a
            // SessionException is thrown.
            if (AttributeDef.IsDifferentFrom(this.First3, null))
            {
                BranchSelector oBranchSelector = newFirst as BranchSelector;

                if (oBranchSelector == null)
                    throw new SessionException("{0} is not a static associate to form a composite attribute.", newFirst.Name);

                if (this.First3.Entity != oBranchSelector.ActiveKey)
                    throw new SessionException("The entity of {0} does not the end of composite attribute.", newFirst.Name);
            }

            this.Steps.Insert(0, newFirst);
        }

        /// <summary>
        /// Parses and adds the specified attribute sequence to the attribute
        /// steps of this Compossite Aattributes.
        /// </summary>
        /// <param name="entity">The beginning entity for parsing the sequence.</param>
        /// <param name="attributeSteps">Attribute steps to add.</param>
        public void AddSteps(Entity entity, string attributeSteps)
        {
            // Empty segments are dropped, so "a..b;c" yields the parts a, b and c.
            string[] parts = attributeSteps.Split(Delimiters, StringSplitOptions.RemoveEmptyEntries);
            foreach (string path in parts)
            {
                // Each part after the first is looked up on the ActiveKey entity of the current
                // last step, which must be a BranchSelector. On an empty path the first part is
                // looked up on the given entity.
                if (AttributeDef.IsDifferentFrom(this.Last2, null))
                {
                    BranchSelector oBranchSelector = this.Last2 as BranchSelector;

                    if (oBranchSelector == null)
                        throw new SessionException("{0} is not a static associate to form a composite attribute.", path);

                    entity = oBranchSelector.ActiveKey;
                }
                
                // The name lookup goes through the entity's Attributes indexer, and AddStep then
                // applies its own link checks.
                this.AddStep(entity.Attributes[path]);
            }
        }

        public void AddStep(AttributeDef newAttribute)
        {
            // A step after a BranchSelector is accepted without an entity check. After a
            // RowSelector the new step's entity must equal its Entity3, and after any other kind
            // of step the chain cannot continue.
            if (AttributeDef.IsDifferentFrom(this.Last2, null))
            {
                if (!(this.Last2 is BranchSelector))
                {
                    if (this.Last2 is RowSelector)
                    {
                        RowSelector oRowSelector = this.Last2 as RowSelector;

                        if (newAttribute.Entity != oRowSelector.Entity3)
                            throw new SessionException("The entity of {0} does not the end of composite attribute.", newAttribute.Name);
                    }
                    else
                        throw new SessionException("{0} is not a static associate or foreign associate to form a composite attribute.", this.Last2.Name);
                }
            }

            if (newAttribute is LazyEntityCollection)
                HasStatic = true;

            this.Steps.Add(newAttribute);
        }
        #endregion

        #region Operator Overloading
        /// <summary>
        /// Paths are equal when they have the same number of steps and each pair of steps at the
        /// same position is equal by the step's own Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            AttributePath value = obj as AttributePath;

            if (value == null || value.StepList.Count != this.StepList.Count)
                return false;

            for (int index = 0; index < this.StepList.Count; ++index)
            {
                if (!this.StepList[index].Equals(value.StepList[index]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Order-sensitive rolling hash that matches Equals: for step hashes 5 and 7 the result
            // is (0*31+5)*31+7 = 162, while the reversed order gives 7*31+5 = 222.
            int hash = 0;
            foreach (AttributeDef step in this.StepList)
                hash = hash * 31 + (step == null ? 0 : step.GetHashCode());
            return hash;
        }
        #endregion
    }
    #endregion

    #region EntityKey
    /// <summary>
    /// Immutable pairing of an entity with a Guid identifier, hashed and compared on the Guid.
    /// </summary>
    public class EntityKey
    {
        public readonly Entity EntityRef;
        public readonly Guid IdValue;

        public EntityKey(Entity entity, Guid id)
        {
            this.EntityRef = entity;
            this.IdValue = id;
        }

        #region Public Comparers

        /// <summary>
        /// Both helpers delegate to DataTypeUtil.AreEqual, so its handling of nulls applies to
        /// them.
        /// </summary>
        public static bool AreEqual(EntityKey left, EntityKey right)
        {
            return DataTypeUtil.AreEqual(left, right);
        }

        public static bool AreNotEqual(EntityKey left, EntityKey right)
        {
            return !DataTypeUtil.AreEqual(left, right);
        }

        #endregion

        #region Public Properties
        public Entity Entity
        {
            get { return this.EntityRef; }
        }

        public Guid Id
        {
            get { return this.IdValue; }
        }

        #endregion

        /// <summary>
        /// Only the Guid is compared, so keys of different entities with the same Id are equal; a
        /// DomainObject also counts as equal when its Uuid matches this Id.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is EntityKey)
            {
                EntityKey other = obj as EntityKey;

                return other.Id == this.Id;
            }
            else if (obj is DomainObject)
            {
                DomainObject other = obj as DomainObject;

                return other.Uuid == this.Id;
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Hashing the Id alone keeps equal keys in the same hash bucket, as Equals requires.
            return this.Id.GetHashCode();
        }
    }
    #endregion

    #region WboRemover
    /// <summary>
    /// Selection listener that drops one domain object from a workspace's id map whenever the
    /// selection changes.
    /// </summary>
    public class WboRemover : ISelectionListener
    {
        public DomainObject Wbo;

        #region Construction
        public WboRemover(DomainObject wbo)
        {
            Wbo = wbo;
        }
        #endregion

        public void OnSelectionChanged(ModelWorkspace workspace)
        {
            // Removes by the object's Uuid, the key of objectsById, and runs on every selection
            // change it is notified of.
            workspace.objectsById.Remove(Wbo.Uuid);
        }
    }
    #endregion

    #region WithinTodayFilter
    public class WithinTodayFilter : DateTimeFilterBase
    {
        public WithinTodayFilter()
        {
        }

        /// <summary>
        /// Returns a fixed identifier string rather than a readable attribute name.
        /// </summary>
        public override string AttributeName
        {
            get
            {
                return "038c52d7-214d-4f8b-a228-73b09ca39979";
            }
        }

        #region Overrides for DateTimeFilterBase
        /// <summary>
        /// Expands into an AND of two inclusive bounds on the chosen attribute, RelativeDate()
        /// below and RelativeDate(0, 1) above, both conditions keyed by the attribute's Key.
        /// </summary>
        public override IFolderController ResolveTarget(BinaryConstraintControl control)
        {
            IRowCollection oAttribute = control.Attribute;

            IFolderController[] oConditions = new IFolderController[2];
            oConditions[0] = new GreaterOrEqualCondition(oAttribute.Key, new EntityAttributeField(oAttribute), new RelativeDate());
            oConditions[1] = new LessOrEqualCondition(oAttribute.Key, new EntityAttributeField(oAttribute), new RelativeDate(0, 1));

            return new AndFilter(oConditions);
        }

        public override string ToString()
        {
            return "within Today";
        }
        #endregion
    }
    #endregion

    #region DoubleBufferedListView
    /// <summary>
    /// ListView variant that paints through an off-screen buffer and skips the separate background
    /// erase, which reduces flicker on frequent redraws.
    /// </summary>
    public class DoubleBufferedListView : ListView
    {
        public DoubleBufferedListView()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer |
                            ControlStyles.AllPaintingInWmPaint, true);
        }
    }
    #endregion
}
