using System.Xml;
namespace Zalvifen {
    /// <summary>
    /// A substring test. It requires the left operand to contain the right one.
    /// </summary>
    public class ContainsTerm : BinaryTerm {
        public ContainsTerm(ITerm arg1, ITerm arg2)
            : base("string", arg1, arg2) {
        }

        public ContainsTerm(IRowCollection compositeAttribute, string value)
            : this(new EntityAttributeField(compositeAttribute), new AttributeValue2(compositeAttribute.Last, value)) {
        }

        public ContainsTerm(XmlReader xmlreader, MetadataStore cache)
            : base(xmlreader, cache) {
        }

        public override string OperatorName {
            get {
                return CriterionFactory.OpContain;
            }
        }

        public override bool CanOpen(DomainObject obj) {
            string text = DataTypeUtil.ToStringValue(LeftOperand.GetValue(obj));
            string pattern = DataTypeUtil.ToStringValue(RightOperand.GetValue(obj));

            // Two nulls match, a null text never matches, and a null pattern matches any text.
            if (text == null && pattern == null) {
                return true;
            }
            if (text == null) {
                return false;
            }
            if (pattern == null) {
                return true;
            }

            // String.Contains is ordinal, so the test is case-sensitive in memory, while the SQL
            // LIKE uses the database collation.
            return text.Contains(pattern);
        }

        /// <summary>
        /// Bind casts without checking, so it is only valid when this is true.
        /// </summary>
        public override bool HasOperands {
            get {
                return LeftOperand is EntityAttributeField && RightOperand is AttributeValue2;
            }
        }

        public override void Bind(IStringFormatter formatter, QueryPlan plan) {
            EntityAttributeField field = (EntityAttributeField)LeftOperand;
            AttributeValue2 value = (AttributeValue2)RightOperand;

            QueryNode table = plan.Context.EnsurePath(field.Attribute);

            // Wraps the value as %value% for LIKE. A value containing % or _ acts as a wildcard.
            // For example, "a_b" also matches "axb".
            string valuestr = formatter.FormatValue(field.Attribute.Last.DataKind, string.Format("%{0}%", value.Value));

            formatter.FormatAll("({0} like {1})", formatter.FormatWith(table.Name, field.Attribute.Last), valuestr);
        }
    }
}
