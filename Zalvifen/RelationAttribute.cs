namespace Zalvifen {
	using System;

	/// <summary>
	/// Relationship whose ends and key attributes are resolved by id from CacheValue on every
	/// access; Target and File cast the result, so a mismatched kind throws InvalidCastException.
	/// </summary>
	public class RelationAttribute : Relationship {

		#region getters

		public AggregateAttributeDefinition Target{ 
			get { return (AggregateAttributeDefinition)CacheValue.FetchAttribute(FromAttributeId);}
		}
		public AggregatingRecord   File {
			get {
				return (AggregatingRecord)CacheValue.FetchAttribute(ToAttributeId); 
			}
		}
		public AttributeDef PrimaryValue {
			get {return CacheValue.FetchAttribute(IndexById); }
		}
        public AttributeDef SecondaryValue {
            get { return CacheValue.FetchAttribute(OrderById); }
        }
		#endregion

		internal RelationAttribute(System.Guid id,MetadataStore cache)
			: base(id,cache){}
	}
}
