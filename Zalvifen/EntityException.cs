/*
 * Exception for entity errors whose message is built from a format string and arguments by
 * FormattedException3, and which supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvifen
{
    [Serializable]
    public class EntityException : FormattedException3
    {
        public EntityException(SerializationInfo info, StreamingContext context) : base(info,context) { }

        public EntityException(string format, params object[] args) : base(format, args){}
    }
}
