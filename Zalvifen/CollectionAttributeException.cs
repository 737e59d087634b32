/*
 * Raised when a collection attribute appears in an update command.
 */
using System;

namespace Zalvifen
{
	public class CollectionAttributeException : FormattedException3
	{
		public CollectionAttributeException(AttributeDef attribute) : base("Collection Attribute {0} is used in an update command.", attribute){
		}
	}
}
