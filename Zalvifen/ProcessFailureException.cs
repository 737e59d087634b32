namespace Zalvifen
{
	public class ProcessFailureException:FormattedException3
	{
        /// <summary>
        /// A processing failure, optionally with a message.
        /// </summary>
        public ProcessFailureException(): base(string.Empty) { }
        public ProcessFailureException(string msg)
            : base(msg)
        { }
	}
}
