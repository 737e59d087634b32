namespace Zalvifen
{
	/// <summary>
	/// The "isdeleted" expression, sibling of BooleanAttribute (created) and
	/// BooleanAttributeExpression (modified).
	/// </summary>
	public class BooleanField : FilterBase
	{
		public BooleanField(ExpressionDefinition parameter)
			: base(parameter)
		{
		}

		public override string ResultType
		{
			get { return "boolean"; }
		}

		/// <summary>
		/// With an expression, the flag is read from the object its key points to in the same
		/// session; without one, from the object itself. Null when no object is found.
		/// </summary>
		public override object GetValue(DomainObject source)
		{
			DomainObject target = (Expression == null) ? source : source.Session[(EntityKey)Expression.GetValue(source)];
			return (target == null) ? null : (object)target.IsDeleted;
		}
	}
}
