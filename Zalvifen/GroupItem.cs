/*
 * One bucket of a grouped view built from a data row. Column 0 is shown in parentheses in the
 * label, column 1 holds the group value or key, and for reference groupings column 2 supplies the
 * display text. The bucket yields that label and the filter selecting its members.
 */
namespace Zalvifen {
    public class GroupItem : IFolderProvider {
        public IRowCollection Attribute;
        IFolderController IFolderProvider.Folders { get { return ValueCriterion; } }
        public IFolderController ValueCriterion;
        /// <summary>
        /// The default label is overwritten in each branch that does not throw.
        /// </summary>
        public string Label = "*";

        public GroupItem(IRowCollection groupbyAttribute, System.Data.DataRow dataRow) {
            this.Attribute = groupbyAttribute;

            // For a plain attribute the raw value in column 1 drives both the label and an
            // equality filter. Enum attributes are labelled through
            // ShellUtilities.GetAttributeValue instead.
            if (groupbyAttribute.Last is ClassifiedAttribute) {
                ClassifiedAttribute enumedt = (groupbyAttribute.Last as ClassifiedAttribute);

                if (enumedt.DataKind == "enum") {
                    Label = string.Format("{0} ({1})", ShellUtilities.GetAttributeValue(enumedt, dataRow[1].ToString()), dataRow[0]);
                } else {
                    Label = string.Format("{0} ({1})", dataRow[1], dataRow[0]);
                }
                ValueCriterion = new EqualityFilter(groupbyAttribute, dataRow[1]);
            } else if (groupbyAttribute.Last is BranchSelector) {
                BranchSelector entref = (groupbyAttribute.Last as BranchSelector);
                Label = string.Format("{0} ({1})", dataRow[2], dataRow[0]);
                // A null key in column 1 gives an is-null filter. Otherwise the Guid is paired
                // with the reference's active key into an EntityKey, so column 1 must hold a Guid
                // or DBNull.
                ValueCriterion = dataRow.IsNull(1) ? (IFolderController)new IsNullCondition(groupbyAttribute) : new EqualityFilter(groupbyAttribute, new EntityKey(entref.ActiveKey, (System.Guid)dataRow[1]));
            } else if (groupbyAttribute.Last is RowSelector) {
                RowSelector childCollection = (groupbyAttribute.Last as RowSelector);
                Label = string.Format("{0} ({1})", dataRow[2], dataRow[0]);
                // This is the same rule as for single references, but the key is paired with the
                // child collection's Entity3.
                ValueCriterion = dataRow.IsNull(1) ? (IFolderController)new IsNullCondition(groupbyAttribute) : new EqualityFilter(groupbyAttribute, new EntityKey(childCollection.Entity3, (System.Guid)dataRow[1]));
            } else {
                // Any other kind of last path element is unsupported and throws a bare Exception.
                throw new System.Exception();
            }
        }

        public IFolderController Criterion {
            get {
                return ValueCriterion;
            }
        }

        public override string ToString() {
            return this.Label;
        }
    }
}
