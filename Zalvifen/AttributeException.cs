/*
 * Exception for attribute errors; the parameterless form passes an empty message.
 */
using Zalvifen;

namespace Zalvifen
{
	public class AttributeException : FormattedException3
	{
		public AttributeException() : base(string.Empty)
		{
		}
		public AttributeException(string msg) : base(msg)
		{
		}
	}

}
