/*
 * Form field whose editor depends on the attribute's subtype and line count: CreateEditor builds
 * an editable text cell for the "url" subtype and a general text editor otherwise, while
 * CreateEditorInLayout builds a hyperlink control for single-line fields and a read-only text cell
 * for multi-line ones. Each editor takes its name and tab index from the host's NextId or
 * NextSequence, and the layout editors are disabled while the form is selected.
 */
namespace Zalvifen
{
    using System;
    using System.Windows.Forms;

	public sealed class UrlField : TextFormCell
    {
        internal UrlField(Guid id, MetadataStore cache) : base(id, cache)
        {
        }

        public AttributeDef Definition
        {
            get
            {
                return this.Attribute;
            }
        }

        public bool IsUrl
        {
            get
            {
                // Exact, case-sensitive comparison, so only the lower-case subtype "url" selects
                // the URL editor.
                return this.Definition.SubTypeName == "url";
            }
        }

        public override IExtendedPanelHost CreateEditor(FormControl designer)
        {
            if (this.IsUrl)
            {
                EditableTextCell cell = new EditableTextCell(designer, this);
                ClassifiedAttribute attribute = this.Definition as ClassifiedAttribute;
                // Sets the designer dirty only when it is not dirty yet,
                // AttributeDef.IsDifferentFrom(attribute, null) holds and the attribute's IsUser
                // is set.
                if (!designer.IsDirty && AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser)
                {
                    designer.IsDirty = true;
                }
                cell.Border = BorderStyle.Fixed3D;
                cell.TextAlignment = HorizontalAlignment.Left;
                cell.Name = "this" + designer.NextId;
                cell.TabIndex = designer.NextId;
                cell.IsDirty = designer.IsModified;
                // Hooks Validated to the designer, so HandleEditorChanged runs each time the
                // editor validates.
                cell.Validated += new EventHandler(designer.HandleEditorChanged);
                return cell;
            }
            else
            {
                TextCellEditor editor = new TextCellEditor(designer, this);
                ClassifiedAttribute attribute = this.Definition as ClassifiedAttribute;
                if (!designer.IsDirty && AttributeDef.IsDifferentFrom(attribute, null) && attribute.IsUser)
                {
                    designer.IsDirty = true;
                }
                // Only this branch honours LineCount, giving a multi-line editor above one line.
                editor.Multiline = this.LineCount > 1;
                editor.Border = BorderStyle.Fixed3D;
                editor.Alignment = HorizontalAlignment.Left;
                editor.Name = "this" + designer.NextId;
                editor.TabIndex = designer.NextId;
                editor.IsModified = designer.IsModified;
                editor.Validated += new EventHandler(designer.HandleEditorChanged);
                return editor;
            }
        }

        public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl form)
        {
            // The layout choice does not check IsUrl: one line or fewer yields a hyperlink, more
            // yields a read-only cell with a single-line border.
            if (this.LineCount <= 1)
            {
                HyperlinkControl link = new HyperlinkControl(form, this);
                link.Multiline = this.LineCount > 1;
                link.BorderStyle = BorderStyle.Fixed3D;
                link.TextAlign = HorizontalAlignment.Left;
                link.Name = "this" + form.NextSequence;
                link.TabIndex = form.NextSequence;
                link.Enabled = !form.IsSelected;
                return link;
            }
            else
            {
                ReadOnlyTextCell cell = new ReadOnlyTextCell(form, this);
                cell.BorderStyle = BorderStyle.FixedSingle;
                cell.Name = "this" + form.NextSequence;
                cell.TabIndex = form.NextSequence;
                cell.Enabled = !form.IsSelected;
                return cell;
            }
        }
    }
}
