/*
 * A criterion that holds when its operand has a value. It can be checked in memory against an item
 * through CanOpen, or rendered into a query through Bind.
 */
using System.Xml;

namespace Zalvifen
{
	public class NotNullAttributeCriterion : Criterion 
	{
		internal NotNullAttributeCriterion(ITerm arg):base(arg){ }
		internal NotNullAttributeCriterion(IRowCollection attribute) : this(new EntityAttributeField(attribute)){ }
		internal NotNullAttributeCriterion(XmlReader xmlreader, MetadataStore cache):base(xmlreader, cache){ }

		public override string KindName {get {return "notnull";}}
		public override bool CanOpen(DomainObject item)
		{
			// The operand's argument type decides what counts as empty.
			return (!DataTypeUtil.IsEmpty(Operand.exprArgType, Operand.GetValue(item)));
		}
		public override void Bind(IStringFormatter formatter, QueryPlan plan)
		{
			string operandText = Operand.Format(formatter, plan);
			formatter.FormatAll("(not({0} is null))", operandText);
		}
	}
}
