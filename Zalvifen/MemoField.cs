/*
 * A form section that shows a multi-line editor for an attribute path built from its
 * SectionExpression. At run time, CreatePanels builds a CompositeAttributeEditor placed below the
 * base section's content. In the designer, UpdatePanels adds a plain multi-line text box, once.
 * Each control is stored in its root's child table under ControlKey, and GetEditor and GetControl
 * read it back from there. ComputeHeight reserves room for LineCount rows, and LayoutPanel reports
 * that height as the next free line.
 */
using System;

using System.Drawing;
using System.Windows.Forms;


namespace Zalvifen
{
	/// <summary>
	/// A multi-line text field on a form.
	/// </summary>
	public class MemoField : ReportSection
	{

		/// <summary>
		/// The key under which this section's control is stored in, and read back from, the root's
		/// child table.
		/// </summary>
		public const int ControlKey = 203;


		/// <summary>
		/// Constructor
		/// </summary>
		public MemoField(System.Guid id, MetadataStore cache) :base(id, cache)
		{
        }//end constructor


        public IRowCollection Descriptor
		{
			get
			{
				// Builds a new AttributePath on every read, with no extra path segments.
				return new AttributePath(Tab.Element.Data, SectionExpression, new string[0]);
			}
		}//end property


		public int LineCount
		{
			get
			{
				// A RowSpan of zero or less falls back to 5 lines.
				return RowSpan > 0 ? RowSpan : 5;		
			}
		}//end property


		public override void ConfigureQuery(QueryPlan plan)
		{
			// Adds the descriptor's path to the query so the edited attribute is loaded with the
			// data.
			plan.Context.AddPath(Descriptor);
		}//end method

        public CompositeAttributeEditor GetEditor(IRootProvider provider)
		{
            // An explicit cast, so a control of another type stored under ControlKey throws
            // InvalidCastException.
            return (CompositeAttributeEditor)provider.Root[this, ControlKey];
		}//end method


        public System.Windows.Forms.Control GetControl(IRootProvider provider)
		{
            return (System.Windows.Forms.Control)provider.Root[this, ControlKey];
		}//end method



		public override void CreatePanels(FormControl host)
		{
			base.CreatePanels (host);

			System.Windows.Forms.Panel panel = GetPanel(host);

            CompositeAttributeEditor editor = new CompositeAttributeEditor(host, Descriptor);

			editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
			editor.Name = "this" + host.NextId;
			editor.TabIndex = host.NextId;

			//setup positions

			int top = base.ComputeHeight(0) + Theme.Padding;

			editor.Location = new System.Drawing.Point(Theme.Padding, top);

			// The width leaves Padding on both sides of the panel.
			editor.Size = new System.Drawing.Size(panel.Width - 2 * Theme.Padding, panel.Height - top - 
				Theme.Padding);

            // Anchoring on all four sides makes the editor resize with the panel.
            editor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Right |  System.Windows.Forms.AnchorStyles.Left;

            //register inputcontrol event handlers

            editor.Document.GotFocus  += new System.EventHandler(host.RaiseSelected);

            // Focusing the document raises the host's Selected event, and leaving it raises
            // Refreshed.
            editor.Document.LostFocus += new System.EventHandler(host.RaiseRefreshed);

            //add it to the focus chain
            host.AddDocument(editor.Document);


            //register the control
            host.Children[this, ControlKey] = editor;


			//tabindex
			editor.TabIndex = host.NextId;

			//show
            panel.Controls.Add(editor);

		}//end method


		public override void UpdatePanels(FormDesignControl designer)
		{
			base.UpdatePanels(designer);
	
			// Creates the text box only when none is stored yet, so repeated updates do not add
			// more controls.
			if (GetControl(designer) == null)			
			{
				ContextMenuTextBox textBox = new ContextMenuTextBox();
				textBox.Multiline = true;
				textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				textBox.Name = "this" + designer.NextSequence;
				textBox.TabIndex = designer.NextSequence;
				textBox.Dock = System.Windows.Forms.DockStyle.Fill;

				//register the control
				designer.Children[this, ControlKey] = textBox; 
			
				//show
				System.Windows.Forms.Panel panel = GetPanel(designer);
				panel.Padding = new System.Windows.Forms.Padding(Theme.Padding);
				textBox.TabIndex = designer.NextSequence;
				panel.Controls.Add(textBox); 
			}


		}//end method


		/// <summary>
		/// Example: base 30, Padding 4, RowHeight 20, SmallGap 2 and RowSpan 0 (5 lines) give 30 +
		/// 4 + 5 × 22 + 4 = 148.
		/// </summary>
		public override int ComputeHeight(int start)
		{
			var height = base.ComputeHeight(start);
			height += Theme.Padding;
			height += (LineCount * (Theme.RowHeight + Theme.SmallGap));
			height += Theme.Padding; //useful space for expansion
			return height;
		}//end property


		public override void LayoutPanel(IRootProvider provider, int row, int left, int width, int start, ref int nextLine)
		{
			// After the base layout, nextLine is overwritten with this section's full
			// ComputeHeight(start).
			base.LayoutPanel (provider, row, left, width, start, ref nextLine);

			System.Windows.Forms.Panel panel = GetPanel(provider);
			System.Windows.Forms.Control control = GetControl(provider);

			//update the next line property
			nextLine = ComputeHeight(start); 

		}//end method



		public override void OnBind(FormControl host, DomainObject item)
		{
			CompositeAttributeEditor editor = GetEditor(host);
			// The editor is null when no control is stored for this host.
			if (editor != null)
				editor.Detach(item);

		}//end method


		public override void OnUnbind(FormControl host, DomainObject item)
		{
			CompositeAttributeEditor editor = GetEditor(host);
			if (editor != null)
				editor.Attach(item);

		}//end method


		public override bool ShouldShow(FormControl host)
		{

            CompositeAttributeEditor editor = GetEditor(host);

			// Returns true only when an editor exists and its BrowserDropAllowed is true. A
			// missing editor gives false.
			if (!(editor == null ? true : !editor.BrowserDropAllowed))
				return true;
			else
				return false;
		}//end method


	}//end class


}//end namespace
