/*
 * Builds an exception whose message template names a domain object as not in this collection, with
 * a serialization constructor for rebuilding it.
 */
namespace Zalvifen {
	using System;

	[Serializable]
	public class EntityNotInCollectionException : FormattedException3 {
		public EntityNotInCollectionException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			: base( info, context ) {
		}

		public EntityNotInCollectionException( DomainObject businessObject )
			: base( "Entity object {0} is not in  this collection.", businessObject ) {
		}
	}
}
