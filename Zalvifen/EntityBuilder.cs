/*
 * Builds a query for one entity: each SetValue adds an equality condition on the named attribute,
 * and Query returns the accumulated plan, optionally with a preset Id.
 */
using System;

namespace Zalvifen {
	public class EntityBuilder {
		public QueryPlan queryPlan; 
		public EntityBuilder(Entity entity) {queryPlan = new QueryPlan(entity, new string[0]);}
		public EntityBuilder(Entity entity, Guid id) : this(entity) { queryPlan.Id = id; }
		public Entity Entity { get { return queryPlan.Definition;} }
		public QueryPlan Query { get {return queryPlan;} }
		public void SetValue(string name, object value){ queryPlan.AddValueCondition(queryPlan.Definition.Attributes[name], value);}
	}
}
