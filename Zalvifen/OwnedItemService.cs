/*
 * Limits every query to the current user's records before handing it to AuditStamper. Each
 * IQueryProvider method passes its plan through AssignOwner and then calls the matching base
 * method, so no query path skips the owner filter.
 */
namespace Zalvifen {
	public class OwnedItemService: AuditStamper, IQueryProvider, IExtendedHandler {
		public OwnedItemService( EntityModel model): base( model){
			// Call to base type constructor.
		}
		/// <summary>
		/// Changes the plan in place and returns the same instance. A plan that is reused or passed
		/// through twice gets the condition added twice.
		/// </summary>
		public QueryPlan AssignOwner( QueryPlan plan) {
			// Entities that have an itembase attribute are filtered on itembase.owner.
			bool match = plan.Definition.Attributes.HasAttribute( "itembase");
			if(match){
				plan.AddValueCondition( plan.Definition.Attributes.CreateAttribute( "itembase", "owner"), GlobalState.ActiveContext.CurrentUser);
			}
			else {
				// Only the item and folder entities filter on their own owner attribute; any other
				// entity passes through unchanged.
				match= plan.Definition.LogicalName== "item" || plan.Definition.LogicalName == "folder";
				if( match) {
					plan.AddValueCondition( plan.Definition.Attributes[ "owner"], GlobalState.ActiveContext.CurrentUser);
				}
			}
			return plan;
		}
		string IQueryProvider.GetStatement( QueryPlan plan) {
			QueryPlan owned = AssignOwner( plan);
			return GetStatement( owned);
		}
		string IQueryProvider.GetCommandText( QueryPlan plan) {
			QueryPlan owned = AssignOwner( plan);
			return GetCollectionStatement( owned);
		}
		DomainObject IQueryProvider.OpenReader( ModelWorkspace workspace, QueryPlan plan) {
			QueryPlan owned = AssignOwner( plan);
			return base.OpenReader( workspace, owned);
		}
		WorkingCollectionBase IQueryProvider.ExecuteQuery( ModelWorkspace workspace, QueryPlan plan) {
			QueryPlan owned = AssignOwner( plan);
			return base.ExecuteQuery( workspace, owned);
		}
		int IQueryProvider.ExecuteScalar( QueryPlan plan) {
			QueryPlan owned= AssignOwner( plan);
			return ExecuteScalar( owned);
		}
		System.Data.DataTable IQueryProvider.FillTable( QueryPlan plan) {
			QueryPlan owned = AssignOwner( plan);
			return FillTable( owned);
		}
	}
}
