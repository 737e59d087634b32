/*
 * String constants naming the column layouts: one column, two columns, left column and right
 * column.
 */
namespace Zalvifen {
    public class ColumnLayouts {
        public const string OneColumn = "onecolumn";
        public const string TwoColumn = "twocolumn";
        public const string LeftColumn = "leftcolumn";
        public const string RightColumn = "rightcolumn";
    }
}
