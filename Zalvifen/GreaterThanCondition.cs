/*
 * Greater-than term between two operands. CanOpen evaluates it in memory on a DomainObject, and
 * Bind writes it as "(left>right)" through a formatter. The data type name chooses how both values
 * are converted before they are compared.
 */
using System.Xml;

namespace Zalvifen
{
	public class GreaterThanCondition : BinaryTerm
	{
		public GreaterThanCondition(string dataType, ITerm arg1, ITerm arg2) : base(dataType, arg1, arg2)
		{
		}

		/// <summary>
		/// The data type comes from the last attribute of the path. The left operand reads the path
		/// and the right operand is the constant value.
		/// </summary>
		public GreaterThanCondition(IRowCollection compositeAttribute, object value)
			: this(compositeAttribute.Last.DataKind,
			new EntityAttributeField(compositeAttribute), new AttributeValue2(compositeAttribute.Last, value))
		{
		}

		internal GreaterThanCondition(XmlReader xmlreader, MetadataStore cache) : base(xmlreader, cache) {}

		public override string OperatorName
		{
			get
			{
				return "gt";
			}
		}

		public override bool CanOpen(DomainObject item)
		{
			object firstArg = LeftOperand.GetValue(item);
			// A null on either side makes the condition false rather than throwing.
			if (firstArg == null)
				return false;
			object otherArg = RightOperand.GetValue(item);
			if (otherArg == null)
				return false;
			// Example: with "integer", values 5 and 3 convert to Int32 and give true. Any other
			// type name, such as a string type, always gives false.
			switch(DataTypeName)
			{
				case "integer":
					return DataTypeUtil.ToInt32(firstArg) > DataTypeUtil.ToInt32(otherArg);
				case "decimal":
					return DataTypeUtil.ToDecimal(firstArg) > DataTypeUtil.ToDecimal(otherArg);
				case "datetime":
					return DataTypeUtil.ToDateTime(firstArg) > DataTypeUtil.ToDateTime(otherArg);
				default:
					return false;
			}
		}

		public override void Bind(IStringFormatter formatter, QueryPlan plan)
		{
			string left = LeftOperand.Format(formatter, plan);
			string right = RightOperand.Format(formatter, plan);
			// The formatted operands are placed inside parentheses around ">".
			formatter.FormatAll("({0}>{1})", left, right);
		}
	}
}
