/*
 * Exception deriving from FormattedException3; the parameterless form passes an empty message.
 */
namespace Zalvifen
{
	public class DataException : FormattedException3
	{
		public DataException() : base(string.Empty)
		{}

		public DataException(string msg) : base(msg)
		{}
	}
}
