namespace Zalvifen
{
    /// <summary>
    /// 框架异常类
    /// </summary>
    public class ProcessException : FormattedException3
    {
        /// <summary>
        /// A framework exception with an empty message.
        /// </summary>
        public ProcessException()
            : base(string.Empty)
        {            
        }
        public ProcessException(string msg)
            : base(msg) { }
    }
}
