/*
 * Formatted exception with no format arguments and an optional plain message.
 */
namespace Zalvifen {
	public class GenericException : FormattedException3
	{
		public GenericException() : base(string.Empty, new object[0]){}
		
		public GenericException(string msg) : base(msg, new object[0]){}
     }
}
