/*
 * A grouping bucket labelled "Older" whose filter matches values earlier than one month before
 * today's local midnight in UTC. The filter is rebuilt on each access, so the cutoff moves with
 * the date.
 */
namespace Zalvifen {
    public class OlderGroup : IFolderProvider {
        public IRowCollection GroupAttribute;

        public OlderGroup(IRowCollection groupbyAttribute) {
            GroupAttribute = groupbyAttribute;
        }

        public override string ToString() {
            return "Older";
        }

        IFolderController IFolderProvider.Folders { get { return OlderThanOneMonth; } }
        public IFolderController OlderThanOneMonth {
            get {
                return new LessThanCondition(GroupAttribute, DateTimeUtil.TodayUtc.AddMonths(-1));
            }
        }
    }
}
