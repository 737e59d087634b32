/*
 * Raised when a create command assigns one attribute two different values; the message names the
 * attribute.
 */
using System;

namespace Zalvifen
{
	public class DuplicateAttributeValueException : FormattedException3
	{
		public DuplicateAttributeValueException (AttributeDef attribute) : base ("Attribute {0} has been assigned to two different values in a create command", new object [] { attribute })
		{
		}
	}
}
