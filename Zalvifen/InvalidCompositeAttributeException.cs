/*
 * Exception for a bad value of a composite attribute. The message reads as the logical name of the
 * first row's entity, a dot, and the collection's title; the other constructor supports
 * deserialization.
 */
namespace Zalvifen
{
	[global::System.Serializable]
	public class InvalidCompositeAttributeException : FormattedException3
	{
		public InvalidCompositeAttributeException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public InvalidCompositeAttributeException(IRowCollection compositeAttribute)
			: base("Invalid property value for composite attribute {0}.{1}.", new object[2]
			{
				compositeAttribute.First.Entity.LogicalName,
				compositeAttribute.Title
			})
		{
		}
	}
}
