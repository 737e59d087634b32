/*
 * Exception for a load that found no result, with the entity formatted into the message; the other
 * constructor supports deserialization.
 */
namespace Zalvifen
{
	[global::System.Serializable]
	public class EntityNotFoundException : FormattedException3
	{
		public EntityNotFoundException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public EntityNotFoundException(Entity entity)
			: base("Load {0} not found any result.", new object[1] { entity })
		{
		}
	}
}
