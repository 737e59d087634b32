/*
 * Exception whose parameterless form passes an empty message to its base type.
 */
namespace Zalvifen
{
    public class FormattedException : FormattedException3
    {
        public FormattedException()
            : base(string.Empty)
        {
        }

        public FormattedException(string msg)
            : base(msg)
        {
        }
    }
}
