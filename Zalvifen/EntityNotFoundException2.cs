/*
 * Serializable exception for an entity lookup that found nothing, formatting the entity and the
 * missing id into its message.
 */
using System;
namespace Zalvifen {
	[Serializable()]
	public class EntityNotFoundException2 
		:FormattedException3 {
		public EntityNotFoundException2(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		 : base(info, context) {
		}
		public EntityNotFoundException2(Entity entity, System.Guid id) 
			: base("{0}({1} not exist",new object[]{entity,id}) {
		}
	}
}
