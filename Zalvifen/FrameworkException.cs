/*
 * General framework error; the parameterless form passes an empty message.
 */
namespace Zalvifen
{
	public class FrameworkException : FormattedException3{
		public FrameworkException() : base(string.Empty){
		}

		public FrameworkException(string msg) : base(msg){
		}
	}
}
