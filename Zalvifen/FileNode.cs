/*
 * A form cell for the file stored on the entity behind its section's tab element: FileName is that
 * entity's "filename" attribute and Content its "content" named entity. Accept registers the
 * filename attribute as a link in the query plan's context. Both editor factories name and
 * tab-order each editor from the host's counter and enable it only while the host is not modified
 * or selected.
 */
namespace Zalvifen {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	public class FileNode : FormCell {
		internal FileNode( Guid id, MetadataStore cache )
			: base( id, cache ) {
		}

		public Entity Record {
			get {
				return Section.Tab.Element.Data;
			}
		}

		/// <summary>
		/// Gets the XML file name of this report definition object
		/// </summary>
		public AttributeDef FileName {
			get {
				return Record.Attributes[ "filename" ];
			}
		}

		public ClassifiedAttribute Content {
			get {
				return Record.AsNamedEntities[ "content" ];
			}
		}

		public override void Accept( QueryPlan plan ) {
			plan.Context.AddLink( FileName );
		}

		public override IExtendedPanelHost CreateEditor( FormControl control ) {
			FileCellBinding editor = new FileCellBinding( control, this );
			editor.TextAlignment = ContentAlignment.MiddleLeft;
			editor.Name = "this" + control.NextId;
			editor.TabIndex = control.NextId;
			editor.Enabled = !control.IsModified;
			// Only the runtime editor reports path changes back, through the control's
			// HandleValueChanged.
			editor.PathChanged += new System.EventHandler( control.HandleValueChanged );
			return editor;
		}

		public override IExtendedPanelHost CreateEditorInLayout( FormDesignControl designer ) {
			FileCellEditor editor = new FileCellEditor( designer, this );
			editor.TextAlignment = ContentAlignment.MiddleLeft;
			editor.Name = "this" + designer.NextSequence;
			editor.TabIndex = designer.NextSequence;
			editor.Enabled = !designer.IsSelected;
			return editor;
		}
	}
}
