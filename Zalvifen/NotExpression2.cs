namespace Zalvifen
{
	/// <summary>
	/// The "not" expression: the negation of its operand, a missing value counting as false
	/// (NotExpression serves "isnull").
	/// </summary>
	public class NotExpression2 : IValueProvider
	{
		public IValueProvider Operand = null;

		public NotExpression2(IValueProvider operand)
		{
			Operand = operand;
		}

		public string Label
		{
			get { return "boolean"; }
		}

		public object GetValue(DomainObject target)
		{
			return !DataTypeUtil.ToBooleanOrDefault(Operand.GetValue(target), false);
		}
	}
}
