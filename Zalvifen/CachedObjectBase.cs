/*
 * Abstract form cell that exposes one attribute path, built from the tab element's data and the
 * cell expression with no extra segments, under several property names, and registers that path in
 * a query plan.
 */
namespace Zalvifen
{
	public abstract class CachedObjectBase : FormCell
	{
		internal CachedObjectBase(System.Guid id, MetadataStore cache) : base(id,cache) {}


		public IRowCollection ThisConcept
		{
			get
			{
				return new AttributePath(Section.Tab.Element.Data, CellExprValue, new string[0]);
			}
		}
		public IRowCollection AttributePath { get { return ThisConcept; } }
		public IRowCollection FieldPath { get { return ThisConcept; } }
		public IRowCollection Path { get { return ThisConcept; } }
		public IRowCollection Rows { get { return ThisConcept; } }

		public override void Accept(QueryPlan set)
		{
			QueryNode req = set.Context.EnsurePath(ThisConcept);

			req.AddLink(ThisConcept.Last);

			// When the path ends in a branch selector, a child node is also ensured for it with
			// option value 256.
			if (ThisConcept.Last is BranchSelector)
			{
				BranchSelector ca = ThisConcept.Last as BranchSelector;
				req.EnsureChildWithOptions(ca, 256);
			}

		}
	}


}
