/*
 * Exception for adding an entity object to a collection that already holds it. The object fills
 * the message's {0} placeholder, and the serialization constructor lets the exception be rebuilt
 * when deserialized.
 */
using System;

namespace Zalvifen
{
	[System.Serializable]
	public class DuplicateEntityException2 : FormattedException3
	{
		public DuplicateEntityException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context)
		{
		}

		public DuplicateEntityException2(DomainObject businessObject) : base("Entity object {0} has already been added into this collection.", new object[] { businessObject })
		{
		}
	}
}
