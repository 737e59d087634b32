/*
 * A report section that shows a nested collection as a grid inside its dock panel. CreatePanels
 * builds the grid for runtime forms, while UpdatePanels builds it for design forms only if it is
 * missing. In both cases the grid is stored in the root map under this section plus PanelKey2.
 * LayoutPanel places the grid below the base content and advances the running offset. OnBind fills
 * it with the items of the collection attribute named by SectionExpression.
 */
namespace Zalvifen
{
    using System;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Web.UI;
    using Zalvifen;

	public class ClassSection : ReportSection
	{
		public const int PanelKey2 = 202;


		public ClassSection(System.Guid id, MetadataStore cache):base (id, cache)
		{
			
		}

        public AggregateAttributeDefinition ClassModel
        {
            get
            {
			// The as-cast yields null when the named attribute is not an
			// AggregateAttributeDefinition.
			return Tab.Element.Data.Attributes[SectionExpression] as AggregateAttributeDefinition;
            }
        }

       
		public Grid Descriptor
		{
			get
			{
				
				return  SectionCache.FetchGrid (GridId);
			}
		}
		public int RowCount
		{
			get
			{
				// A RowSpan of zero or less falls back to five rows.
				return (RowSpan>0) ? RowSpan : 5;;
			}
		}

		
		public override void ConfigureQuery(QueryPlan plan)
		{		
			
		}

		public GridBaseControl GetPanel2 (IRootProvider provider)
		{
			
			// Keying by this section plus PanelKey2 gives every section its own grid slot,
			// separate from the base panel; UpdatePanels treats a null result as not yet created.
			return (GridBaseControl)provider.Root [this, (object)PanelKey2];
		}

		public override void CreatePanels (FormControl control)
		
		
		{
			base.CreatePanels (control);
			Panel dockContainer = GetPanel (control);
			// The grid must be stored first, because the next line reads it back through the same
			// map.
			control.Children [this, (object)PanelKey2]  =new GridBaseControl (Descriptor);
			GridBaseControl target = GetPanel2 (control);

			target.SuspendLayout ();
            target.Location = new System.Drawing.Point(14, 0);
			// The initial width leaves 14 on each side; LayoutPanel later replaces the location
			// and size using Theme.Padding.
			target.Size = new System.Drawing.Size(dockContainer.Width - 28, RowCount * Theme.RowHeight);
			target.Name = "cls" + control.NextId;
			target.TabIndex = control.NextId; 

			
			dockContainer.Controls.Add(target);
			target.ResumeLayout (false);
		}

		public override void UpdatePanels(FormDesignControl control)
		
		{
			base.UpdatePanels (control);
			Panel dockContainer = GetPanel (control);
			if (GetPanel2(control) == null)
			{
				control.Children [this, (object)PanelKey2]  =new GridBaseControl (Descriptor);
				GridBaseControl target = GetPanel2 (control);
				target.SuspendLayout ();
				
				target.Location = new System.Drawing.Point(14, 0);
                target.Size = new System.Drawing.Size(dockContainer.Width - 28, RowCount * Theme.RowHeight);
				target.Name = "cls" + control.NextSequence;
				target.TabIndex = control.NextSequence; 
				
				dockContainer.Controls.Add(target);
				target.ResumeLayout (false);
			}
		}

	
		public override int ComputeHeight(int viewWidth)
		{
			int padHeight = base.ComputeHeight(viewWidth);
            // Uses the same height formula as LayoutPanel, so the two agree. For example, with
            // RowSpan 0, RowHeight 20 and SmallGap 4, this adds 5 * 24 = 120.
            padHeight += RowCount * (Theme.RowHeight + Theme.SmallGap);
			return padHeight; 
		}

		public override void LayoutPanel (IRootProvider provider, int left, int top, int width, int viewWidth,ref  int maxX)
		{
			Panel dockContainer = GetPanel(provider);
			GridBaseControl target = GetPanel2 (provider);

			dockContainer.SuspendLayout();
			base.LayoutPanel(provider, left, top, width, viewWidth, ref maxX);
			int targetHeight = RowCount * (Theme.RowHeight + Theme.SmallGap);
            target.Location = new System.Drawing.Point(Theme.Padding, maxX);
			target.Size = new System.Drawing.Size(dockContainer.Width - (2 * Theme.Padding), targetHeight);
			// maxX serves as the next free vertical position (it is the grid's y), so moving it
			// down by the grid height stacks later content below.
			maxX += targetHeight;
			dockContainer.ResumeLayout(false);
		}

		public override void OnBind (FormControl control, DomainObject item)
		{
			GridBaseControl target = GetPanel2 (control);
			target.LoadItems (item.Collections.GetItems(ClassModel));
		}
		
		public override void OnUnbind (FormControl control, DomainObject item)
		{
			
			GridBaseControl target = GetPanel2 (control);
			
		}
	}
}
