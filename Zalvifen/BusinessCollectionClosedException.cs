/*
 * Exception that reports a business collection already closed, formatting the rejected action's
 * name into its message, with a constructor for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
    [Serializable]
    public class BusinessCollectionClosedException : FormattedException3
    {
        public BusinessCollectionClosedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
        public BusinessCollectionClosedException(string actionName) : base("The BusinessCollection is already closed and cannot {0}.", actionName) { }
    }

}
