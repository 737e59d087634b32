/*
 * Declares a filter whose Accepts defers entirely to the base filter.
 */
namespace Zalvifen
{
	public class RuleEvaluator : FilterBase2
	{
		public RuleEvaluator()
		{
		}

		public override bool Accepts(IRecordBinding binding, object value)
		{
			return base.Accepts(binding, value);
		}
	}
}
