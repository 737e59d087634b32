/*
 * Exception whose parameterless form passes an empty message to its base.
 */
namespace Zalvifen {
	public class MessageTemplateException : FormattedException3 {
		public MessageTemplateException() : base(string.Empty) {}
		public MessageTemplateException(string msg) : base (msg) {}
	}
}
