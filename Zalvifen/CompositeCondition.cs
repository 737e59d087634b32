/*
 * Combines several value providers into one boolean-valued provider. Evaluating it asks every
 * condition for its value on the same item, then compares the values pairwise, using the first
 * condition's label as the type name for all comparisons.
 */
using System.Collections;
using System.Collections.Generic;

namespace Zalvifen
{
	public class CompositeCondition : IValueProvider
	{
		public List<IValueProvider> Conditions = new List<IValueProvider>();

		public CompositeCondition()
		{
		}
		public CompositeCondition(params IValueProvider [] parameters) : this()
		{
			Conditions.AddRange(parameters);
		}

		/// <summary>
		/// Takes the Expression of each operand in order; the parameter contributes nothing else.
		/// </summary>
		public CompositeCondition(ExpressionDefinition parameter) : this()
		{
			foreach(ExpressionDefinition operand in parameter.Operands)
			{
				Conditions.Add(operand.Expression);
			}
		}

		public string TypeName {get {return "boolean";}}
		string IValueProvider.Label { get { return TypeName; } }
		public List<IValueProvider> ConditionList {get {return Conditions;}}
		object IValueProvider.GetValue(DomainObject item) {return AllValuesEqual(item);}

		/// <summary>
		/// Returns false as soon as any two values compare equal. Returns true when all values are
		/// pairwise distinct, when there is one condition, or when there are none. For values 1, 2,
		/// 1 the pair at positions 0 and 2 matches, so the result is false. Every condition is
		/// evaluated before any comparison, and the check grows with the square of the count.
		/// </summary>
		public bool AllValuesEqual(DomainObject item)
		{
			if(ConditionList.Count == 0) return true;
			

			string label = Conditions[0].Label;

			ArrayList values = new ArrayList();
			foreach(IValueProvider condition in Conditions)
			{
				object value = condition.GetValue(item);
				values.Add(value);
			}
			
			for(int i = 0 ; i < values.Count ; i++)
			{
				for(int j = i+1 ; j < values.Count ; j++)
				{
					if(DataTypeUtil.AreValuesEqual(label, values[i], values[j])) return false;
				}
			}
			return true;
		}
	}
}
