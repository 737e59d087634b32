/*
 * Declares an exception type for form errors, built with no format arguments.
 */
namespace Zalvifen
{
	public class FormException : FormattedException3
	{
		public FormException()
			: base(string.Empty, new object[0])
		{
		}

		public FormException(string msg)
			: base(msg, new object[0])
		{
		}
	}
}
