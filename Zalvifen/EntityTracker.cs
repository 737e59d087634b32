/*
 * Collects attribute values for one Entity query. SetValue adds conditions to the QueryPlan, while
 * GetOrCreateState keeps one AttributeValue3 per attribute in ItemCache and refuses a second,
 * different value for the same attribute.
 */
using System;
using System.Collections;

namespace Zalvifen
{
	public class EntityTracker
	{
		public QueryPlan Query;
		public Hashtable ItemCache = null;

		public EntityTracker(Entity entity)
		{
			Query = new QueryPlan(entity);
			ItemCache = new Hashtable();
		}
		public EntityTracker(Entity entity, Guid id) : this(entity)
		{
			this.Query.Id = id;
		}

		public Entity Entity
		{get{return Query.Definition;}}
		public QueryPlan QueryInfo
		{get{return Query;}}

		/// <summary>
		/// The name must exist in the entity's attribute list. The value becomes a query condition
		/// and is not stored in ItemCache.
		/// </summary>
		public void SetValue(string name, object value)
		{
			Query.AddValueCondition(Query.Definition.Attributes[name], value);
		}
		
		public ICollection Values
		{
			get
			{
				return ItemCache.Values;
			}
		}
		public AttributeValue3 GetState(AttributeDef attribute)
		{
			// Hashtable returns null for a missing key, so this gives null for an attribute that
			// has no state yet.
			return (AttributeValue3)ItemCache[attribute];
		}

		public AttributeValue3 GetOrCreateState(AttributeDef attribute, object value)
		{
			AttributeValue3 state = null;
			if (ItemCache.Contains(attribute))
			{
				state = GetState(attribute);
				// A repeated attribute is accepted only when its value matches the stored one
				// under the attribute's data kind, and any mismatch throws.
				if (!DataTypeUtil.AreValuesEqual(
					state.Attribute2.DataKind,
					state.Value2, 
					value))
					throw new ConflictingAttributeValueException(attribute);
			}
			else
			{
				// Aggregate attributes are rejected only when they are first added, and no state
				// is stored for them.
				if (attribute is AggregateAttributeDefinition)
					throw new CollectionAttributeException(attribute);
				state = new AttributeValue3(attribute, value);
				ItemCache[attribute] = state;
			}
			return state;
		}
	}
}
