using System;

namespace Zalvifen
{
    /// <summary>
    /// Represents latest month
    /// </summary>
    public class LastMonthRange : IFolderProvider
    {
        public IRowCollection GroupBy;

        public LastMonthRange(IRowCollection groupbyAttribute)
        {
            GroupBy = groupbyAttribute;
        }

        public override String ToString()
        {
            return "Last Month";
        }

        IFolderController IFolderProvider.Folders { get { return Criteria; } }
        /// <summary>
        /// The filter logics of latest month (from a month ago up to, but excluding, 7 days ago)
        /// </summary>
        public IFolderController Criteria
        {
            get
            {
                // This is a half-open range [today-1 month, today-7 days) measured from the UTC
                // date. Today taken as 31 March gives 28 or 29 February up to 24 March. It is
                // rebuilt on each read, so it moves with the clock.
                return new AndFilter(new IFolderController[] {
                    new GreaterOrEqualCondition(GroupBy, DateTimeUtil.TodayUtc.AddMonths(-1)),
                    new LessThanCondition(GroupBy, DateTimeUtil.TodayUtc.AddDays(-7))
                });
            }
        }
    }
}
