/*
 * Holds three domain objects and, whenever the selection changes, asks the workspace to disconnect
 * the ends among them.
 */
namespace Zalvifen
{
    public class IntersectOperation : ISelectionListener
    {
        /// <summary>
        /// The constructor sets the three operands, and they are passed to DisconnectEnds in the
        /// order intersect, from, to.
        /// </summary>
        public DomainObject IntersectOperand
            = null;
        public DomainObject FromOperand
            = null;
        public DomainObject ToOperand
            = null;

        public IntersectOperation(DomainObject intersectWO, DomainObject fromWO, DomainObject toWO)
        {
            IntersectOperand = intersectWO;
            FromOperand = fromWO;
            ToOperand = toWO;
        }

        /// <summary>
        /// disconnect the ends of the worker objects in the workspace
        /// </summary>
        public void OnSelectionChanged(ModelWorkspace workspace)
        {
            workspace.DisconnectEnds(IntersectOperand, FromOperand, ToOperand);
        }
    }
}
