/*
 * Evaluates a list of operand expressions against one domain object and returns a boolean that is
 * true when any operand's value converts to true.
 */
using System.Collections.Generic;

namespace Zalvifen {
	/// <summary>
	/// Holds a list of operand expressions evaluated against one object.
	/// </summary>
	public class AndExpression : IValueProvider  {
		public List<IValueProvider> Items = new List<IValueProvider>();

		public AndExpression(params IValueProvider[] parameters) {
			Items.AddRange(parameters);
		}


		public AndExpression(ExpressionDefinition parameter) {
			// Each operand definition adds its Expression, in operand order.
			foreach(ExpressionDefinition subpar in parameter.Operands)
				Items.Add(subpar.Expression);
		}

		public string ResultType { get { return "boolean"; } }
		string IValueProvider.Label { get { return ResultType; } }
		public List<IValueProvider> ItemList { get { return Items; } }

		#region IValueProvider Members

		object IValueProvider.GetValue(DomainObject source) { return this.Matches(source); }

		/// <summary>
		/// Stops at the first operand whose value converts to true; an empty list returns false.
		/// </summary>
		public bool Matches(DomainObject source) {
			foreach(IValueProvider expr in Items)
				if(DataTypeUtil.ToBooleanOrDefault(expr.GetValue(source), false)) return true;

			return false;
		}
		#endregion
	}
}
