/*
 * Form cell that creates no editor in either mode and adds nothing to a query. It only stores two
 * bounds.
 */
namespace Zalvifen
{
	using System;



	public class RangeCriterion : FormCell
	{
		internal RangeCriterion(Guid id, MetadataStore cache)
			: base(id, cache) {}
		//-----------------------------------------------------

		public override IExtendedPanelHost CreateEditor(FormControl control)
		{
			return null;
		}

		public override IExtendedPanelHost CreateEditorInLayout(FormDesignControl form)
		{
			return null;
		}

		//fields--------------------------------------                                      
		public override void Accept(QueryPlan query)
		{
			
		}
		/// <summary>
		/// The lower bound is kept in ColValue and the upper bound in RowValue.
		/// </summary>
		public void SetLowerBound(int value) 
		{
			ColValue = value;
		}
		
		public void SetUpperBound(int value) 
		{
			RowValue = value;
		}
		//------------------------------------------
		
	}
}
