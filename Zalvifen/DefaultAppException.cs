/*
 * An exception over FormattedException3 whose parameterless form passes an empty message.
 */
namespace Zalvifen
{
    public class DefaultAppException : FormattedException3
    {
        public DefaultAppException()
            : base(string.Empty)
        {
        }

        public DefaultAppException(string msg)
            : base(msg)
        {
        }
    }
}
