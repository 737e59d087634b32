namespace Zalvifen {
	using System;

	/// <summary>
	/// Raised by ValidationChecker when an object fails a constraint of its entity.
	/// </summary>
	[Serializable]
	public class ConstraintViolationException : FormattedException3 {
		public ConstraintViolationException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			: base( info, context ) {
		}

		public ConstraintViolationException( Constraint constraint, DomainObject item )
			: base( "Object {0} violates constraint {1}.", item, constraint ) {
		}
	}
}
