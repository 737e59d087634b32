namespace Zalvifen
{
	using System;
	using System.Runtime.InteropServices;



	public class SizedEntity : ReportSection
	{	
		internal SizedEntity(System.Guid id, MetadataStore cache)
			: base(id, cache)
		{}
		public override void ConfigureQuery(QueryPlan query)
		{}
		//fields----------------------------------------------
		public void SetLength(int length) 
		{
			// Length is stored in Column.
			Column = length;
		}
		
		public void SetDepth(int depth) 
		{
			// Depth is stored in Row.
			Row = depth;
		}
		//------------------------------------------------------
	}
}
