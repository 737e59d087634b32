/*
 * A "le" comparison term that is tested in memory against a DomainObject and written out as
 * "(left<=right)". The attribute-path constructor reads the path into the left side and compares
 * it with a constant typed by the path's last attribute.
 */
using System.Xml;

namespace Zalvifen {
    /// <summary>
    /// Tests that one values is less than or equal a second value.
    /// </summary>
    public class LessOrEqualCondition : BinaryTerm{
        public LessOrEqualCondition(string dataType, ITerm arg1, ITerm arg2) : base(dataType, arg1, arg2) {
        }

        public LessOrEqualCondition(IRowCollection compositeAttribute, object value)
            : this(compositeAttribute.Last.DataKind,
            new EntityAttributeField(compositeAttribute),
            new AttributeValue2(compositeAttribute.Last, value)) {
        }

        internal LessOrEqualCondition(System.Xml.XmlReader xmlreader, MetadataStore cache) : base(xmlreader, cache) {
        }
        public override string OperatorName {
            get {
                return "le";
            }
        }

        public override bool CanOpen(DomainObject obj) {
            object leftValue = LeftOperand.GetValue(obj);
            // A null on either side gives false, so objects with a missing value never satisfy the
            // condition.
            if (leftValue == null) return false;

            object rightValue = RightOperand.GetValue(obj);
            if (rightValue == null) return false;

            // Only integer, decimal and datetime are compared; any other type falls through to
            // false. For example, integer 3 against 5 gives 3 <= 5, which is true.
            switch (DataTypeName) {
                case "integer":
                    return DataTypeUtil.ToInt32(leftValue) <= DataTypeUtil.ToInt32(rightValue);
                case "decimal":
                    return DataTypeUtil.ToDecimal(leftValue) <= DataTypeUtil.ToDecimal(rightValue);
                case "datetime":
                    return DataTypeUtil.ToDateTime(leftValue) <= DataTypeUtil.ToDateTime(rightValue);
            }
            return false;
        }

        public override void Bind(IStringFormatter sb, QueryPlan dsh) {
            // Each operand is formatted into its own text first, then placed as {0} and {1} in the
            // template.
            string param1 = LeftOperand.Format(sb, dsh);
            string param2 = RightOperand.Format(sb, dsh);

            sb.FormatAll("({0}<={1})", param1, param2);
        }
    }
}
