/*
 * Holds the layout and display metadata of one form cell, read from XML, and builds and positions
 * its Windows Forms controls. ReadXml fills the raw fields and loads a nested section definition
 * into the shared MetadataStore, and Section later resolves that section by id from the same
 * store. Render, for the runtime form, or BuildInPanel, for the designer, creates a label and an
 * editor. Each stores them in the host under this cell with LabelKey and ControlKey and adds them
 * to the section's panel. LayoutIn then reads them back to place them on a two-column grid, so it
 * has to run after one of those builders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Zalvifen
{
    /// <summary>
    /// Identity is the Guid alone: equality and hashing ignore every other field.
    /// </summary>
    public abstract class FormCell
    {
        /// <summary>
        /// Internal, so cells are built inside this assembly, through Create or subclasses; the
        /// cache is kept so the section can be resolved later.
        /// </summary>
        [Marker]
        internal FormCell(System.Guid id, MetadataStore cache)
        {
            IdValue = id;
            CacheValue = cache;
        }

        public System.Guid Id { get { return IdValue; } }

        public MetadataStore Cache { get { return CacheValue; } }

        /// <summary>
        /// Reads the child elements one by one until the reader drops below the starting depth or
        /// the input ends. Each recognised element is parsed through DataTypeUtil.ParseValue by its
        /// type name, and an empty element leaves the field at null, 0 or false. Non-element nodes
        /// and unknown elements are skipped with their subtrees, so extra elements in the XML do
        /// not stop loading.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            int depth = reader.Depth;
            while (!reader.EOF && reader.Depth >= depth)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                    continue;
                }
                string tmpstr;
                ReportSection tmpsct;
                switch (reader.LocalName)
                {
                    case "label":
                        // ReadElementString consumes the whole element and advances the reader, so
                        // these cases need no extra Read, unlike the section case.
                        tmpstr = reader.ReadElementString();
                        LabelValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("string", tmpstr);
                        break;
                    case "celltype":
                        tmpstr = reader.ReadElementString();
                        CellTypeValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("enum", tmpstr);
                        break;
                    case "cellname":
                        tmpstr = reader.ReadElementString();
                        CellNameValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("string", tmpstr);
                        break;
                    case "cellcode":
                        tmpstr = reader.ReadElementString();
                        CellCodeValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "order":
                        tmpstr = reader.ReadElementString();
                        OrderValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "colspan":
                        tmpstr = reader.ReadElementString();
                        ColSpanValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "rowspan":
                        tmpstr = reader.ReadElementString();
                        RowSpanValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "row":
                        tmpstr = reader.ReadElementString();
                        RowValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "col":
                        tmpstr = reader.ReadElementString();
                        ColValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "showlabel":
                        tmpstr = reader.ReadElementString();
                        ShowLabelValue = string.IsNullOrEmpty(tmpstr) ? false : (bool)DataTypeUtil.ParseValue("boolean", tmpstr);
                        break;
                    case "editmask":
                        tmpstr = reader.ReadElementString();
                        EditMaskValue = string.IsNullOrEmpty(tmpstr) ? 0 : (int)DataTypeUtil.ParseValue("integer", tmpstr);
                        break;
                    case "spantype":
                        tmpstr = reader.ReadElementString();
                        SpanTypeValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("enum", tmpstr);
                        break;
                    case "cellexpr":
                        tmpstr = reader.ReadElementString();
                        CellExprValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("memo", tmpstr);
                        break;
                    case "defaultexpr":
                        tmpstr = reader.ReadElementString();
                        DefaultExprValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("memo", tmpstr);
                        break;
                    case "sampletext":
                        tmpstr = reader.ReadElementString();
                        SampleTextValue = string.IsNullOrEmpty(tmpstr) ? null : (string)DataTypeUtil.ParseValue("string", tmpstr);
                        break;
                    case "section":
                        // Guid.Empty is passed as the fallback when the id attribute is missing or
                        // not a Guid.
                        SectionId = DataTypeUtil.ToGuidOrDefault(reader.GetAttribute("id"), Guid.Empty);
                        tmpstr = reader.GetAttribute("type");
                        // The nested section goes into the shared cache only when the element has
                        // content, a non-empty id and a type. Otherwise only the id is kept, and
                        // Section later fetches whatever the cache holds under it.
                        if (XmlHelper.AdvanceToChild(reader))
                        {
                            if (SectionId != Guid.Empty && tmpstr != null)
                            {
                                tmpsct = CacheValue.GetOrCreateSection(SectionId, tmpstr);
                                tmpsct.ReadXml(reader);
                            }
                        }
                        reader.Read();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
        }

        public abstract void Accept(QueryPlan plan);

        /// <summary>
        /// Subclasses supply the editor for the runtime form (used by Render) and for the designer
        /// (used by BuildInPanel).
        /// </summary>
        public abstract IExtendedPanelHost CreateEditor(FormControl form);

        public abstract IExtendedPanelHost CreateEditorInLayout(FormDesignControl designer);

        /// <summary>
        /// Equal when both are the same reference, including both null, or when both are non-null
        /// with the same Id; null against non-null is unequal.
        /// </summary>
        public static bool operator ==(FormCell left, FormCell right)
        {
            if (ReferenceEquals(left, right)) return true;
            if (!ReferenceEquals(left, null) && !ReferenceEquals(right, null)) return left.Id == right.Id;
            else return false;
        }

        public static bool operator !=(FormCell left, FormCell right)
        {
            if (ReferenceEquals(left, right)) return false;
            if (!ReferenceEquals(left, null) && !ReferenceEquals(right, null)) return left.Id != right.Id;
            else return true;
        }

        public override string ToString()
        {
            return LabelValue;
        }

        /// <summary>
        /// Matches any FormCell subclass with the same Id, so cells of different concrete types
        /// with one id compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is FormCell && ((FormCell)obj).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public int Order { get { return OrderValue; } }

        /// <summary>
        /// Zero or negative spans read as 1, so a missing colspan or rowspan element gives a
        /// one-cell span.
        /// </summary>
        public int ColSpan { get { return ColSpanValue > 0 ? ColSpanValue : 1; } }

        public int RowSpan { get { return RowSpanValue > 0 ? RowSpanValue : 1; } }

        /// <summary>
        /// Negative positions clamp to 0.
        /// </summary>
        public int Col { get { return ColValue >= 0 ? ColValue : 0; } }

        public int Row { get { return RowValue >= 0 ? RowValue : 0; } }

        public bool ShowLabel { get { return ShowLabelValue; } }

        public string Label { get { return LabelValue; } }

        public string SampleText { get { return SampleTextValue; } }

        public int CellCode { get { return CellCodeValue; } }

        public string CellType { get { return CellTypeValue; } }

        public string CellName { get { return CellNameValue; } }

        /// <summary>
        /// True when bit 0x0001 is set and the record is created, or when bit 0x0002 is set and it
        /// is not. A mask of 1 lets only created records pass, 2 only new ones, 3 both and 0 none.
        /// </summary>
        public virtual bool CanAccess(DomainObject record)
        {
            return !((EditMaskValue & 0x0001) == 0 || !record.IsCreated) || (EditMaskValue & 0x0002) != 0 && !record.IsCreated;
        }

        /// <summary>
        /// Resolved by SectionId on every access; without a section element SectionId stays
        /// Guid.Empty, and the result is whatever FetchSection returns for it.
        /// </summary>
        public ReportSection Section { get { return CacheValue.FetchSection(SectionId); } }

        /// <summary>
        /// Maps the cell type string to a concrete subclass by exact, case-sensitive match; any
        /// other string, null included, throws InvalidCellTypeException.
        /// </summary>
        public static FormCell Create(System.Guid id, string cellType, MetadataStore cache)
        {
            switch (cellType)
            {
                case "text": return new UrlField(id, cache);
                case "picklist": return new FieldControlFactory(id, cache);
                case "lookup": return new LookupAttribute(id, cache);
                case "boolean": return new RadioButtonDefinition(id, cache);
                case "datetime": return new EditorFactory(id, cache);
                case "file": return new FileNode(id, cache);
                case "custom": return new SimpleAttribute(id, cache);
                case "null": return new RangeCriterion(id, cache);
                default: throw new InvalidCellTypeException(cellType);
            }
        }

        /// <summary>
        /// Raw values as ReadXml left them; the public getters above apply defaults and clamping on
        /// top.
        /// </summary>
        public string LabelValue = null;
        public string CellTypeValue = null;
        public string CellNameValue = null;
        public int CellCodeValue = 0;
        public int OrderValue = 0;
        public int ColSpanValue = 0;
        public int RowSpanValue = 0;
        public int RowValue = 0;
        public int ColValue = 0;
        public bool ShowLabelValue = false;
        public int EditMaskValue = 0;
        public string SpanTypeValue = null;
        public string CellExprValue = null;
        public string DefaultExprValue = null;
        public string SampleTextValue = null;
        public System.Guid SectionId = Guid.Empty;
        public System.Guid IdValue = Guid.Empty;
        public MetadataStore CacheValue = null;

        /// <summary>
        /// Returns what the host stored under this cell and LabelKey; the cast throws if that slot
        /// holds something other than a Label.
        /// </summary>
        public System.Windows.Forms.Label GetLabel(IRootProvider provider)
        {
            return (System.Windows.Forms.Label)provider.Root[this, LabelKey];
        }

        /// <summary>
        /// Slot keys used with this cell in the host indexers to keep the label and the editor
        /// apart.
        /// </summary>
        public const int LabelKey = 410;
        public const int ControlKey = 411;

        public IExtendedPanelHost GetControl(IRootProvider provider)
        {
            return (IExtendedPanelHost)provider.Root[this, ControlKey];
        }

        /// <summary>
        /// Always creates a fresh Label, replacing any earlier one in that slot.
        /// </summary>
        public void AddLabel(FormControl form)
        {
            form.Children2[this, LabelKey] = new System.Windows.Forms.Label();
        }

        public void AddLabelToPanel(FormDesignControl designer)
        {
            designer.Children[this, LabelKey] = new ClickFilterLabel();
        }

        /// <summary>
        /// Builds the runtime controls. The label is always created but is sized and added to the
        /// panel only when ShowLabel is set, and the editor is always added after it. ControlMap
        /// lets the form go from a control back to its cell.
        /// </summary>
        public void Render(FormControl form)
        {
            Panel panel = Section.GetPanel(form);
            AddLabel(form);
            IExtendedPanelHost tmpctrl = CreateEditor(form);
            form.Children[this, ControlKey] = tmpctrl;
            form.ControlMap[tmpctrl] = this;
            if (ShowLabel)
            {
                System.Windows.Forms.Label lbl = GetLabel(form);
                lbl.Size = new Size(Theme.PanelWidth, Theme.RowHeight);
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Name = "label" + form.NextId;
                lbl.TabIndex = form.NextId;
                lbl.Text = Label;
                panel.Controls.Add(lbl);
            }
            panel.Controls.Add((Control)tmpctrl);
        }

        /// <summary>
        /// Places label and editor on a two-column grid inside the section panel, offset by top,
        /// which is only read here. Column width is half the panel width less both paddings and the
        /// middle margin: a 400-pixel panel with padding 10 and margin 20 gives (400 - 20 - 20) / 2
        /// = 180.
        /// </summary>
        public void LayoutIn(IRootProvider provider, ref int top)
        {
            Panel panel = Section.GetPanel(provider);
            int flag01 = (panel.Width - 2 * Theme.Padding - Theme.Margin) / 2;
            // Each row step is a row height plus a small gap, so with RowHeight 20 and SmallGap 5,
            // row 2 starts 50 pixels below top.
            int flag02 = top + Row * (Theme.RowHeight + Theme.SmallGap);
            int flag03 = Theme.Padding + Col * (flag01 + Theme.Margin);
            if (ShowLabel)
            {
                System.Windows.Forms.Label lbl = GetLabel(provider);
                lbl.Location = new Point(flag03, flag02);
                lbl.Size = new Size(Theme.PanelWidth, Theme.RowHeight);
            }
            IExtendedPanelHost tmpctrl = GetControl(provider);
            // Any span above 1 takes both columns plus the margin between them: 2 * 180 + 20 = 380
            // in the example above.
            int flag04 = (ColSpan == 1 ? flag01 : (2 * flag01 + Theme.Margin));
            // With RowSpan 2, RowHeight 20 and SmallGap 5 this is 2 * 20 + 5 = 45, and the step
            // below takes the 5 off again, leaving 40.
            int flag05 = (RowSpan * Theme.RowHeight + (RowSpan - 1) * Theme.SmallGap);
            if (RowSpan > 1)
            {
                flag05 -= Theme.SmallGap;
            }
            // A shown label takes PanelWidth pixels at the left of the cell, and the editor is
            // shifted right and narrowed by the same amount.
            tmpctrl.HostControl.Location = new Point(ShowLabel ? flag03 + Theme.PanelWidth : flag03, flag02);
            tmpctrl.HostControl.Size = new Size(ShowLabel ? flag04 - Theme.PanelWidth : flag04, flag05);
        }

        public void Validate(FormControl form, DomainObject record)
        {
            IExtendedPanelHost tmpctrl = GetControl(form);
            if (tmpctrl != null) tmpctrl.Attach(record);
        }

        public void Apply(FormControl form, DomainObject record)
        {
            IExtendedPanelHost tmpctrl = GetControl(form);
            if (tmpctrl != null) tmpctrl.Detach(record);
        }

        /// <summary>
        /// True only when an editor exists and reports itself visible.
        /// </summary>
        public bool IsShown(FormControl form)
        {
            IPanelHost tmpvbox = GetControl(form);
            if (!(tmpvbox == null || !tmpvbox.Visible)) return true;
            return false;
        }

        /// <summary>
        /// Builds or refreshes the designer controls and can be called repeatedly. Label and editor
        /// are created only when missing, while label size, text and visibility are reset on every
        /// call. In the designer the label always exists and is only hidden when ShowLabel is off.
        /// </summary>
        public void BuildInPanel(FormDesignControl designer)
        {
            Panel panel = Section.GetPanel(designer);
            bool flag02 = false;
            if (GetLabel(designer) == null)
            {
                AddLabelToPanel(designer);
                flag02 = true;
            }
            if (GetControl(designer) == null)
            {
                IExtendedPanelHost tmpctrl = CreateEditorInLayout(designer);
                designer.Children[this, ControlKey] = tmpctrl;
                designer.Properties[tmpctrl] = this;
            }
            else
            {
                IExtendedPanelHost obj = GetControl(designer);
                // For an existing text editor only the multiline flag is refreshed, set from
                // whether the cell spans more than one row.
                if (obj is TextDesignControl)
                {
                    TextDesignControl tmplk = (TextDesignControl)obj;
                    tmplk.Multiline = RowSpan > 1;
                }
            }
            System.Windows.Forms.Label c = GetLabel(designer);
            c.Size = new Size(Theme.PanelWidth, Theme.RowHeight);
            c.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            c.Name = "label" + designer.NextSequence;
            c.TabIndex = designer.NextSequence;
            c.Text = Label;
            c.Visible = ShowLabel;
            // Controls are added to the panel only on the call that created the label, so repeated
            // calls add no duplicates; in the designer the editor takes no tab stop.
            if (flag02)
            {
                panel.Controls.Add(c);
                System.Windows.Forms.Control flag04 = (System.Windows.Forms.Control)GetControl(designer);
                flag04.TabStop = false;
                panel.Controls.Add(flag04);
            }
        }
    }
}
