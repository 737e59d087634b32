using System;

namespace Zalvifen
{
	/// <summary>
	/// An attempt was made to assign an attribute in a create command to two different values.
	/// </summary>
	public class ConflictingAttributeValueException : FormattedException3
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConflictingAttributeValueException"/> class.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		public ConflictingAttributeValueException(AttributeDef attribute)
			: base("Attribute {0} has been assigned to two different values in a create command", attribute)
		{
		}
	}
}
