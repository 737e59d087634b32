/*
 * Describes an aggregate attribute whose related entity, rule and left and right attributes are
 * all read through its first from-relation. When FromRelations is empty, Definition is null, and
 * every property built on it then fails.
 */
using System;
using System.Data;

namespace Zalvifen
{
	public class AggregateAttributeDefinition : EntityAttributeBase
	{
		public AggregateAttributeDefinition(Guid id, MetadataStore cache) : base(id, cache)
		{
		}

		public RelationAttribute Definition 
		{
			get 
			{
				return ( this.FromRelations.Count > 0 ? ( RelationAttribute ) this.FromRelations[ 0 ] : null );
			}
		}
		
		public override Entity Entity2
		{
			get 
			{
				return this.Definition.ToEntity;
			}
		}
		
		public AggregatingRecord Rule
		{
			get 
			{
				return this.Definition.File;
			}
		}

		public bool IsAggregating 
		{
			get 
			{
				return this.AggregateType == "aggregating";
			}
		}

		/// <summary>
		/// Left maps to the relation's SecondaryValue and Right to its PrimaryValue.
		/// </summary>
		public AttributeDef LeftAttribute 
		{
			get 
			{
				return this.Definition.SecondaryValue;
			}
		}
		
		public AttributeDef RightAttribute
		{
			get 
			{
				return this.Definition.PrimaryValue;
			}
		}
	}
}
