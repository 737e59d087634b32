/*
 * Exception for an entity name missing from a parent's model entities; the serialization
 * constructor allows it to be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
	[Serializable]
	public class ModelEntityException : FormattedException3
	{
		public ModelEntityException(SerializationInfo info, StreamingContext context) : base (info, context)
		{
		}

		public ModelEntityException(object entityname, object parent) : base("Entity {0} not found in {1}'s ModelEntities collection.", entityname, parent)
		{
		}
	}
}
