/*
 * Control factory for a field that builds a drop-down list picklist editor, one version for a live
 * FormControl and one for a FormDesignControl layout. Field is the last attribute of the inherited
 * AttributePath.
 */
using System;
using System.Windows.Forms;

namespace Zalvifen
{
	public sealed class FieldControlFactory : CachedObjectBase
	{
		internal FieldControlFactory(Guid id, MetadataStore cache) : base(id, cache) {}
		public AttributeDef Field
		{
			get
			{
				return AttributePath.Last;
			}
		}

		/// <summary>
		/// Name and TabIndex come from form.NextId. The editor is disabled while the form is
		/// modified, and Validated is routed to form.HandleEditorChanged.
		/// </summary>
		public override IExtendedPanelHost CreateEditor(FormControl form)
		{
			PicklistEditor combo = new PicklistEditor(form, this);
			combo.DropStyle = ComboBoxStyle.DropDownList;
			combo.Name = "cbx"+form.NextId;
			combo.TabIndex = form.NextId;
			combo.Enabled = !form.IsModified;
			combo.Validated += new System.EventHandler(form.HandleEditorChanged);
			return combo;
		}

		/// <summary>
		/// Unlike CreateEditor, this attaches no Validated handler and disables the editor while
		/// the layout is selected.
		/// </summary>
		public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl layout)
		{
			PicklistCellEditor combo = new PicklistCellEditor(layout, this);
			combo.ComboStyle = ComboBoxStyle.DropDownList;
			combo.Name = "cbx"+layout.NextSequence;
			combo.TabIndex = layout.NextSequence;
			combo.Enabled = !layout.IsSelected;
			return combo;
		}
	}
}
