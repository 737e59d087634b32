/*
 * Exception carrying an optional message, with no format arguments passed to its base.
 */
namespace Zalvifen
{
    public class ServiceException2 : FormattedException3
    {
        public ServiceException2() : base(string.Empty, new object[0]) { }
        public ServiceException2(string msg) : base(msg, new object[0]) { }
     }
}
