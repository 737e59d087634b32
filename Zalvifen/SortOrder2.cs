/*
 * Five sort orders valued 0 to 4; None is the default.
 */
using System.Data.SqlClient;

namespace Zalvifen {
    public enum SortOrder2 {
        None,
        Ascending,
        Descending,
        Grouped,
        Custom,
    }
}
