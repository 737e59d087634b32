namespace Zalvifen {
	using System;

	/// <summary>
	/// Raised when a model has no entity of the given name.
	/// </summary>
	[Serializable]
	public class ItemNotFoundException : FormattedException3 {
		public ItemNotFoundException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			: base( info, context ) {
		}

		public ItemNotFoundException( string name, EntityModel model )
			: base( "Entity {0} not found in model {1}.", name, model ) {
		}
	}
}
