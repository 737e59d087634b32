/*
 * Query executor meant only for the condition-type model, as its constructor asserts; after each
 * handled workspace it resets the ruleset index.
 */
namespace Zalvifen {
  public class ValidatedModelView : QueryExecutor {
    public ValidatedModelView(EntityModel model): base(model) {
      DebugAssert.AssertTrue(model.Id == WellKnownIds.ConditionTypeId);
    }

    public override void Handle(ModelWorkspace workspace) {
      base.Handle(workspace);
      MetadataStore.RulesetIndex.Reset();
    }
  }
}
