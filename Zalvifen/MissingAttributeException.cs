/*
 * An exception type that hands only an attribute name to its formatted base exception.
 */
using Zalvifen;

namespace Zalvifen {
	public class MissingAttributeException : FormattedException3 {
		public MissingAttributeException(string attributeName) : base(attributeName) {
		}
	}
}
