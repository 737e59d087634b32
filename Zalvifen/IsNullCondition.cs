/*
 * A criterion that tests whether its single operand is empty. It checks the operand's value on an
 * object in memory, and when bound into a query it renders the operand inside an is-null test.
 */
using System.Xml;

namespace Zalvifen
{
    public class IsNullCondition : Criterion
    {
        public IsNullCondition(ITerm arg)
            : base(arg)
        {
        }

        public IsNullCondition(IRowCollection attribute)
            : this((ITerm)new EntityAttributeField(attribute))
        {
        }

        public IsNullCondition(XmlReader xmlreader, MetadataStore cache)
            : base(xmlreader, cache)
        {
        }

        public override string KindName
        {
            get { return "isnull"; }
        }

        public override bool CanOpen(DomainObject obj)
        {
            // Emptiness is judged by DataTypeUtil for the operand's type, not only by a null
            // reference.
            return DataTypeUtil.IsEmpty(Operand.exprArgType, Operand.GetValue(obj));
        }

        public override void Bind(IStringFormatter formatter, QueryPlan plan)
        {
            string term = Operand.Format(formatter, plan);
            formatter.FormatAll("({0} is null)", new object[] { term });
        }
    }
}
