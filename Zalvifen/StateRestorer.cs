/*
 * Records a domain object's State at construction and writes that snapshot back every time the
 * selection changes.
 */
namespace Zalvifen
{
using System.Web;
using System.Web.UI;

	public class StateRestorer: ISelectionListener
	{
		public DomainObject Target;
		public ColumnKind SavedState;
		public StateRestorer(DomainObject wbo)
		{
		    this.Target = wbo;
			this.SavedState = wbo.State;
		}
		public void OnSelectionChanged(ModelWorkspace workspace)
		{
			Target.State = SavedState;
		}
	}
}
