/*
 * Exception for a bad property value. Its message names the attribute's entity logical name and
 * the attribute name, as in "Invalid value for property Task.subject.", and the serialization
 * constructor supports deserialization.
 */
using System;

namespace Zalvifen
{
	[Serializable]
	public class InvalidPropertyValueException : FormattedException3
	{
		public InvalidPropertyValueException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context )
		{
		}

		public InvalidPropertyValueException( AttributeDef attribute ) : base( "Invalid value for property {0}.{1}.", new object[] { attribute.Entity.LogicalName, attribute.Name } )
		{
		}
	}
}
