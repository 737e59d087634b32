/*
 * Cached lookup attribute that builds editors for itself: a LookupCellBinder for a form and a
 * CellLookupCriterion for a layout designer. Lookup is the last element of the attribute path cast
 * to AggregatingRecord, or null when it is another type.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Zalvifen
{
    public sealed class LookupAttribute : CachedObjectBase
    {
		internal LookupAttribute(System.Guid id, MetadataStore cache) : base(id, cache)
		{
		}
		public AggregatingRecord Lookup 
		{
			get {return this.AttributePath.Last as AggregatingRecord;}
		}

		public override IExtendedPanelHost CreateEditor(FormControl form)
		{
			LookupCellBinder editor = new LookupCellBinder(form, this);
			editor.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			editor.Name = "lookup" + form.NextId;
			editor.TabIndex = form.NextId;
			// The editor starts disabled while the form reports IsModified.
			editor.Enabled = !form.IsModified;
			editor.ValueLinkClicked += new System.EventHandler(form.HandleSelectionChanged);
			editor.Selecting += new LookupEventHandler(form.InvokeDataBound);

			return editor;
		}

		public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl layout)
		{
			CellLookupCriterion editor = new CellLookupCriterion(layout, this);
			editor.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			editor.Name = "lookup" + layout.NextSequence;
			editor.TabIndex = layout.NextSequence;
			// In the designer the editor starts disabled while the layout is selected.
			editor.Enabled = !layout.IsSelected;

			return editor;
		}
	}
}
