/*
 * Base for value providers evaluated against a DomainObject: subclasses supply GetValue, while the
 * constructors fill Source and Expression, the attribute path that the filter reads.
 */
namespace Zalvifen
{
	/// summary
	/// base of filters evaluated on a business object.
	/// /summary
	public abstract class FilterBase : IValueProvider
	{
		public abstract object GetValue(DomainObject obj);

		public Entity Source = null;
		public IValueProvider Expression = null;

		public FilterBase(Entity entity, IValueProvider e)
		{
			Expression = e;
		}

		/// <summary>
		/// Walks attributeNames from entity. Each BranchSelector step is chained onto the previous
		/// one, and the walk moves on to its ActiveKey. The first other attribute stops the walk,
		/// so Expression ends at the last BranchSelector step, or is null when there is none.
		/// </summary>
		public FilterBase(Entity entity, params string[] attributeNames)
		{
			Source = null;
			Expression = null;

			Entity current = entity;
			AttributePathExpression last = null;
			foreach (string name in attributeNames)
			{
				AttributeDef attr = current.Attributes[name];
				AttributePathExpression step = new AttributePathExpression(attr, last);
				if (!(attr is BranchSelector)) break;

				BranchSelector selector = attr as BranchSelector;
				current = selector.ActiveKey;
				last = step;
			}
			Expression = last;
		}

		public FilterBase(ExpressionDefinition parameter)
		{
			Source = null;
			Expression = null;
			Source = MetadataStore.EntityIndex.Find(parameter.ObjectGuid);
			if (parameter.Operands.Count == 1)
				Expression = new AttributePathExpression(parameter.Operands[0]);
		}

		public virtual string ResultType
		{
			get { return "integer"; }
		}
		string IValueProvider.Label { get { return ResultType; } }

		public Entity SourceType
		{
			get { return Source; }
		}

		public IValueProvider RootExpression
		{
			get { return Expression; }
		}
	}
}
