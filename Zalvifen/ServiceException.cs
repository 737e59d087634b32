using System;
using System.Runtime.Serialization;

namespace Zalvifen {
    /// <summary>
    /// Exception thrown when there is a violation of the expected organization of a Business Model.
    /// </summary>
    [Serializable]
    public class ServiceException : FormattedException3 {
        public ServiceException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
        /// <summary>
        /// The format and args are passed on to FormattedException3 to build the message.
        /// </summary>
        public ServiceException(string format, params object[] args) : base(format, args) {
        }
    }
}
