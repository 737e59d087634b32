/*
 * Holds three domain objects. When notified that the selection changed, it asks the given
 * workspace to connect them through ConnectEnds, passing intersect, from and to in that order.
 */
namespace Zalvifen
{
	public class IntersectionClause : ISelectionListener
	{
		public DomainObject IntersectOperand;
		public DomainObject FromOperand;
		public DomainObject ToOperand;

		public IntersectionClause(DomainObject intersectWO, DomainObject fromWO, DomainObject toWO)
		{
			this.IntersectOperand = intersectWO ;
			this.FromOperand = fromWO ;
			this.ToOperand = toWO ;
		}

		public void OnSelectionChanged(ModelWorkspace workspace)
		{
			workspace.ConnectEnds(IntersectOperand, FromOperand, ToOperand);
		}
	}
}
