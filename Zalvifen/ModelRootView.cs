/*
 * A query executor for the projection-type model; the constructor asserts the model has that
 * well-known id, and Handle only defers to the base.
 */
using System.Windows.Forms;

namespace Zalvifen {
	public class ModelRootView : QueryExecutor {
		
		public ModelRootView(EntityModel model) : base(model) {
			DebugAssert.AssertTrue(model.Id==WellKnownIds.ProjectionTypeId);
		}
				
		public override void Handle(ModelWorkspace workspace) {
			base.Handle(workspace);
		}
	}
}
