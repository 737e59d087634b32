/*
 * Exception for parse errors; both constructors pass an empty argument array to the base.
 */
namespace Zalvifen
{
    public class ParseException : FormattedException3
    {
        public ParseException():base(string.Empty, new object[0]) {}
        public ParseException(string msg) : base(msg, new object[0]) {}
    }
}
