/*
 * Exception for an attribute whose value is missing from a property bag; the message reads as
 * entity logical name, a dot, then attribute name.
 */
namespace Zalvifen
{
	[global::System.Serializable]
	public class PropertyNotLoadedException : FormattedException3
	{
		public PropertyNotLoadedException(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public PropertyNotLoadedException(AttributeDef attribute)
			: base("Property {0}.{1} not loaded in property bag.", new object[2]
			{
				attribute.Entity.LogicalName,
				attribute.Name
			})
		{
		}
	}
}
