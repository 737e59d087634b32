/*
 * Exception carrying a plain message, passed on with no format arguments.
 */
namespace Zalvifen
{
    public class MessageException : FormattedException3
    {
        public MessageException() : base(string.Empty, new object[0]) { }
        public MessageException(string msg) : base(msg, new object[0]) { }
    }
}
