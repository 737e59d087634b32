/*
 * Supplies a folder condition over the given column that keeps rows whose value lies in the seven
 * days before TodayUtc.
 */
using System;

namespace Zalvifen
{
	public class LastWeekFilter : IFolderProvider
	{
		public IRowCollection GroupByAttribute;

		public LastWeekFilter(IRowCollection groupbyAttribute)
		{
			this.GroupByAttribute = groupbyAttribute;
		}

		public override String ToString ()
		{
			return "Last 7 Days";
		}
	
		IFolderController IFolderProvider.Folders { get { return Filter; } }
		public IFolderController Filter
		{
			get
			{
				IFolderController[] terms = new IFolderController[2];
				// The lower bound is inclusive and the upper exclusive, so values at or after
				// TodayUtc fall outside; both bounds are recomputed on every read of Filter.
				terms[0]= new GreaterOrEqualCondition(GroupByAttribute,DateTimeUtil.TodayUtc.AddDays(-7));
				terms[1]= new LessThanCondition(GroupByAttribute,DateTimeUtil.TodayUtc);
				
				return new AndFilter(terms);
			}
		}
	}
}
