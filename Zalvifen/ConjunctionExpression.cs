using System.Collections.Generic;

namespace Zalvifen
{
	/// <summary>
	/// The "and" expression: true only when every operand is true (AndExpression serves "or").
	/// </summary>
	public class ConjunctionExpression : IValueProvider
	{
		public List<IValueProvider> Items = new List<IValueProvider>();

		public ConjunctionExpression(ExpressionDefinition parameter)
		{
			foreach (ExpressionDefinition operand in parameter.Operands)
				Items.Add(operand.Expression);
		}

		public string Label
		{
			get { return "boolean"; }
		}

		public object GetValue(DomainObject source)
		{
			foreach (IValueProvider expr in Items)
				if (!DataTypeUtil.ToBooleanOrDefault(expr.GetValue(source), false)) return false;

			return true;
		}
	}
}
