/*
 * A filter whose value says whether a domain object has been created.
 */
namespace Zalvifen
{
	public class BooleanAttribute : FilterBase
	{
		public BooleanAttribute(Entity entity, IValueProvider expr)
			: base(entity, expr)
		{
		}

		public BooleanAttribute(Entity entity, params string[] attributeNames)
			: base(entity, attributeNames)
		{
		}

		public BooleanAttribute(ExpressionDefinition parameter)
			: base(parameter)
		{
		}

		public override string ResultType
		{
			get
			{
				return "boolean";
			}
		}

		public override object GetValue(DomainObject source)
		{
			// With an expression, its result is used as a key into the source's session; without
			// one, the source itself is tested. A missing target yields null.
			DomainObject target = ((Expression != null) ? source.Session[(EntityKey)Expression.GetValue(source)] : source);
			return target?.IsCreated;
		}
	}
}
