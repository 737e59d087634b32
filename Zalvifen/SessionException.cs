/*
 * Serializable session exception whose format string and arguments go to FormattedException3, with
 * the usual deserialization constructor.
 */
namespace Zalvifen {
  using System;
  using System.Runtime.Serialization;

  [Serializable()]
  public class SessionException: FormattedException3 {

    public SessionException(SerializationInfo info, StreamingContext context):
      base(info, context) { }

    public SessionException(string formatString, params object[] args): base(formatString, args) { }
  }
}
