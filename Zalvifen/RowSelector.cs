namespace Zalvifen
{
	using System;

	/// <summary>
	/// A foreign associate attribute: its column holds the id of a record of Entity3, reached
	/// through the attribute's first outgoing ("foreign") relation.
	/// </summary>
	public class RowSelector : AggregatingRecord
	{
		public RowSelector(Guid id, MetadataStore cache)
			: base(id, cache) {}

		public Relationship ForeignRelation
		{
			get {
				// The first outgoing relation, or null when there is none.
				return FromRelations.Count > 0 ? FromRelations[0] : null;
			}
		}
		public Entity Entity3
		{
			get {
				return ForeignRelation.ToEntity;
			}
		}
		public override Relationship CreateAggregate(Entity entity)
		{
			return ForeignRelation != null && ForeignRelation.ToEntity == entity ? ForeignRelation : null;
		}
		public override AttributeDef CreateAggregateRecord(Entity entity)
		{
			// The target side of a foreign relation usually has no attribute, and then this is null.
			return ForeignRelation != null && ForeignRelation.ToEntity == entity ? ForeignRelation.ToAttribute : null;
		}
	}
}
