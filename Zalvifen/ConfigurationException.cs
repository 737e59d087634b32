/*
 * Exception for configuration errors; both constructors pass an empty argument array to the base.
 */
namespace Zalvifen
{
    public class ConfigurationException : FormattedException3
    {
        public ConfigurationException() : base(string.Empty, new object[0]) {}
        public ConfigurationException(string msg): base(msg, new object[0]) {}
    }
}
