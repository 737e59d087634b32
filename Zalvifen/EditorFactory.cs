/*
 * Builds date-time editors: DateTimeEditor for runtime forms and DateTimeCellBinding for design
 * layouts. Both use a single fixed border and take their name and tab index from the control's
 * counter. The runtime editor reports validation through HandleEditorChanged and is disabled while
 * the form is modified. The design cell is disabled while the control is selected.
 */
namespace Zalvifen
{
    using System;
    using System.Drawing.Design;
    using System.Windows.Forms;
	using System.Web;
    using System.Web.UI;
	
	public sealed class EditorFactory : CachedObjectBase
	{
		internal EditorFactory(System.Guid id, MetadataStore cache)
			:base(id, cache)
		{
			
		}
			

		public ClassifiedAttribute DefaultStyle
		{
			get
			{	
				// Null when the last row is not a ClassifiedAttribute.
				return Rows.Last as ClassifiedAttribute;
			}
		}
		public override IExtendedPanelHost CreateEditor(FormControl control)
		{
			
			DateTimeEditor editor = new DateTimeEditor(control, this);
				editor.Border = BorderStyle.FixedSingle;
				editor.Name = "this" + control.NextId;
				editor.TabIndex = control.NextId; 
	
			
				editor.Validated+=new EventHandler(control.HandleEditorChanged);
				editor.Enabled = !control.IsModified;
			return editor;
		}

		public override IExtendedPanelHost  CreateEditorInLayout (FormDesignControl control)
		{
			DateTimeCellBinding cell = new DateTimeCellBinding (control, this);
				cell.Border = System.Windows.Forms.BorderStyle.FixedSingle;
				cell.Name = "this" + control.NextSequence;
				cell.TabIndex = control.NextSequence;  
			cell.Enabled = !(control.IsSelected);
			return cell;
		}

	}
}
