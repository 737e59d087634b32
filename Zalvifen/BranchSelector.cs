/*
 * Picks one relationship for this record: the first relation in FromRelations if there is one,
 * else the first in ToRelations. It then derives the entity and attribute on the other end of that
 * relationship. The two aggregate overrides return that relationship and that attribute, after
 * asserting that the caller passed the far-side entity.
 */
namespace Zalvifen
{
	using System;



	public class BranchSelector : AggregatingRecord
	{	
		public BranchSelector(Guid id, MetadataStore cache)
			: base(id, cache) {}
		//fields----------------------------------------------------------------
		public Relationship FirstMatch
		{
			get {
				return FromRelations.Count > 0 ? FromRelations[0] : null;
			}
		}
		public Relationship FallbackMatch
		{
			get {
				return ToRelations.Count > 0 ? ToRelations[0] : null;
			}
		}
		//--------------------------------------------------------------------
		public Relationship ActiveMatch
		{
			get {
				return FirstMatch != null ? FirstMatch : FallbackMatch;
			}
		}
		public Entity ActiveKey
		{
			get {
				// If this record is the relationship's from-attribute, the key is the to-entity,
				// otherwise the from-entity. When both relation lists are empty, ActiveMatch is
				// null and this throws.
				return AttributeDef.IsSameAs(ActiveMatch.FromAttribute, this) ? ActiveMatch.ToEntity : ActiveMatch.FromEntity;
			}
		}
		public AttributeDef ActiveValue
		{
			get {
				return AttributeDef.IsSameAs(ActiveMatch.FromAttribute, this) ? ActiveMatch.ToAttribute : ActiveMatch.FromAttribute;
			}
		}
		public override Relationship CreateAggregate(Entity entity)
		{
			DebugAssert.AssertTrue(entity == ActiveKey);
			return ActiveMatch;
		}
		public override AttributeDef CreateAggregateRecord(Entity entity)
		{
			DebugAssert.AssertTrue(entity == ActiveKey);
			return ActiveValue;
		}
	}
}
